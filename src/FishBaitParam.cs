/*
 * Unity asset holding the bait rows, each an item with the level that unlocks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishing bait table.
/// </summary>
public class FishBaitParam : ScriptableObject
{
	public List<Param> Params;

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public int UnlockLevel;
	}
}
