using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's text table: the text of a key in the current language. The table is the text file
/// Resources/GameString: one "KEY&lt;tab&gt;text" a line ("\n" in a text is a line break, lines starting with
/// '#' are comments). An item's name has the ItemList name as its key; a key with "_r" is a name with its
/// reading, which only some languages have.
/// </summary>
public class GameString
{
	const string TABLE_PATH = "GameString";

	static Dictionary<string, string> sTable;

	/// <summary>
	/// The text, or the key itself when the table has none.
	/// </summary>
	public static string GetString(string key)
	{
		return GetString(key, true, false);
	}

	public static string GetString(string key, bool lineBreaks)
	{
		return GetString(key, lineBreaks, false);
	}

	/// <summary>
	/// lineBreaks: keep the text's line breaks (false: one line, the caller lays it out).
	/// nullIfMissing: null for a key the table does not have, instead of the key itself.
	/// </summary>
	public static string GetString(string key, bool lineBreaks, bool nullIfMissing)
	{
		string text;
		if (key == null || !Table.TryGetValue(key, out text))
		{
			if (nullIfMissing)
			{
				return null;
			}
			Debug.LogWarning("GameString: no text for \"" + key + "\"");
			return key;
		}
		return lineBreaks ? text : text.Replace("\n", " ");
	}

	/// <summary>
	/// The text of a key as it reads inside a sentence (on one line), or null when the table has none.
	/// </summary>
	public static string GetStringInSentence(string key)
	{
		return GetStringInSentence(key, false, true);
	}

	/// <summary>
	/// As GetString; a name's reading ("X_r") that this language has no entry for reads as the name X.
	/// </summary>
	public static string GetStringInSentence(string key, bool lineBreaks, bool nullIfMissing)
	{
		if (key != null && key.EndsWith("_r") && !Table.ContainsKey(key))
		{
			key = key.Substring(0, key.Length - 2);
		}
		return GetString(key, lineBreaks, nullIfMissing);
	}

	/// <summary>
	/// Every text of the table in one string.
	/// </summary>
	public static string GetAllString()
	{
		return string.Concat(Table.Values);
	}

	/// <summary>
	/// Length of the key's text (0 when the table has none).
	/// </summary>
	public static int GetStringLength(string key)
	{
		string text = GetString(key, true, true);
		return text != null ? text.Length : 0;
	}

	static Dictionary<string, string> Table
	{
		get
		{
			if (sTable == null)
			{
				sTable = Load();
			}
			return sTable;
		}
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH);
		if (asset == null)
		{
			Debug.LogError("GameString: the table " + TABLE_PATH + " is missing");
			return table;
		}
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int tab = line.IndexOf('\t');
			if (line.Length == 0 || line[0] == '#' || tab <= 0)
			{
				continue;
			}
			table[line.Substring(0, tab).Trim()] = line.Substring(tab + 1).Replace("\\n", "\n");
		}
		return table;
	}
}
