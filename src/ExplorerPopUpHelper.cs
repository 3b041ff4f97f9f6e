using UnityEngine;

/// <summary>
/// Fills the explorer popup (UIController.m_ExplorerPopUp).
/// </summary>
public class ExplorerPopUpHelper : MonoBehaviour
{
	public void SetUI()
	{
		throw new System.NotImplementedException();
	}
}
