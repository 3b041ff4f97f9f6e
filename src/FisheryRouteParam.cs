using System;
using UnityEngine;

/// <summary>
/// Fishery route table.
/// </summary>
public class FisheryRouteParam : ScriptableObject
{

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public ItemList BoatName;
		public int FisheryTime;
		public int NeedPeople;
	}
}
