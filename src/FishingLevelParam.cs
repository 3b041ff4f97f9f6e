using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishing level table.
/// </summary>
public class FishingLevelParam : ScriptableObject
{
	/// <summary>
	/// Levels from 1 in order: Params[level - 1].
	/// </summary>
	public List<Param> Params;

	[Serializable]
	public class Param
	{
		public int Exp;
	}
}
