using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Item table: one row per item id, Param[(int)ItemList.X] is the row of X.
/// </summary>
public class ItemListParam : ScriptableObject
{
	public InnerClass[] Param;

	/// <summary>
	/// Price of the item in coins or rubies.
	/// </summary>
	public PriceParam GetPrice(ItemList item)
	{
		// A coin price of -1 (or none with a ruby price) marks a ruby-priced item.
		InnerClass param = Param[(int)item];
		if (param.BuyMoney < 0 || (param.BuyMoney == 0 && param.Ruby > 0))
		{
			return new PriceParam { count = param.Ruby, isRuby = true };
		}
		return new PriceParam { count = param.BuyMoney, isRuby = false };
	}

	/// <summary>
	/// Price of the item in its event's currency.
	/// </summary>
	public EventCurrencyPriceParam GetEventCurrencyPrice(ItemList item)
	{
		return new EventCurrencyPriceParam { count = Param[(int)item].EventCurrency };
	}

	/// <summary>
	/// The row whose ObjectName is the item; null when there is none.
	/// </summary>
	public InnerClass GetParamByName(ItemList item)
	{
		return Param.FirstOrDefault(c => c.ObjectName == item);
	}

	/// <summary>
	/// Rows that need a fishing level the player has not reached yet.
	/// </summary>
	public IEnumerable<InnerClass> GetLockedItemsRequiredFishingLv()
	{
		int fishingLevel = FishingController.GetLevel();
		return Param.Where(c => c.IsRequiredFishingLevel && fishingLevel < c.UnLockFishingLevel);
	}

	[Serializable]
	public class InnerClass
	{
		public ItemList ObjectName;
		public int ObjectId;
		public ShopType ShopType;
		public ShopType AnyThingShopType;
		public FunctionType FunctionType;
		public DecoType DecoType = DecoType.NONE;
		public CopyRightType CopyRightType;
		public int UnLockLevel;
		public bool IsUnlockedLevel;
		public int UnLockFishingLevel;
		public bool IsRequiredFishingLevel;
		public int BuyMoney;
		public int SellMoney;
		public int Ruby;
		public int EventId;
		public int EventCurrency;
		public int ExperiencePoint;
		public int WaitTime;
		public float NewWaitTime;
		// -1: made in no facility (0 is FEEDMILL).
		public int FacilityId = -1;
		public int NewFacilityId = -1;
		public int FacilityItemCount;
		public ItemList Material_0 = ItemList.NONE;
		public ItemList Material_1 = ItemList.NONE;
		public ItemList Material_2 = ItemList.NONE;
		public ItemList Material_3 = ItemList.NONE;
		public int MaterialCount_0;
		public int MaterialCount_1;
		public int MaterialCount_2;
		public int MaterialCount_3;
		public float AddCoinPoint;
		public float AddExpPoint;
		public float GachaPercent;
		public int DiamondSide;
		public bool IsBarnItem;
		public bool IsSiloItem;
		public bool TileDecoPartsFlag;
		public bool SoundDecoPartsFalg;
		public bool InvolvedWithCatFalg;

		/// <summary>
		/// Whether the player's level (and fishing level, for items that need one) has reached the item.
		/// </summary>
		public bool IsUnlocked()
		{
			if (PlayerController.GetLevel() < UnLockLevel)
			{
				return false;
			}
			return !IsRequiredFishingLevel || UnLockFishingLevel <= FishingController.GetLevel();
		}
	}

	public class PriceParam
	{
		public int count;
		public bool isRuby;
	}

	public class EventCurrencyPriceParam
	{
		public int count;
	}
}
