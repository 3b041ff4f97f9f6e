using System;
using UnityEngine;

/// <summary>
/// Fish table: the size range of each fish.
/// </summary>
public class FishListParam : ScriptableObject
{

	[Serializable]
	public class InnerClass
	{
		public ItemList Name;
		public int MinSize;
		public int MaxSize;
	}
}
