using System;
using UnityEngine;

/// <summary>
/// Fishing level table.
/// </summary>
public class FishingLevelParam : ScriptableObject
{

	[Serializable]
	public class Param
	{
		public int Exp;
	}
}
