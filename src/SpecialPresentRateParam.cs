using System;
using UnityEngine;

/// <summary>
/// Special presents of visitors: rate and count range per shop level.
/// </summary>
public class SpecialPresentRateParam : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public ItemList ItemName;
		public int[] RateList;
		public int[] MinCountList;
		public int[] MaxCountList;
	}
}
