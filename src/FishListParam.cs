using System;
using UnityEngine;

/// <summary>
/// Fish table: the size range of each fish.
/// </summary>
public class FishListParam : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public ItemList Name;
		public int MinSize;
		public int MaxSize;
	}
}
