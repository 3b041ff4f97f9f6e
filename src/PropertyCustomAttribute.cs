using UnityEngine;

/// <summary>
/// Inspector extension for a field: a value and the names of the methods that read (2nd argument) and
/// write (5th argument) it. The 3rd and 4th arguments are null at every use.
/// </summary>
public class PropertyCustomAttribute : PropertyAttribute
{
	public readonly object value;
	public readonly string getter;
	public readonly string extra1;
	public readonly string extra2;
	public readonly string setter;

	public PropertyCustomAttribute(object value, string getter, string extra1, string extra2, string setter)
	{
		this.value = value;
		this.getter = getter;
		this.extra1 = extra1;
		this.extra2 = extra2;
		this.setter = setter;
	}
}
