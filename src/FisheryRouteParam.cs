/*
 * Unity asset with one row per route item, naming its boat, its fishery time and the people it
 * needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishery route table.
/// </summary>
public class FisheryRouteParam : ScriptableObject
{
	public List<Param> Params;

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public ItemList BoatName;
		public int FisheryTime;
		public int NeedPeople;
	}
}
