using System;
using System.Collections.Generic;

/// <summary>
/// The shop's level and the items still counted toward it. The level is -1 until the shop opens,
/// then 0 and up to MAX_SHOP_LEVEL as the shop is extended.
/// </summary>
public class ShopLevelController
{
	public const int MAX_SHOP_LEVEL = 4;

	static int m_ShopLevel = -1;
	static int m_MaxShopLevel = -1;
	// Items obtained (e.g. presents) that add to the shop when they are placed, with how many.
	static Dictionary<ItemList, int> m_YetCountItems = new Dictionary<ItemList, int>();

	/// <summary>
	/// The starting island: the shop is not open and nothing is counted yet.
	/// </summary>
	public static void Initialize()
	{
		m_ShopLevel = -1;
		m_MaxShopLevel = -1;
		m_YetCountItems.Clear();
	}

	/// <summary>
	/// Opens the shop at level 0 (once).
	/// </summary>
	public static void Open()
	{
		if (m_ShopLevel < 0)
		{
			_SetLevel(0);
		}
	}

	public static int GetShopLevel()
	{
		return m_ShopLevel;
	}

	/// <summary>
	/// The highest level the shop has reached.
	/// </summary>
	public static int GetMaxShopLevel()
	{
		return m_MaxShopLevel;
	}

	/// <summary>
	/// Extends the shop by one level (a bought extension), up to MAX_SHOP_LEVEL.
	/// </summary>
	public static void AddShopLevel()
	{
		if (m_ShopLevel < MAX_SHOP_LEVEL)
		{
			_SetLevel(m_ShopLevel + 1);
		}
	}

	public static void DebugAddShopLevel()
	{
		AddShopLevel();
	}

	public static void AddYetCountItem(ItemList item)
	{
		int count;
		m_YetCountItems.TryGetValue(item, out count);
		m_YetCountItems[item] = count + 1;
	}

	/// <summary>
	/// Counts the item down if it is still waiting to be counted; returns whether it was.
	/// </summary>
	public static bool DecrimentIfYetCount(ItemList item)
	{
		int count;
		if (!m_YetCountItems.TryGetValue(item, out count) || count <= 0)
		{
			return false;
		}
		if (count == 1)
		{
			m_YetCountItems.Remove(item);
		}
		else
		{
			m_YetCountItems[item] = count - 1;
		}
		return true;
	}

	static void _SetLevel(int level)
	{
		m_ShopLevel = level;
		m_MaxShopLevel = Math.Max(m_MaxShopLevel, level);
	}

	/// <summary>
	/// Takes the shop's values from the save data.
	/// </summary>
	public static void ReadSaveData(SaveDataModel data)
	{
		m_ShopLevel = data.shopLevel;
		m_MaxShopLevel = Math.Max(data.maxShopLevel, data.shopLevel);
		m_YetCountItems = new Dictionary<ItemList, int>();
		if (data.yetCountItems != null)
		{
			foreach (KeyValuePair<string, int> pair in data.yetCountItems)
			{
				ItemList item;
				if (Enum.TryParse(pair.Key, out item) && 0 < pair.Value)
				{
					m_YetCountItems[item] = pair.Value;
				}
			}
		}
	}

	public static void WriteSaveData(SaveDataModel data)
	{
		data.shopLevel = m_ShopLevel;
		data.maxShopLevel = m_MaxShopLevel;
		data.yetCountItems = new Dictionary<string, int>();
		foreach (KeyValuePair<ItemList, int> pair in m_YetCountItems)
		{
			data.yetCountItems[pair.Key.ToString()] = pair.Value;
		}
	}
}
