using System;
using UnityEngine;

/// <summary>
/// Where a sound effect's clip comes from; AssetBundleSEParameter loads it from a downloaded bundle.
/// </summary>
public class SEParameter : ScriptableObject
{
	public virtual AudioClip GetClip(string path)
	{
		throw new NotImplementedException();
	}
}
