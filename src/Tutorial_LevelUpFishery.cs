using UnityEngine;

/// <summary>
/// When the next boat unlocks (after the fishery tutorial): the captain sends the player to the
/// shop's boats and waits for the tap on the new boat.
/// </summary>
public class Tutorial_LevelUpFishery : TutorialSteps<Tutorial_LevelUpFishery>
{
	public enum StateList
	{
		Speech1,
		OpenShop,
		TapNewBoat,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return FisheryController.sInstance != null
			&& TutorialController.IsTutorialEnd("LetsFishery")
			&& FisheryController.sInstance.IsUnlockBoat(ItemList.FISHERYBOAT2)
			&& !FisheryController.GetBoatBuyStatus(ItemList.FISHERYBOAT2.ToString());
	}

	/// <summary>
	/// The player tapped a new boat in the shop.
	/// </summary>
	public static void OnTapNewBoat()
	{
		Fire("TapNewBoat");
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_LEVELUPFISHERY1");
	}

	public void OpenShop()
	{
		SaveProgress();
		SetArrowOnShopButtonAndWait(ShopType.FISHERYBOAT);
	}

	public void TapNewBoat()
	{
		WaitEvent("TapNewBoat");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.SAILOR_CAT, "_LEVELUPFISHERY2");
	}
}
