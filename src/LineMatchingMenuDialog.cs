using UnityEngine;

/// <summary>
/// The LINE friend matching menu ("DialogLineMatchingMenu").
/// </summary>
public class LineMatchingMenuDialog : DialogBase
{
	/// <summary>
	/// Set when the user id must be sent again the next time the menu opens.
	/// </summary>
	public static bool forceSetUserId = false;
}
