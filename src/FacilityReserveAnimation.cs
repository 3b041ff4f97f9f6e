using UnityEngine;

/// <summary>
/// Opening and closing animation of the reservation slots in the facility menu.
/// </summary>
public class FacilityReserveAnimation : MonoBehaviour
{
	public void StartOpen()
	{
		throw new System.NotImplementedException();
	}

	public void Close()
	{
		throw new System.NotImplementedException();
	}
}
