using UnityEngine;

/// <summary>
/// A fish that flies to the HUD and adds fishing experience.
/// </summary>
public class UIExpFishingAnimation : MonoBehaviour
{
	public void SetFish(FishListParam.InnerClass fish)
	{
		throw new System.NotImplementedException();
	}

	public void SetAddExp(int exp)
	{
		throw new System.NotImplementedException();
	}
}
