using System;

/// <summary>
/// The game's text table: the text of a key in the current language.
/// </summary>
public class GameString
{
	public static string GetString(string key)
	{
		throw new NotImplementedException();
	}

	public static string GetString(string key, bool flag1)
	{
		throw new NotImplementedException();
	}

	public static string GetString(string key, bool flag1, bool flag2)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The text of a key as it reads inside a sentence.
	/// </summary>
	public static string GetStringInSentence(string key)
	{
		throw new NotImplementedException();
	}

	public static string GetStringInSentence(string key, bool flag1, bool flag2)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Every text of the table in one string.
	/// </summary>
	public static string GetAllString()
	{
		throw new NotImplementedException();
	}

	public static int GetStringLength(string key)
	{
		throw new NotImplementedException();
	}
}
