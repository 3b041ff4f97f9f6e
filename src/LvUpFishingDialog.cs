using UnityEngine;

/// <summary>
/// The fishing level up dialog ("DialogFishingLevelUp").
/// </summary>
public class LvUpFishingDialog : DialogBase
{
	public void SetUp(System.Action callback)
	{
		throw new System.NotImplementedException();
	}
}
