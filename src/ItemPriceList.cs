using System;
using UnityEngine;

/// <summary>
/// Coin and ruby price of an item by the number already bought.
/// </summary>
public class ItemPriceList : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public ItemList ObjectName;
		public int[] Coin;
		public int[] Ruby;
	}
}
