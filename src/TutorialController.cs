using UnityEngine;

/// <summary>
/// Runs the tutorial lines: passes the game's events to the running tutorials, tells whether a
/// tutorial is done, and owns the tutorial's UI (speeches, dialog, ghost hand, camera moves, shop
/// and order line buttons).
/// </summary>
public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// Called when a speech closes, with the speech object.
	/// </summary>
	public delegate void SpeechCallBack(GameObject obj);

	public static TutorialController sInstance;

	/// <summary>
	/// True while the tutorial keeps the shop button hidden (ButtonFlag1) or the order line button
	/// hidden (ButtonFlag2) when the HUD is shown again.
	/// </summary>
	public static bool ButtonFlag1;
	public static bool ButtonFlag2;

	#region Inspector

	public GameObject m_SpeechCat;
	public GameObject m_SpeechNoBgCat;
	public GameObject m_SpeechAkindoCat;
	public GameObject m_SpeechVisitorCat;
	public GameObject m_SpeechSailorCat;
	public GameObject m_SpeechSailorCatNoImg;
	public GameObject m_SpeechFunassyi;
	public GameObject m_SpeechTailor;
	public GameObject m_SpeechGachapin;
	public GameObject m_SpeechMukku;
	/// <summary>
	/// Black background behind speeches.
	/// </summary>
	public TutorialAnimeBase m_BgBlack;
	/// <summary>
	/// Paper background of the tutorial dialog.
	/// </summary>
	public GameObject m_BgPaper;
	public GameObject m_CatHouse;
	/// <summary>
	/// From this player level on, targets get an arrow but do not pulse.
	/// </summary>
	public int m_AdvertiseLimitLevel;
	/// <summary>
	/// Pixels a pulsing target grows by.
	/// </summary>
	public float m_AdvertiseZoomPixel;
	/// <summary>
	/// Seconds between two pulses.
	/// </summary>
	public float m_AdvertiseZoomInterval;
	/// <summary>
	/// Seconds of one pulse.
	/// </summary>
	public float m_AdvertiseZoomTime;
	/// <summary>
	/// Up to this player level the shop scrolls to the item a tutorial points at.
	/// </summary>
	public int m_ShopScrollLvMax;

	#endregion

	/// <summary>
	/// True when the tutorial name is done (or skipped).
	/// </summary>
	public static bool IsTutorialEnd(string name)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True while an order tutorial runs.
	/// </summary>
	public static bool PlayingOrderTutorial()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the close button of the tutorial dialog.
	/// </summary>
	public static void ActiveCloseButton()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The order cat leaves the shop.
	/// </summary>
	public static void CatByebye()
	{
		throw new System.NotImplementedException();
	}

	#region Events passed to the running tutorials

	public static void OnOpenShopDialog()
	{
		throw new System.NotImplementedException();
	}

	public static void OnCloseShopDialog()
	{
		throw new System.NotImplementedException();
	}

	public static void OnShopButtonReleased(string buttonName, string name, bool purchase)
	{
		throw new System.NotImplementedException();
	}

	public static void OnAssistButtonDecide(ObjectManager target)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPurchaseObject(ObjectManager obj)
	{
		throw new System.NotImplementedException();
	}

	public static void OnOpenObjectMoveAssist(GameObject target)
	{
		throw new System.NotImplementedException();
	}

	public static void OnGoCat(string type)
	{
		throw new System.NotImplementedException();
	}

	public static void OnFinishOpenDialog(string name)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPopUpOpen(Tutorial.PopupType type)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPopUpOpen(Tutorial.PopupType type, string name)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPopUpClose(Tutorial.PopupType type)
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapPopupItem(string itemName)
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapButton(Tutorial.ButtonType type)
	{
		throw new System.NotImplementedException();
	}

	public static void OnBuildCompletion(Tutorial.BuildingType type)
	{
		throw new System.NotImplementedException();
	}

	public static void OnFruitCut(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPreOpenPlayerShop()
	{
		throw new System.NotImplementedException();
	}

	public static void OnOpenPlayerShop()
	{
		throw new System.NotImplementedException();
	}

	public static void OnClearOrder(OrderShopCharaManager cat)
	{
		throw new System.NotImplementedException();
	}

	public static void OnCancelOrder(OrderShopCharaManager cat)
	{
		throw new System.NotImplementedException();
	}

	public static void OnPushOkRubyDialog()
	{
		throw new System.NotImplementedException();
	}

	public static void OnStartEffect()
	{
		throw new System.NotImplementedException();
	}

	public static void OnStopEffect()
	{
		throw new System.NotImplementedException();
	}

	#endregion

	/// <summary>
	/// Shows a speech of prefab with the text key after delay seconds; the texts in args fill the
	/// places of the text. onCompleted is called when the speech closes.
	/// </summary>
	public void SetSpeech(GameObject prefab, SpeechCallBack onCompleted, string key, float delay, params string[] args)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Opens the tutorial dialog.
	/// </summary>
	public void SetDialog(string title, string text)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Moves the camera to position (cameraSize below 0 keeps the size).
	/// </summary>
	public void SetMoveCamera(Vector3 position, float cameraSize)
	{
		throw new System.NotImplementedException();
	}

	public void ActiveGhostHand(Vector3 position, string animationName)
	{
		throw new System.NotImplementedException();
	}

	public void DeactiveGhostHand()
	{
		throw new System.NotImplementedException();
	}

	public void ActiveShopButton()
	{
		throw new System.NotImplementedException();
	}

	public void ActiveOrderLineButton()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Loads the resources of the tutorial name.
	/// </summary>
	public void UpdateResource(string name)
	{
		throw new System.NotImplementedException();
	}
}
