using UnityEngine;

/// <summary>
/// After a fishery boat broke (its dialog closed): the captain shows the fishery and waits for the
/// tap on the repair button.
/// </summary>
public class Tutorial_RepairFishery : TutorialSteps<Tutorial_RepairFishery>
{
	static bool sBroken;
	static bool sDialogClosed;

	public enum StateList
	{
		Speech1,
		TapRepair,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return sDialogClosed;
	}

	public static void OnBrokenBoat()
	{
		sBroken = true;
	}

	/// <summary>
	/// The dialog of the broken boat closed: the tutorial starts.
	/// </summary>
	public static void OnCloseDialog()
	{
		if (sBroken)
		{
			sDialogClosed = true;
		}
	}

	public static void OnTapRepairButton()
	{
		Fire("TapRepairButton");
	}

	public void Speech1()
	{
		sBroken = false;
		sDialogClosed = false;
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_REPAIRFISHERY1");
	}

	public void TapRepair()
	{
		ArrowOn<FisheryManager>();
		WaitEvent("TapRepairButton");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_REPAIRFISHERY2");
	}
}
