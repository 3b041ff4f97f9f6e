using System;
using UnityEngine;

/// <summary>
/// Visitor order table: what each order asks for and what it pays.
/// </summary>
public class OrderList : ScriptableObject
{
	public InnerClass[] Param;

	/// <summary>
	/// Level of the orders that are not drawn by player level: fish and flower-bed orders
	/// (ShopOrderManager.GetFishOrderId, ExtractionFlowerBedOrder).
	/// </summary>
	private const int SPECIAL_ORDER_MIN_LEVEL = 999;

	/// <summary>
	/// Whether the order is a fish order (drawn by fishing level).
	/// </summary>
	public bool IsFishingOrder(int orderId)
	{
		if (orderId < 0 || Param.Length <= orderId)
		{
			return false;
		}
		InnerClass order = Param[orderId];
		return order.OrderMinLevel == SPECIAL_ORDER_MIN_LEVEL && 0 < order.OrderFishMaxLevel;
	}

	/// <summary>
	/// Whether the order is a flower-bed order (drawn by player level from the flower-bed range).
	/// </summary>
	public bool IsFlowerBedOrder(int orderId)
	{
		if (orderId < 0 || Param.Length <= orderId)
		{
			return false;
		}
		InnerClass order = Param[orderId];
		return order.OrderMinLevel == SPECIAL_ORDER_MIN_LEVEL && 0 < order.OrderFlowerBedMaxLevel;
	}

	[Serializable]
	public class InnerClass
	{
		public int OrderId;
		public int EventId;
		public int Difficulty;
		public int OrderMinLevel;
		public int OrderMaxLevel;
		public int OrderFishMinLevel;
		public int OrderFishMaxLevel;
		public int OrderFlowerBedMinLevel;
		public int OrderFlowerBedMaxLevel;
		public ItemList Order_0 = ItemList.NONE;
		public ItemList Order_1 = ItemList.NONE;
		public ItemList Order_2 = ItemList.NONE;
		public ItemList Order_3 = ItemList.NONE;
		public ItemList Order_4 = ItemList.NONE;
		public ItemList Order_5 = ItemList.NONE;
		public int OrderCount_0;
		public int OrderCount_1;
		public int OrderCount_2;
		public int OrderCount_3;
		public int Money;
		public int ExperiencePoint;
	}
}
