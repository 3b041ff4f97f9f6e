using UnityEngine;

/// <summary>
/// Animation of a flower seed picked up on the field.
/// </summary>
public class FlowerSeedAnimationManager : MonoBehaviour
{
	/// <summary>
	/// Shows the seed item flying to the UI.
	/// </summary>
	public void SetUICrops(ItemList item)
	{
		throw new System.NotImplementedException();
	}
}
