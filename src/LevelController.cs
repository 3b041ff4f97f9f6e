using System;
using UnityEngine;

/// <summary>
/// Player level table: the items each level unlocks.
/// </summary>
public class LevelController : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public ItemList LevelUnLockItem_0;
		public ItemList LevelUnLockItem_1;
		public ItemList LevelUnLockItem_2;
		public ItemList LevelUnLockItem_3;
		public ItemList LevelUnLockItem_4;
		public ItemList LevelUnLockItem_5;
		public int LevelUnLockItemCount_0;
		public int LevelUnLockItemCount_1;
		public int LevelUnLockItemCount_2;
		public int LevelUnLockItemCount_3;
		public int LevelUnLockItemCount_4;
		public int LevelUnLockItemCount_5;
	}
}
