using UnityEngine;

/// <summary>
/// Tells the player that the fishery boat has broken ("DialogFisheryBoatBroken").
/// </summary>
public class DialogFisheryBoatBroken : DialogBase
{
	public void SetUp()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSE()
	{
		throw new System.NotImplementedException();
	}
}
