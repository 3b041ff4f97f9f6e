using UnityEngine;

/// <summary>
/// A character shown at a processing facility; a tap on it is a tap on the facility.
/// </summary>
public class FacilityCharaManager : MonoBehaviour
{
	public ProcessingFacilityManager GetParentFacility()
	{
		throw new System.NotImplementedException();
	}
}
