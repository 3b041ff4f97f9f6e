using UnityEngine;
using System.Linq;

/// <summary>
/// When the island has a bait factory (after the fishing tutorial): the cat shows it and has the
/// player open it and make bait.
/// </summary>
public class Tutorial_FishingCreateBait : TutorialSteps<Tutorial_FishingCreateBait>
{
	public enum StateList
	{
		Speech1,
		TapBaitFactory,
		TapCook,
		Speech2,
	}

	static ProcessingFacilityManager _GetBaitFactory()
	{
		return FindObjectsOfType<ProcessingFacilityManager>().FirstOrDefault(f => f.IsBaitFactory());
	}

	public static bool IsTrigger()
	{
		return TutorialController.IsTutorialEnd("LetsFishing") && _GetBaitFactory() != null;
	}

	/// <summary>
	/// The player opened the bait factory.
	/// </summary>
	public static void OnTapBaitFactory()
	{
		Fire("TapBaitFactory");
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_CREATEBAIT1");
	}

	public void TapBaitFactory()
	{
		ProcessingFacilityManager factory = _GetBaitFactory();
		if (factory != null)
		{
			ActiveArrowOnField(factory.transform);
		}
		WaitEvent("TapBaitFactory");
	}

	public void TapCook()
	{
		ActiveArrowAndWaitTapButton(Tutorial.ButtonType.FACILITY_COOK);
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_CREATEBAIT2");
	}
}
