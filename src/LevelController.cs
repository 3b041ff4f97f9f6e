using System;
using UnityEngine;

/// <summary>
/// Player level table: row n is level n (row 0 holds what the island starts with). Each row gives
/// the experience level n needs to reach level n + 1 and the items reaching level n unlocks.
/// </summary>
public class LevelController : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		/// <summary>
		/// Experience gained at this level that raises the player to the next one (0 on the last row).
		/// </summary>
		public int Experience;
		public ItemList LevelUnLockItem_0 = ItemList.NONE;
		public ItemList LevelUnLockItem_1 = ItemList.NONE;
		public ItemList LevelUnLockItem_2 = ItemList.NONE;
		public ItemList LevelUnLockItem_3 = ItemList.NONE;
		public ItemList LevelUnLockItem_4 = ItemList.NONE;
		public ItemList LevelUnLockItem_5 = ItemList.NONE;
		public int LevelUnLockItemCount_0;
		public int LevelUnLockItemCount_1;
		public int LevelUnLockItemCount_2;
		public int LevelUnLockItemCount_3;
		public int LevelUnLockItemCount_4;
		public int LevelUnLockItemCount_5;
	}
}
