using System;
using UnityEngine;

/// <summary>
/// Island decoration (fireworks) shop table.
/// </summary>
public class IslandDecoShopList : ScriptableObject
{
	/// <summary>
	/// The row index is the decoration's type id.
	/// </summary>
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public string NameKey;
		public string DecoPrefabName;
		public int Price;
		public int TimeMin;
	}
}
