using System;
using UnityEngine;

/// <summary>
/// Chances (percent) of a cat's optional motions.
/// </summary>
public class CharaAnimeOptionParam : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public int Feed1;
		public int Feed2;
		public int WipeAfterFeed;
		public int CenterSleepOnWhiteBench;
	}
}
