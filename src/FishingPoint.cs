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

	/// <summary>
	/// A tap on the point (its ButtonOnGame): the bait popup at the tap; while a fish is on the line, the catch.
	/// </summary>
	void OnTap(Vector3 position)
	{
		if (IsActive) FishingController.sInstance.Catch();
		else UIController.FishingBaitPopUpOpen(position);
	}

	/// <summary>
	/// A tap on the pole box beside the point (its ButtonOnGame): the rod box.
	/// </summary>
	void OnTapPoleBox(Vector3 position)
	{
		UIController.OpenFishingRodDialog();
	}

	/// <summary>
	/// A tap on the book (its ButtonOnGame): the fish dictionary.
	/// </summary>
	void OnTapBook(Vector3 position)
	{
		UIController.OpenFishDictionaryDialog();
	}

	void OnDestroy()
	{
		IsActive = false;
	}
}
