using UnityEngine;

/// <summary>
/// Shows a fishing rod's status in the shop.
/// </summary>
public class RodStatus : MonoBehaviour
{
	public void Init(FishingRodParam.Param rodParam)
	{
		throw new System.NotImplementedException();
	}
}
