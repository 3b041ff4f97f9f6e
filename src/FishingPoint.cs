using UnityEngine;

/// <summary>
/// The fishing point by the sea. IsActive is true while a fishing is under way there (the taps of
/// the field then go to the fishing, TouchController.CheckMoveGameObjInFishing).
/// </summary>
public class FishingPoint : MonoBehaviour
{
	public static bool IsActive;

	/// <summary>
	/// At the start of the island: no fishing under way; once the point is repaired it shows (and
	/// the broken one no longer does).
	/// </summary>
	public void Initialize()
	{
		IsActive = false;
		FishingController fishing = FishingController.sInstance;
		bool open = fishing.HasExtended();
		if (fishing.m_BrokenFishingPoint != null) fishing.m_BrokenFishingPoint.SetActive(!open);
		if (fishing.m_FishingLocater != null) fishing.m_FishingLocater.SetActive(open);
		gameObject.SetActive(open);
	}

	void OnDestroy()
	{
		IsActive = false;
	}
}
