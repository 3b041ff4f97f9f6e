using System;
using System.Collections.Generic;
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
		throw new NotImplementedException();
	}

	/// <summary>
	/// Price of the item in its event's currency.
	/// </summary>
	public EventCurrencyPriceParam GetEventCurrencyPrice(ItemList item)
	{
		throw new NotImplementedException();
	}

	public InnerClass GetParamByName(ItemList item)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Rows still locked by the fishing level.
	/// </summary>
	public IEnumerable<InnerClass> GetLockedItemsRequiredFishingLv()
	{
		throw new NotImplementedException();
	}

	[Serializable]
	public class InnerClass
	{
		public ItemList ObjectName;
		public int ObjectId;
		public ShopType ShopType;
		public ShopType AnyThingShopType;
		public FunctionType FunctionType;
		public DecoType DecoType;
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
		public int FacilityId;
		public int NewFacilityId;
		public int FacilityItemCount;
		public ItemList Material_0;
		public ItemList Material_1;
		public ItemList Material_2;
		public ItemList Material_3;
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
		/// Whether the item is unlocked for the player.
		/// </summary>
		public bool IsUnlocked()
		{
			throw new NotImplementedException();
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
