using UnityEngine;

/// <summary>
/// A menu button of the processing facility UI.
/// </summary>
public class FacilityButton : MonoBehaviour
{
	public void ButtonSelect()
	{
		throw new System.NotImplementedException();
	}

	public void ButtonUnSelect()
	{
		throw new System.NotImplementedException();
	}

	public void SetDefaultPos()
	{
		throw new System.NotImplementedException();
	}
}
