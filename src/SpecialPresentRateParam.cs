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
		// By shop level: chance (0 to 1) and the count range.
		public float[] RateList;
		public float[] MinCountList;
		public float[] MaxCountList;
	}
}
