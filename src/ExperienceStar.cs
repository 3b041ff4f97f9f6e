using UnityEngine;

/// <summary>
/// An experience star that flies from a harvested object to the HUD.
/// </summary>
public class ExperienceStar : MonoBehaviour
{
	public ItemListProperty m_GrowItem;
	/// <summary>
	/// Set when the star removes itself once it has arrived.
	/// </summary>
	public bool m_DestroySelfFlag = false;

	public void SetUIStar()
	{
		throw new System.NotImplementedException();
	}
}
