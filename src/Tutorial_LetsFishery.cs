using UnityEngine;

/// <summary>
/// When the fishery opens: the captain shows the fishery; the first trip brings the richest catch;
/// the player collects it (the sandbag) to finish.
/// </summary>
public class Tutorial_LetsFishery : TutorialSteps<Tutorial_LetsFishery>
{
	static bool sTapSandbag;

	public enum StateList
	{
		Speech1,
		FinishFishing,
		TapSandbag,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return FisheryController.sInstance != null && FisheryController.sInstance.m_FisheryManager != null
			&& FisheryController.sInstance.m_HasExtended
			&& FunctionController.I.IsFunctionUnlocked(FunctionType.FISHERY);
	}

	/// <summary>
	/// The player collected a catch.
	/// </summary>
	public static void OnTapSandbag()
	{
		sTapSandbag = true;
		Fire("TapSandbag");
	}

	/// <summary>
	/// True when the player has collected a catch before (the tutorial is then skipped).
	/// </summary>
	public static bool IsTapSandbag()
	{
		return sTapSandbag;
	}

	public static void OnFinishFishing()
	{
		Fire("FinishFishing");
	}

	/// <summary>
	/// True once the tutorial's first trip has come back (until then trips bring the richest catch).
	/// </summary>
	public static bool IsFinishFishing()
	{
		return IsPassed((int)StateList.FinishFishing);
	}

	/// <summary>
	/// The rest of the tutorial is skipped: it counts as done.
	/// </summary>
	public static void OnTutorialSkip()
	{
		Finish();
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_LETSFISHERY1");
	}

	public void FinishFishing()
	{
		ArrowOn<FisheryManager>();
		WaitEvent("FinishFishing");
	}

	public void TapSandbag()
	{
		ArrowOn<FisheryManager>();
		WaitEvent("TapSandbag");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_LETSFISHERY2");
	}
}
