using UnityEngine;

/// <summary>
/// The fish dictionary.
/// </summary>
public class FishDictionaryDialog : DialogBase
{
	/// <summary>
	/// The display size of a fish's sprite, by the fish's item name.
	/// </summary>
	public static Vector3 GetFishSize(string fishName)
	{
		throw new System.NotImplementedException();
	}
}
