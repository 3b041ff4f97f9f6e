using UnityEngine;

/// <summary>
/// Lists the islands the player can move to ("DialogMoveFriendIsland").
/// </summary>
public class MoveFriendIslandDialog : DialogBase
{
	/// <summary>
	/// The icon of the player's own island in the list.
	/// </summary>
	public static FriendIslandIcon GetMyIsland()
	{
		throw new System.NotImplementedException();
	}

	public void OpenDialog(UIController controller, bool isController)
	{
		throw new System.NotImplementedException();
	}
}
