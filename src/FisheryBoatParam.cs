/*
 * Unity asset with one row per boat item: the fishing level to unlock it, a use limit, repair
 * time, a result count range and three Rich values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishery boat table.
/// </summary>
public class FisheryBoatParam : ScriptableObject
{
	public List<Param> Params;

	[Serializable]
	public class Param
	{
		public ItemList Name;
		public int UnlockFishingLevel;
		public int MaxUseCount;
		public long RepairTime;
		public int MinResultCount;
		public int MaxResultCount;
		public int Rich1;
		public int Rich2;
		public int Rich3;
	}
}
