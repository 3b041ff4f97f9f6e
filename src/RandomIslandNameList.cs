using System;
using UnityEngine;

/// <summary>
/// String keys of the random island names.
/// </summary>
public class RandomIslandNameList : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public int KeyIndex;
		public string StringKey;
	}
}
