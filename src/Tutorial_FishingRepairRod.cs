using UnityEngine;

/// <summary>
/// After the player's rod first broke (the caution closed): the cat sends the player to the shop's
/// rods.
/// </summary>
public class Tutorial_FishingRepairRod : TutorialSteps<Tutorial_FishingRepairRod>
{
	static bool sCautionClosed;

	public enum StateList
	{
		Speech1,
		OpenShop,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return sCautionClosed;
	}

	/// <summary>
	/// The "broken rod" caution closed.
	/// </summary>
	public static void OnCloseCaution()
	{
		sCautionClosed = true;
	}

	public void Speech1()
	{
		sCautionClosed = false;
		Speech(Tutorial.SpeechCatType.CAT, "_REPAIRROD1");
	}

	public void OpenShop()
	{
		SaveProgress();
		SetArrowOnShopButtonAndWait(ShopType.FISHINGROD);
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.AKINDO, "_REPAIRROD2");
	}
}
