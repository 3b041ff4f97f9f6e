using UnityEngine;

/// <summary>
/// From the fishing unlock level on: the cat shows the broken fishing point and waits for the tap
/// on it.
/// </summary>
public class Tutorial_LetsFishing : TutorialSteps<Tutorial_LetsFishing>
{
	public enum StateList
	{
		Speech1,
		TapFishPoint,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return FishingController.sInstance != null
			&& FishingController.sInstance.m_TutorialParam.UnlockLevel <= PlayerController.GetLevel()
			&& FindObjectOfType<BrokenFishingObject>() != null;
	}

	/// <summary>
	/// The player tapped the broken fishing point.
	/// </summary>
	public static void OnTapBrokenFishPoint()
	{
		Fire("TapBrokenFishPoint");
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSFISHING1");
	}

	public void TapFishPoint()
	{
		ArrowOn<BrokenFishingObject>();
		WaitEvent("TapBrokenFishPoint");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSFISHING2");
	}
}
