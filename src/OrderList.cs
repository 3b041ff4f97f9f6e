using System;
using UnityEngine;

/// <summary>
/// Visitor order table: what each order asks for and what it pays.
/// </summary>
public class OrderList : ScriptableObject
{
	public InnerClass[] Param;

	/// <summary>
	/// Whether the order asks for fish.
	/// </summary>
	public bool IsFishingOrder(int orderId)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Whether the order asks for flower-bed flowers.
	/// </summary>
	public bool IsFlowerBedOrder(int orderId)
	{
		throw new NotImplementedException();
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
		public ItemList Order_0;
		public ItemList Order_1;
		public ItemList Order_2;
		public ItemList Order_3;
		public ItemList Order_4;
		public ItemList Order_5;
		public int OrderCount_0;
		public int OrderCount_1;
		public int OrderCount_2;
		public int OrderCount_3;
		public int Money;
		public int ExperiencePoint;
	}
}
