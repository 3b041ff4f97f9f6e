using System;

/// <summary>
/// The shop's level and the items still counted toward its next level.
/// </summary>
public class ShopLevelController
{
	public static void Initialize()
	{
		throw new NotImplementedException();
	}

	public static void Open()
	{
		throw new NotImplementedException();
	}

	public static int GetShopLevel()
	{
		throw new NotImplementedException();
	}

	public static int GetMaxShopLevel()
	{
		throw new NotImplementedException();
	}

	public static void AddShopLevel()
	{
		throw new NotImplementedException();
	}

	public static void DebugAddShopLevel()
	{
		throw new NotImplementedException();
	}

	public static void AddYetCountItem(ItemList item)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Counts the item down if it is still waiting to be counted; returns whether it was.
	/// </summary>
	public static bool DecrimentIfYetCount(ItemList item)
	{
		throw new NotImplementedException();
	}
}
