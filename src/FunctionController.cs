using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps which game functions (FunctionType) the player has unlocked; items name the function they belong
/// to (ItemListParam FunctionType), and NONE is always open. What unlocks each function:
/// - EXPLORER, FISHERY: open from the start; their places gate themselves (the cave by its unlock level,
///   the harbour by its extension), so loading the save shows them (OnFunctionInfoLoaded).
/// - SUSHI: fishing level SUSHI_UNLOCK_FISHING_LEVEL, where VersionUpCheck adds the sushi shop.
/// - RYOTEI: the fishing level the RYOTEI building asks for (its UnLockFishingLevel).
/// - SNS_TWITTER: player level ScreenShotAction.TWEET_UNLOCK_LEVEL.
/// An unlock is recorded in the player's prefs and stays; on a friend's island nothing is recorded.
/// </summary>
public class FunctionController : EL_Singleton<FunctionController>
{
	const int SUSHI_UNLOCK_FISHING_LEVEL = 7;
	const string PREFS_KEY = "UnlockedFunction_";

	readonly HashSet<FunctionType> m_Unlocked = new HashSet<FunctionType>();
	bool m_FriendIsland;

	public static FunctionController I
	{
		get { return GetInstance(); }
	}

	public bool IsFunctionUnlocked(FunctionType type)
	{
		if (type == FunctionType.NONE || m_Unlocked.Contains(type))
		{
			return true;
		}
		if (!HasReachedUnlock(type))
		{
			return false;
		}
		AddUnlockedFunction(type);
		return true;
	}

	public void AddUnlockedFunction(FunctionType type)
	{
		if (type == FunctionType.NONE)
		{
			return;
		}
		m_Unlocked.Add(type);
		if (!m_FriendIsland)
		{
			PlayerPrefs.SetInt(PREFS_KEY + type, 1);
		}
	}

	/// <summary>
	/// Whether the unlock of the function is recorded in the player's prefs.
	/// </summary>
	public bool HasPrefsAccessorFunction(FunctionType type)
	{
		return PlayerPrefs.GetInt(PREFS_KEY + type, 0) == 1;
	}

	/// <summary>
	/// The own island is loaded: the recorded unlocks are taken back, and the explorer and fishery show.
	/// </summary>
	public void OnSaveDataLoaded()
	{
		m_FriendIsland = false;
		m_Unlocked.Clear();
		foreach (FunctionType type in Enum.GetValues(typeof(FunctionType)))
		{
			if (HasPrefsAccessorFunction(type))
			{
				m_Unlocked.Add(type);
			}
		}
		if (IsFunctionUnlocked(FunctionType.EXPLORER) && ExplorerController.sInstance != null)
		{
			ExplorerController.sInstance.OnFunctionInfoLoaded();
		}
		if (IsFunctionUnlocked(FunctionType.FISHERY) && FisheryController.sInstance != null)
		{
			FisheryController.sInstance.OnFunctionInfoLoaded();
		}
	}

	/// <summary>
	/// A friend's island is loaded: its functions follow its own levels, not this player's prefs.
	/// </summary>
	public void OnFriendSaveDataLoaded()
	{
		m_FriendIsland = true;
		m_Unlocked.Clear();
		if (IsFunctionUnlocked(FunctionType.EXPLORER) && ExplorerController.sInstance != null)
		{
			ExplorerController.sInstance.OnFriendFunctionInfoLoaded();
		}
		if (IsFunctionUnlocked(FunctionType.FISHERY) && FisheryController.sInstance != null)
		{
			FisheryController.sInstance.OnFriendFunctionInfoLoaded();
		}
	}

	static bool HasReachedUnlock(FunctionType type)
	{
		switch (type)
		{
		case FunctionType.EXPLORER:
		case FunctionType.FISHERY:
			return true;
		case FunctionType.SUSHI:
			return FishingLevel() >= SUSHI_UNLOCK_FISHING_LEVEL;
		case FunctionType.RYOTEI:
		{
			ItemListParam items = GameController.sInstance != null ? GameController.sInstance.m_ItemList : null;
			int row = (int)ItemList.RYOTEI;
			return items != null && items.Param != null && row < items.Param.Length && items.Param[row] != null
				&& FishingLevel() >= items.Param[row].UnLockFishingLevel;
		}
		case FunctionType.SNS_TWITTER:
			return PlayerController.sInstance != null && PlayerController.sInstance.m_Level >= ScreenShotAction.TWEET_UNLOCK_LEVEL;
		default:
			return false;
		}
	}

	static int FishingLevel()
	{
		return FishingController.sInstance != null ? FishingController.sInstance.m_FishingLevel : 0;
	}
}
