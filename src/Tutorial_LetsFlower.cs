using UnityEngine;

/// <summary>
/// From the flower bed's unlock level on, with a flower bed on the island: the cat shows the bed
/// and waits for the player to open it.
/// </summary>
public class Tutorial_LetsFlower : TutorialSteps<Tutorial_LetsFlower>
{
	/// <summary>
	/// Set when the player opens a flower bed while this tutorial is not done.
	/// </summary>
	public static bool HasTappedFlowerBed;

	public enum StateList
	{
		Speech1,
		TapFlowerBed,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return GameController.sInstance != null
			&& GameController.sInstance.m_ItemList.Param[(int)ItemList.FLOWERBED].UnLockLevel <= PlayerController.GetLevel()
			&& FindObjectOfType<FlowerBedManager>() != null;
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSFLOWER1");
	}

	public void TapFlowerBed()
	{
		HasTappedFlowerBed = false;
		ArrowOn<FlowerBedManager>();
		WaitEvent("TapFlowerBed");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_LETSFLOWER2");
	}

	protected override void Update()
	{
		base.Update();
		if (HasTappedFlowerBed && Fire("TapFlowerBed"))
		{
			HasTappedFlowerBed = false;
		}
	}
}
