using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishery catch table: the rate of each fish per route.
/// </summary>
public class FisheryResultParam : ScriptableObject
{
	public List<Param> Params;

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public ItemList FishName;
		public float Rate;
		public int Sea;
	}
}
