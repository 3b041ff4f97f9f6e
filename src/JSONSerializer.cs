/*
 * Converts game models to and from JSON text. Serialize walks a value by reflection into LitJson's
 * JsonWriter, and Deserialize parses text into a JsonData tree that Read converts to the requested
 * type. Both recurse through the same shapes (scalars, dictionaries, lists and arrays, then plain
 * objects) over the public instance members chosen by MEMBERS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace Nyanko
{
	/// <summary>
	/// JSON text of the game's models and back, over LitJson. An object is written as its public
	/// fields (and public read-write properties of the game's own classes), with no white space;
	/// enums as numbers, dictionaries as objects keyed by the key's text. Reading accepts numbers or
	/// names for enums, any key type a dictionary has, and ignores names the class lacks.
	/// </summary>
	public class JSONSerializer
	{
		private const BindingFlags MEMBERS = BindingFlags.Instance | BindingFlags.Public;

		public static string Serialize<T>(T value)
		{
			JsonWriter writer = new JsonWriter();
			Write(writer, value);
			return writer.ToString();
		}

		public static T Deserialize<T>(string json)
		{
			JsonData data = JsonMapper.ToObject(json);
			return (T)Read(data, typeof(T));
		}

		#region write
		private static void Write(JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((string)null);
				return;
			}
			Type type = value.GetType();
			if (value is JsonData) { ((JsonData)value).ToJson(writer); return; }
			// Strings and dictionaries are tested before IEnumerable, which both also are;
			// otherwise a string would be written as an array of character codes and a dictionary
			// as an array of entries.
			if (value is string) { writer.Write((string)value); return; }
			if (value is bool) { writer.Write((bool)value); return; }
			if (type.IsEnum) { writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
			// The float's round-trip text is parsed as a double so the written number keeps its
			// short form: 0.1f writes 0.1 instead of 0.100000001490116.
			if (value is float) { writer.Write(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); return; }
			if (value is double) { writer.Write((double)value); return; }
			if (value is decimal) { writer.Write((decimal)value); return; }
			// ulong has its own overload because it may exceed long. long and uint widen to long,
			// and the remaining primitives (int, short, byte, char) widen to int, so 'A' writes
			// 65.
			if (value is ulong) { writer.Write((ulong)value); return; }
			if (value is long || value is uint) { writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
			if (type.IsPrimitive) { writer.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture)); return; }
			if (value is IDictionary)
			{
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					object key = entry.Key;
					// Enum keys are written as their number text and other keys as invariant text,
					// so the key 1.5 gives "1.5" in any culture.
					writer.WritePropertyName(key.GetType().IsEnum ? Convert.ToInt64(key, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) : Convert.ToString(key, CultureInfo.InvariantCulture));
					Write(writer, entry.Value);
				}
				writer.WriteObjectEnd();
				return;
			}
			if (value is IEnumerable)
			{
				writer.WriteArrayStart();
				foreach (object item in (IEnumerable)value)
				{
					Write(writer, item);
				}
				writer.WriteArrayEnd();
				return;
			}
			writer.WriteObjectStart();
			foreach (FieldInfo field in type.GetFields(MEMBERS))
			{
				if (field.IsDefined(typeof(NonSerializedAttribute), false))
				{
					continue;
				}
				writer.WritePropertyName(field.Name);
				Write(writer, field.GetValue(value));
			}
			foreach (PropertyInfo property in ReadWriteProperties(type))
			{
				writer.WritePropertyName(property.Name);
				Write(writer, property.GetValue(value, null));
			}
			writer.WriteObjectEnd();
		}

		/// <summary>
		/// Properties that hold data: public get and set, no index, and not of the engine's types
		/// (whose properties are computed from their fields).
		/// </summary>
		private static IEnumerable<PropertyInfo> ReadWriteProperties(Type type)
		{
			// Quaternion's eulerAngles has a public getter and setter, so without this check a
			// Quaternion would be written with both its fields and its angles.
			if (type.Namespace == "UnityEngine")
			{
				yield break;
			}
			foreach (PropertyInfo property in type.GetProperties(MEMBERS))
			{
				// CanRead and CanWrite also count private accessors, so the public getter and
				// setter are checked as well. Properties with a private setter, and indexers, are
				// skipped.
				if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
					&& property.GetGetMethod() != null && property.GetSetMethod() != null)
				{
					yield return property;
				}
			}
		}
		#endregion

		#region read
		private static object Read(JsonData data, Type type)
		{
			Type nullable = Nullable.GetUnderlyingType(type);
			// A JSON null gives the default of a plain value type, such as 0 or false, and null
			// for references and Nullable types.
			if (data == null)
			{
				return (type.IsValueType && nullable == null) ? Activator.CreateInstance(type) : null;
			}
			if (nullable != null)
			{
				type = nullable;
			}
			if (type == typeof(JsonData))
			{
				return data;
			}
			if (type == typeof(object))
			{
				// A single value as itself; an object or array stays JSON data.
				return (data.IsObject || data.IsArray) ? (object)data : Scalar(data);
			}
			if (type == typeof(string))
			{
				// Any value becomes text: 12 reads as "12", true as "True", and an object or array
				// as its JSON text.
				return data.IsString ? (string)data : (data.IsObject || data.IsArray) ? data.ToJson() : Convert.ToString(Scalar(data), CultureInfo.InvariantCulture);
			}
			if (type.IsEnum)
			{
				// Names match case-insensitively, so "glad" reads as Glad. Numbers go through
				// Enum.ToObject, which also accepts numbers with no named member, and an unknown
				// name throws.
				return data.IsString ? Enum.Parse(type, (string)data, true) : Enum.ToObject(type, Convert.ToInt64(Scalar(data), CultureInfo.InvariantCulture));
			}
			if (type == typeof(bool))
			{
				if (data.IsBoolean) return (bool)data;
				if (data.IsString) return bool.Parse((string)data);
				// bool.Parse takes "true" or "false" in any case, and a number is true when it
				// isn't 0, so 2 reads as true.
				return Convert.ToDouble(Scalar(data), CultureInfo.InvariantCulture) != 0.0;
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				object scalar = Scalar(data);
				if (scalar is bool) scalar = ((bool)scalar) ? 1 : 0;
				// true and false become 1 and 0. ChangeType rounds a double to the nearest integer
				// with halves to even, so 3.7 reads as 4 and 2.5 as 2, and out-of-range numbers
				// throw OverflowException.
				return Convert.ChangeType(scalar, type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				// When the JSON has the wrong shape, arrays, lists and dictionaries are read as
				// empty rather than failing.
				Array array = Array.CreateInstance(element, data.IsArray ? data.Count : 0);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Read(data[i], element), i);
				}
				return array;
			}
			// The second argument allows a non-public parameterless constructor, and a type
			// without one throws MissingMethodException.
			object instance = Activator.CreateInstance(type, true);
			if (instance is IDictionary)
			{
				Type[] args = DictionaryArguments(type);
				IDictionary dictionary = (IDictionary)instance;
				if (data.IsObject)
				{
					foreach (string key in data.Keys)
					{
						dictionary[ReadKey(key, args[0])] = Read(data[key], args[1]);
					}
				}
				return dictionary;
			}
			if (instance is IList)
			{
				Type element = ListElement(type);
				IList list = (IList)instance;
				if (data.IsArray)
				{
					for (int i = 0; i < data.Count; i++)
					{
						list.Add(Read(data[i], element));
					}
				}
				return list;
			}
			if (!data.IsObject)
			{
				throw new JsonException("Can't read " + data.ToJson() + " as " + type.Name);
			}
			foreach (string key in data.Keys)
			{
				// Names match case-sensitively, and a field wins over a property of the same name.
				// Const and readonly fields are skipped, and keys with no matching member are
				// ignored.
				FieldInfo field = type.GetField(key, MEMBERS);
				if (field != null && !field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(instance, Read(data[key], field.FieldType));
					continue;
				}
				PropertyInfo property = type.GetProperty(key, MEMBERS);
				if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null)
				{
					property.SetValue(instance, Read(data[key], property.PropertyType), null);
				}
			}
			return instance;
		}

		private static object Scalar(JsonData data)
		{
			if (data.IsInt) return (int)data;
			if (data.IsLong) return (long)data;
			if (data.IsDouble) return (double)data;
			if (data.IsBoolean) return (bool)data;
			if (data.IsString) return (string)data;
			throw new JsonException("Not a single value: " + data.ToJson());
		}

		private static object ReadKey(string key, Type type)
		{
			if (type == typeof(string)) return key;
			if (type.IsEnum)
			{
				long number;
				// Enum keys may be numbers or names: "3" gives the value 3, and "Glad" parses
				// case-insensitively. Other key types use ChangeType, so "42" reads as an int key
				// of 42.
				return long.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? Enum.ToObject(type, number) : Enum.Parse(type, key, true);
			}
			return Convert.ChangeType(key, type, CultureInfo.InvariantCulture);
		}

		private static Type[] DictionaryArguments(Type type)
		{
			// Walks up the base types, so a class deriving from Dictionary<int, string> still
			// finds int and string. A non-generic dictionary falls back to string keys and object
			// values.
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericArguments().Length == 2)
				{
					return t.GetGenericArguments();
				}
			}
			return new Type[] { typeof(string), typeof(object) };
		}

		private static Type ListElement(Type type)
		{
			// Uses the same walk for lists: the first one-argument generic type gives the element
			// type, otherwise object.
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericArguments().Length == 1)
				{
					return t.GetGenericArguments()[0];
				}
			}
			return typeof(object);
		}
		#endregion
	}
}
