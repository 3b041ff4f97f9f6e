using UnityEngine;

/// <summary>
/// Fills the explorer popup (UIController.m_ExplorerPopUp): of its scoop icons (children named
/// after the scoops) it shows those unlocked at the player's level, in a row.
/// </summary>
public class ExplorerPopUpHelper : MonoBehaviour
{
	public Vector3 m_FirstPosition = new Vector3(-110f, 110f, -1f);
	public Vector3 m_Step = new Vector3(110f, 0f, 0f);

	public void SetUI()
	{
		HarvestPopUpHelper.Arrange(transform, ShopType.EXPLORERTOOL, m_FirstPosition, m_Step);
	}
}
