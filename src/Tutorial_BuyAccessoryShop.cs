using UnityEngine;

/// <summary>
/// On the first visit to the accessory shop (a tap on the amusement building): the tailor shows
/// the ribbon's mannequin (the shop scrolls to it) and waits for the tap on it.
/// </summary>
public class Tutorial_BuyAccessoryShop : TutorialSteps<Tutorial_BuyAccessoryShop>
{
	/// <summary>
	/// Set when the player opens the accessory shop from the amusement building.
	/// </summary>
	public static bool HasTappedAmuse;
	/// <summary>
	/// True while the shop is to scroll to TARGET_ITEM when it opens.
	/// </summary>
	public static bool m_IsAutoScrollRequest;
	/// <summary>
	/// The accessory the tutorial shows (1480: the ribbon).
	/// </summary>
	public static ItemList TARGET_ITEM = (ItemList)1480;

	public enum StateList
	{
		Speech1,
		TapMannequin,
		Speech2,
	}

	public static bool IsTrigger()
	{
		return HasTappedAmuse;
	}

	/// <summary>
	/// The player tapped a mannequin of the shop; the tutorial goes on when it is TARGET_ITEM's.
	/// </summary>
	public static void OnTapAccessoryMannequin(WearAccessoryInfo wearInfo)
	{
		if (wearInfo != null && wearInfo.ToItemList() == TARGET_ITEM && Fire("TapMannequin"))
		{
			m_IsAutoScrollRequest = false;
		}
	}

	public void Speech1()
	{
		HasTappedAmuse = false;
		Speech(Tutorial.SpeechCatType.TAILOR, "_ACCESSORY1", 0f, false);
	}

	public void TapMannequin()
	{
		m_IsAutoScrollRequest = true;
		AccessoryShopDialog shop = FindObjectOfType<AccessoryShopDialog>();
		GameObject mannequin = shop != null ? shop.GetMannequinForTutorial(TARGET_ITEM) : null;
		if (mannequin != null)
		{
			ActiveUIArrow(shop.GetTutorialArrowOffset(TARGET_ITEM), mannequin.transform);
		}
		WaitEvent("TapMannequin");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.TAILOR, "_ACCESSORY2", 0f, false);
	}

	public override void OnTutorialQuit()
	{
		base.OnTutorialQuit();
		m_IsAutoScrollRequest = false;
	}
}
