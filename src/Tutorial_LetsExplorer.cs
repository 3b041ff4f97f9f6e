using UnityEngine;

/// <summary>
/// From the explorer cave's unlock level on: the cat shows the broken cave, has the player make a
/// scoop at the workshop, send a cat exploring with it and look at the jewels found (the first
/// exploring always finds 4 silver and 2 gold), then close the jewelry studio.
/// </summary>
public class Tutorial_LetsExplorer : TutorialSteps<Tutorial_LetsExplorer>
{
	/// <summary>
	/// Item row of the explorer cave (its unlock level gates the cave).
	/// </summary>
	const int EXPLORER_CAVE_ITEM = 1243;

	public enum StateList
	{
		Speech1,
		TapCave,
		Speech2,
		CreateScoop,
		UseScoop,
		FinishExploring,
		Speech3,
		CloseJewelryStudio,
		Speech4,
	}

	public static bool IsTrigger()
	{
		return GameController.sInstance != null
			&& GameController.sInstance.m_ItemList.Param[EXPLORER_CAVE_ITEM].UnLockLevel <= PlayerController.GetLevel()
			&& FindObjectOfType<BrokenExplorerCave>() != null;
	}

	public static void OnTapBrokenExplorerCave()
	{
		Fire("TapBrokenExplorerCave");
	}

	public static void OnTapCreateScoop()
	{
		Fire("TapCreateScoop");
	}

	public static void OnTapUseScoop()
	{
		Fire("TapUseScoop");
	}

	public static void OnFinishExploring()
	{
		Fire("FinishExploring");
	}

	/// <summary>
	/// True once the tutorial's exploring has finished (until then it finds the fixed jewels).
	/// </summary>
	public static bool IsFinishExploring()
	{
		return IsPassed((int)StateList.FinishExploring);
	}

	/// <summary>
	/// True while the tutorial waits for the scoop to be made at the workshop.
	/// </summary>
	public static bool IsOnCloseJewelryStudioUI()
	{
		return IsWaiting("TapCreateScoop");
	}

	public static void OnColseJewelryStudio()
	{
		Fire("CloseJewelryStudio");
	}

	/// <summary>
	/// True when the player holds the jewels a ring takes (silver and gold).
	/// </summary>
	public static bool IsExistJewelryItem()
	{
		return PlayerController.GetItemCount(ItemList.EXPLORERSILVER) > 0 && PlayerController.GetItemCount(ItemList.EXPLORERGOLD) > 0;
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
		Speech(Tutorial.SpeechCatType.CAT, "_LETSEXPLORER1");
	}

	public void TapCave()
	{
		ArrowOn<BrokenExplorerCave>();
		WaitEvent("TapBrokenExplorerCave");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSEXPLORER2");
	}

	public void CreateScoop()
	{
		WaitEvent("TapCreateScoop");
	}

	public void UseScoop()
	{
		ArrowOn<ExplorerManager>();
		WaitEvent("TapUseScoop");
	}

	public void FinishExploring()
	{
		WaitEvent("FinishExploring");
	}

	public void Speech3()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSEXPLORER3");
	}

	public void CloseJewelryStudio()
	{
		WaitEvent("CloseJewelryStudio");
	}

	public void Speech4()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSEXPLORER4");
	}
}
