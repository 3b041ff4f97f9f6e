using UnityEngine;

/// <summary>
/// Tells the player that a fishing achievement was accepted ("DialogFishingAchieveAccept").
/// </summary>
public class FishingAchieveAcceptDialog : DialogBase
{
	/// <summary>
	/// What was accepted. No caller names a constant yet.
	/// </summary>
	public enum AcceptType
	{
	}

	public void SetUp(AcceptType type, System.Action afterFunc)
	{
		throw new System.NotImplementedException();
	}
}
