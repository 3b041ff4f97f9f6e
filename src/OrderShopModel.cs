using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Save form of the visitors waiting in the shop.
/// </summary>
[System.Serializable]
public class OrderShopModel
{
	/// <summary>
	/// An event visitor (Gachapin, Mukku): order, local position and gifts.
	/// </summary>
	[System.Serializable]
	public class EventVisitor
	{
		public int OrderId;
		public float x;
		public float y;
		public float z;
		public List<OrderShopModel.SpecialPresent> SpecialItems;
	}

	/// <summary>
	/// The Funassyi visitor: order, local position and gifts.
	/// </summary>
	[System.Serializable]
	public class Funa
	{
		public int id;
		public float x;
		public float y;
		public float z;
		public List<OrderShopModel.SpecialPresent> specialItems;
	}

	/// <summary>
	/// A bonus gift of an order; ItemId -1 marks no gift.
	/// </summary>
	[System.Serializable]
	public class SpecialPresent
	{
		public int ItemId;
		public int ItemCount;
		public bool HideIcon;
	}

	/// <summary>
	/// A cat visitor: order, local position, looks and gifts.
	/// </summary>
	[System.Serializable]
	public class VisitorData
	{
		public int OrderId;
		public float x;
		public float y;
		public float z;
		public Color CatColor;
		public Color FlowerColor;
		public List<string> OptionList;
		public List<OrderShopModel.SpecialPresent> SpecialItems;
	}
}
