using UnityEngine;

/// <summary>
/// Shows a fishing rod the player got ("DialogGetFishingRod").
/// </summary>
public class GetFishingRodDialog : DialogBase
{
	public void SetUp(ItemList item)
	{
		throw new System.NotImplementedException();
	}
}
