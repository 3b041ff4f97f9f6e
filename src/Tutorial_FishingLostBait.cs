using UnityEngine;
using System.Linq;

/// <summary>
/// After the player first ran out of bait (the caution closed): the cat sends the player to the
/// bait factory.
/// </summary>
public class Tutorial_FishingLostBait : TutorialSteps<Tutorial_FishingLostBait>
{
	static bool sCautionClosed;

	public enum StateList
	{
		Speech1,
		TapBaitFactory,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return sCautionClosed;
	}

	/// <summary>
	/// The "no bait" caution closed.
	/// </summary>
	public static void OnCloseCaution()
	{
		sCautionClosed = true;
	}

	public static void OnTapBaitFactory()
	{
		Fire("TapBaitFactory");
	}

	public void Speech1()
	{
		sCautionClosed = false;
		Speech(Tutorial.SpeechCatType.CAT, "_LOSTBAIT1");
	}

	public void TapBaitFactory()
	{
		ProcessingFacilityManager factory = FindObjectsOfType<ProcessingFacilityManager>().FirstOrDefault(f => f.IsBaitFactory());
		if (factory != null)
		{
			ActiveArrowOnField(factory.transform);
		}
		WaitEvent("TapBaitFactory");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LOSTBAIT2");
	}
}
