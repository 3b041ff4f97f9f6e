using UnityEngine;

/// <summary>
/// Fills the harvest popup (UIController.m_HarvestPopUp).
/// </summary>
public class HarvestPopUpHelper : MonoBehaviour
{
	public void SetUI()
	{
		throw new System.NotImplementedException();
	}
}
