using System;
using UnityEngine;

/// <summary>
/// String keys of the random cat names.
/// </summary>
public class RandomNyankoNameList : ScriptableObject
{
	public InnerClass[] Param;

	[Serializable]
	public class InnerClass
	{
		public string StringKey;
	}
}
