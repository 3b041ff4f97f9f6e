using UnityEngine;

/// <summary>
/// Text helpers of the UI.
/// </summary>
public class UIUtility
{
	/// <summary>
	/// A time in seconds as text.
	/// </summary>
	public static string ConvertTime(int seconds, bool shortForm)
	{
		throw new System.NotImplementedException();
	}
}
