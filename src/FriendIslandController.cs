using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Visits to a friend's island: which island is shown and the way back home. The island scene is
/// reloaded for each move; SaveDataManager.FriendSaveData tells the load which island to show.
/// </summary>
public class FriendIslandController : MonoBehaviour
{
	// The scene the island is built in again on each move (the field and HUD, without the opening).
	const string ISLAND_LEVEL = "Island";
	const string DECO_SHOP_LIST = "MasterData/IslandDecoShopList";
	const string FIREWORKS_PREFAB_PATH = "Prefabs/";

	/// <summary>
	/// The friend whose island is shown.
	/// </summary>
	public static FriendListDetailModel FriendIslandDetail;
	// What the friend's island has
	public static bool IsCatFood = false;
	public static bool IsButterfly = false;
	public static bool IsFunassyi = false;

	/// <summary>
	/// Set while a friend's island is shown (by the move there, cleared by the way back home).
	/// </summary>
	private static bool m_In;

	// The player's own island: its level when it was left, and its fireworks as the friend list reported them.
	private static int m_MyIslandLevel = -1;
	private static FireworksInfoModel m_MyIslandFireworks = new FireworksInfoModel();
	// A move that waits for the island data.
	private static bool m_IsMoving;

	/// <summary>
	/// True while a friend's island is shown.
	/// </summary>
	public static bool In()
	{
		return m_In;
	}

	/// <summary>
	/// Moves to the island islandId (the owner's user id), whose friend is detail: the island's save
	/// comes from the server, the own island is saved first, then the scene is built again with it.
	/// </summary>
	public static void MoveIsland(string islandId, FriendListDetailModel detail)
	{
		int userId;
		if (m_IsMoving || !int.TryParse(islandId, out userId))
		{
			return;
		}
		m_IsMoving = true;
		WebRequest.sInstance.GetFriendIslandData(userId, result =>
		{
			m_IsMoving = false;
			if (!m_In)
			{
				// Leaving the own island: keep it as it is now.
				SaveDataManager.Save();
				m_MyIslandLevel = PlayerController.GetLevel();
			}
			FriendIslandDetail = detail;
			SaveDataManager.FriendSaveData = result.saveData;
			m_In = true;
			IsCatFood = true;
			IsButterfly = true;
			IsFunassyi = true;
			GameController.BackToHome = false;
			BootController.ResetStaticValues();
			UIController.sInstance.SetAlreadyFriend(result.follow);
			UIController.sInstance.SetAlreadyLike(result.like);
			Application.LoadLevel(ISLAND_LEVEL);
		}, () =>
		{
			m_IsMoving = false;
		});
	}

	/// <summary>
	/// Back to the own island; the move dialog opens there.
	/// </summary>
	public static void BackToHome()
	{
		BackToHome(false);
	}

	/// <summary>
	/// Back to the own island. isError: the friend's island could not be shown, so the move dialog
	/// is not opened again. Nothing happens on the own island.
	/// </summary>
	public static void BackToHome(bool isError)
	{
		if (!m_In)
		{
			return;
		}
		m_In = false;
		FriendIslandDetail = null;
		SaveDataManager.FriendSaveData = null;
		IsCatFood = false;
		IsButterfly = false;
		IsFunassyi = false;
		GameController.BackToHome = true;
		GameController.DontOpenMoveFriendIslandDialog = isError;
		BootController.ResetStaticValues();
		Application.LoadLevel(ISLAND_LEVEL);
	}

	public static string GetFriendIslandName()
	{
		return (FriendIslandDetail == null || FriendIslandDetail.name == null) ? string.Empty : FriendIslandDetail.name;
	}

	public static string GetFriendIslandAddress()
	{
		return (FriendIslandDetail == null || FriendIslandDetail.address == null) ? string.Empty : FriendIslandDetail.address;
	}

	/// <summary>
	/// The friend's user id, or a negative number when there is none.
	/// </summary>
	public static int GetFriendUserId()
	{
		return (m_In && FriendIslandDetail != null) ? FriendIslandDetail.userId : -1;
	}

	/// <summary>
	/// The level of the player's own island.
	/// </summary>
	public static int GetLevelFromMyIsland()
	{
		return (m_In && m_MyIslandLevel >= 0) ? m_MyIslandLevel : PlayerController.GetLevel();
	}

	/// <summary>
	/// The fireworks set on the player's own island.
	/// </summary>
	public static FireworksInfoModel GetMyIslandFireworks()
	{
		return m_MyIslandFireworks;
	}

	/// <summary>
	/// Takes the own island's fireworks as the server reports them.
	/// </summary>
	public static void SetMyIslandFireworks(FireworksInfoModel fireworks)
	{
		m_MyIslandFireworks = fireworks ?? new FireworksInfoModel();
	}

	/// <summary>
	/// The fireworks of the decoration shop, in the order of its table (those that have a view).
	/// </summary>
	public static GameObject[] GetFireworkPrefabs()
	{
		List<GameObject> prefabs = new List<GameObject>();
		IslandDecoShopList list = Resources.Load<IslandDecoShopList>(DECO_SHOP_LIST);
		if (list != null)
		{
			foreach (IslandDecoShopList.InnerClass row in list.Param)
			{
				GameObject prefab = Resources.Load<GameObject>(FIREWORKS_PREFAB_PATH + row.DecoPrefabName);
				if (prefab != null)
				{
					prefabs.Add(prefab);
				}
			}
		}
		return prefabs.ToArray();
	}
}
