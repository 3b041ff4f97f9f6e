using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishing rod table.
/// </summary>
public class FishingRodParam : ScriptableObject
{
	public List<Param> Params;

	/// <summary>
	/// The row of the given rod.
	/// </summary>
	public Param GetParamByName(ItemList name)
	{
		return Params.Find(p => p.Name == name);
	}

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public int UnlockFishingLevel;
		public int MaxCount;
		public string BreakImageKey;
	}
}
