using UnityEngine;

/// <summary>
/// Visits to a friend's island: which island is shown and the way back home.
/// </summary>
public class FriendIslandController : MonoBehaviour
{
	/// <summary>
	/// The friend whose island is shown.
	/// </summary>
	public static FriendListDetailModel FriendIslandDetail;
	// What the friend's island has
	public static bool IsCatFood = false;
	public static bool IsButterfly = false;
	public static bool IsFunassyi = false;

	/// <summary>
	/// True while a friend's island is shown.
	/// </summary>
	public static bool In()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Moves to the island islandId, whose friend is detail.
	/// </summary>
	public static void MoveIsland(string islandId, FriendListDetailModel detail)
	{
		throw new System.NotImplementedException();
	}

	public static void BackToHome()
	{
		throw new System.NotImplementedException();
	}

	public static void BackToHome(bool isError)
	{
		throw new System.NotImplementedException();
	}

	public static string GetFriendIslandName()
	{
		throw new System.NotImplementedException();
	}

	public static string GetFriendIslandAddress()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The friend's user id, or a negative number when there is none.
	/// </summary>
	public static int GetFriendUserId()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The level of the player's own island.
	/// </summary>
	public static int GetLevelFromMyIsland()
	{
		throw new System.NotImplementedException();
	}

	public static FireworksInfoModel GetMyIslandFireworks()
	{
		throw new System.NotImplementedException();
	}

	public static GameObject[] GetFireworkPrefabs()
	{
		throw new System.NotImplementedException();
	}
}
