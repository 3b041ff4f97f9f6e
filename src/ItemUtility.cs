/*
 * Resolves item ids to ItemList values through the game controller's item table, and grants items
 * by sending coins to money, decoration-type items to the box list and everything else to item
 * counts.
 */
using UnityEngine;
using System.Linq;

public static class ItemUtility
{
	public static ItemList GetItemListById(int itemId)
	{
		ItemListParam.InnerClass itemParam = GameController.GetItemParamByObjectId(itemId);
		if (itemParam == null)
		{
			// Unknown ids give ItemList.NONE instead of null.
			return ItemList.NONE;
		}
		
		return itemParam.ObjectName;
	}

	public static void AddItem(ItemList item, int count)
	{
		switch (item)
		{
		case ItemList.COIN:
			PlayerController.AddMoney(count,false);
			break;
		default:
			// Decoration, season and non-season shop types count as decoparts.
			if (IsDecopart(item))
			{
				PlayerController.AddBoxItemList(item, count);
			}
			else
			{
				PlayerController.AddItemCount(item, count);
			}
			break;
		}
	}

	public static bool IsDecopart(ItemList item)
	{
		return GameController.sInstance.m_ItemList.Param.Any(
			c => c.ObjectName == item && (c.ShopType == ShopType.DECORATION || c.ShopType == ShopType.SEASON || c.ShopType == ShopType.NONSEASON));
	}

	public static bool IsAccessories(ItemList item)
	{
		return GameController.sInstance.m_ItemList.Param.Any(
			c => c.ObjectName == item && (c.ShopType == ShopType.ACCESSORIES_BUYABLE || c.ShopType == ShopType.ACCESSORIES_NONBUYABLE));
	}
}
