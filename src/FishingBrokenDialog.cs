using UnityEngine;

/// <summary>
/// Tells the player that a fishing rod has broken ("DialogFishingBroken").
/// </summary>
public class FishingBrokenDialog : DialogBase
{
	public void SetUp(ItemList rodItem, System.Action callback)
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSE()
	{
		throw new System.NotImplementedException();
	}
}
