using UnityEngine;

/// <summary>
/// A character shown at a processing facility; a tap on it is a tap on the facility.
/// </summary>
public class FacilityCharaManager : MonoBehaviour
{
	/// <summary>
	/// The facility this character belongs to (the nearest above it); null when none.
	/// </summary>
	public ProcessingFacilityManager GetParentFacility()
	{
		return transform.parent != null ? transform.parent.GetComponentInParent<ProcessingFacilityManager>() : null;
	}
}
