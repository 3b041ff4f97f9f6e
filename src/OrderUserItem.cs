using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item slot of the shop order dialog: the ordered item's icon, which the player taps, holds or
/// drags (PanelManager) to hand the items over one by one.
/// </summary>
public class OrderUserItem : MonoBehaviour
{
	public ItemList m_Item = ItemList.NONE;
	/// <summary>
	/// The order slot (0 to 3) this item fills.
	/// </summary>
	public int m_OrderNum;

	Vector3 m_DefaultPosition;
	bool m_HasDefaultPosition;

	void Awake()
	{
		KeepPosition();
	}

	/// <summary>
	/// The bait that catches the given fish: the best bait unlocked at the fish's fishing level
	/// (NONE when the fish or the baits are unknown).
	/// </summary>
	public static ItemList GetBait(ItemList fish)
	{
		ItemList bait = ItemList.NONE;
		ItemListParam.InnerClass row;
		if (FishingController.sInstance == null || FishingController.sInstance.fishBaitParam == null
		    || !GameController.TryGetItemByName(fish.ToString(), out row))
		{
			return bait;
		}
		int best = int.MinValue;
		foreach (FishBaitParam.Param param in FishingController.sInstance.fishBaitParam.Params)
		{
			if (param.UnlockLevel <= row.UnLockFishingLevel && param.UnlockLevel > best)
			{
				best = param.UnlockLevel;
				bait = param.Name;
			}
		}
		return bait;
	}

	/// <summary>
	/// Hands one more item over. A full slot takes nothing; when the player has no more of the item,
	/// the shortage caution opens (with its ruby shortcut).
	/// </summary>
	public void AddItemSingle()
	{
		ShopOrderDialog dialog = ShopOrderManager.sInstance.GetShopOrderDialog();
		int need = dialog.GetOrderCount(m_OrderNum);
		int handed = dialog.GetSetCount(m_OrderNum);
		if (m_Item == ItemList.NONE || handed >= need)
		{
			return;
		}
		if (PlayerController.GetItemCount(m_Item) <= handed)
		{
			Dictionary<string, int> data = new Dictionary<string, int>();
			data.Add("ItemId", (int)m_Item);
			data.Add("NeedCount", need);
			data.Add("Sea", 0);
			data.Add("SeaKind", (int)ItemList.NONE);
			UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_ORDER_ITEM, data);
			return;
		}
		ShopOrderManager.sInstance.AddItem(m_OrderNum, m_Item, 1);
	}

	/// <summary>
	/// Adds the items still missing (bought with rubies) and hands the rest of the slot over.
	/// </summary>
	public void AddShortageItem()
	{
		ShopOrderDialog dialog = ShopOrderManager.sInstance.GetShopOrderDialog();
		int need = dialog.GetOrderCount(m_OrderNum);
		int handed = dialog.GetSetCount(m_OrderNum);
		int missing = need - PlayerController.GetItemCount(m_Item);
		if (missing > 0)
		{
			PlayerController.AddItemCount(m_Item, missing);
		}
		if (need > handed)
		{
			ShopOrderManager.sInstance.AddItem(m_OrderNum, m_Item, need - handed);
		}
	}

	/// <summary>
	/// Puts the dragged icon back in its slot.
	/// </summary>
	public void ResetPosition()
	{
		if (m_HasDefaultPosition)
		{
			transform.localPosition = m_DefaultPosition;
		}
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Shows or hides the icon (it shows while dragged).
	/// </summary>
	public void SetVisiblity(bool visible)
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer != null)
		{
			renderer.enabled = visible;
		}
	}

	/// <summary>
	/// Remembers where the icon sits in its slot.
	/// </summary>
	public void KeepPosition()
	{
		m_DefaultPosition = transform.localPosition;
		m_HasDefaultPosition = true;
	}
}
