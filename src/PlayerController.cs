using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: level, experience, money, rubies, items, the box, cats and the shop line-up.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController sInstance;

	public int m_Level;

	public int m_DummyLevel;

	/// <summary>
	/// Number of each facility (by facility id).
	/// </summary>
	public Dictionary<int, int> m_FacilityCount;

	public FriendListInfoModel m_MyIslandInfo;

	public static int GetLevel()
	{
		throw new NotImplementedException();
	}

	public static void AddLevel()
	{
		throw new NotImplementedException();
	}

	public static int GetExperience()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Experience the next level needs.
	/// </summary>
	public static int GetNextLevelExperience()
	{
		throw new NotImplementedException();
	}

	public static void AddExperience(int value)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Whether the last experience gain raised the level.
	/// </summary>
	public static bool GetLvUpFlag()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The level as the HUD shows it (the "dummy" values run behind the real ones while animations play).
	/// </summary>
	public static int GetDummyLevel()
	{
		throw new NotImplementedException();
	}

	public static void AddDummyLevel()
	{
		throw new NotImplementedException();
	}

	public static int GetDummyExperience()
	{
		throw new NotImplementedException();
	}

	public static int GetDummyNextLevelExperience()
	{
		throw new NotImplementedException();
	}

	public static void AddDummyExperience(int value)
	{
		throw new NotImplementedException();
	}

	public static int GetMoney()
	{
		throw new NotImplementedException();
	}

	public static bool HasMoney(int value)
	{
		throw new NotImplementedException();
	}

	public static bool AddMoney(int value)
	{
		throw new NotImplementedException();
	}

	public static bool AddMoney(int value, bool flag)
	{
		throw new NotImplementedException();
	}

	public static int GetDummyMoney()
	{
		throw new NotImplementedException();
	}

	public static void AddDummyMoney(int value)
	{
		throw new NotImplementedException();
	}

	public static void AddDummyMoney(int value, bool flag)
	{
		throw new NotImplementedException();
	}

	public static int GetRuby()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Takes the ruby count the server reports.
	/// </summary>
	public static void UpdateRuby(int ruby)
	{
		throw new NotImplementedException();
	}

	public static int GetUserId()
	{
		throw new NotImplementedException();
	}

	public static void SetUserId(int userId)
	{
		throw new NotImplementedException();
	}

	public static int GetItemCount(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static bool AddItemCount(ItemList item, int count)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Items kept in the box (not placed), with their counts.
	/// </summary>
	public static Dictionary<ItemList, int> GetBox()
	{
		throw new NotImplementedException();
	}

	public static bool InBox(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static int GetCountInBox(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static void AddBoxItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static void AddBoxItemList(ItemList item, int count)
	{
		throw new NotImplementedException();
	}

	public static void RemoveBoxItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Marks the item as new in the shop.
	/// </summary>
	public static bool AddNewShopItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static bool CheckNewShopItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static void RemoveNewShopItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Adds the item to the shop's unlocked line-up.
	/// </summary>
	public static bool AddShopLineItemList(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static bool CheckShopLineItem(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static IEnumerable<ItemList> GetUnlockedShopLineItemList()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Unlocks the colour variations of the decoration.
	/// </summary>
	public static bool ColorVariationDecoAdd(ItemList item)
	{
		throw new NotImplementedException();
	}

	public static void ColorVariationDecoAddUpDate()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Unlocks the season decorations.
	/// </summary>
	public void SeasenDecoAdd()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Unlocks the items whose player and fishing levels are reached.
	/// </summary>
	public void AddRequiredFishingLvAndPlayerLvItems(bool flag)
	{
		throw new NotImplementedException();
	}

	public static int GetAllCatCount()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Cats not at work.
	/// </summary>
	public static int GetFreeCatCount()
	{
		throw new NotImplementedException();
	}

	public static int GetWarkingCatCount()
	{
		throw new NotImplementedException();
	}

	public static int GetFacilityCount(int facilityId)
	{
		throw new NotImplementedException();
	}

	public static void AddFacilityCount(int facilityId)
	{
		throw new NotImplementedException();
	}

	public static int GetFacilityReservableCount(int facilityId)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Ids of the presents already accepted.
	/// </summary>
	public static List<int> GetPresentIds()
	{
		throw new NotImplementedException();
	}

	public static void AddPresentId(int id)
	{
		throw new NotImplementedException();
	}

	public static void RemovePresentId(int id)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Map ids of the objects placed turned.
	/// </summary>
	public static List<int> GetTurnObjectMapId()
	{
		throw new NotImplementedException();
	}

	public static List<int> GetTurnTileMapId()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Whether an object is being moved.
	/// </summary>
	public static bool IsMoveModeActived()
	{
		throw new NotImplementedException();
	}
}
