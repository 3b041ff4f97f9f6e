using System;
using UnityEngine;

/// <summary>
/// Achievement table: one row per achievement (AchievementController).
/// </summary>
public class AchievementList : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public int ID;
		public string AchievementID;
		public string AchievementName;
		public float Count;
		public bool IsSupportsUnlock;
	}
}
