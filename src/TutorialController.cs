using UnityEngine;
using System.Linq;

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
	/// <summary>
	/// Close button of the tutorial dialog (under m_BgPaper).
	/// </summary>
	public GameObject m_CloseButton;
	public GameObject m_GhostHand;

	#endregion

	const string SPEECH_VIEW = "Tutorial/Speech";
	const string SPEECH_NOBG_VIEW = "Tutorial/SpeechNoBg";

	/// <summary>
	/// The tutorials of the game, in the order their triggers are checked; each starts when its
	/// trigger fires (or at once when it was left half done), unless it is done or skipped.
	/// </summary>
	static readonly System.Type[] sTutorials =
	{
		typeof(Tutorial_LetsFlower),
		typeof(Tutorial_Florist),
		typeof(Tutorial_LetsExplorer),
		typeof(Tutorial_LetsFishing),
		typeof(Tutorial_FishingCreateBait),
		typeof(Tutorial_FishingLostBait),
		typeof(Tutorial_FishingRepairRod),
		typeof(Tutorial_FishingOrderComplete),
		typeof(Tutorial_LetsFishery),
		typeof(Tutorial_LevelUpFishery),
		typeof(Tutorial_RepairFishery),
		typeof(Tutorial_BuyAccessoryShop),
	};
	static readonly System.Collections.Generic.List<string> sNames = sTutorials.Select(t => t.Name.Substring("Tutorial_".Length)).ToList();

	GameObject m_Speech;
	SpeechCallBack m_SpeechCallBack;
	int m_SpeechFrame;
	int m_CheckFrame;

	void Awake()
	{
		sInstance = this;
		sRunning.Clear();
		// The tutorials of the last scene are gone with it, and so are their arrows on the shop button
		// and the effects that hid the arrows.
		TutorialBase.arrowCountOnShopButton = 0;
		TutorialBase.activeArrowOnCatShop = false;
		TutorialArrowObject.Show = true;
		// Taps of the last scene (a friend's island, a boot before) start nothing in this one.
		Tutorial_LetsFlower.HasTappedFlowerBed = false;
		Tutorial_Florist.HasOpenFloristMenu = false;
		Tutorial_BuyAccessoryShop.HasTappedAmuse = false;
		Tutorial_BuyAccessoryShop.m_IsAutoScrollRequest = false;
		UpdateResource(string.Empty);
	}

	void Start()
	{
		// The forced placements belong to the first-run tutorials, which the game's code does
		// not have: they end at once.
		ForceDispositionManager.Init(true);
	}

	void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}

	void Update()
	{
		if (m_CatHouse == null && ShopOrderManager.sInstance != null)
		{
			m_CatHouse = ShopOrderManager.sInstance.gameObject;
		}
		if (m_Speech != null && Time.frameCount > m_SpeechFrame && Input.GetMouseButtonUp(0))
		{
			_CloseSpeech();
		}
		else if (m_BgPaper != null && m_BgPaper.activeSelf && m_CloseButton != null && m_CloseButton.activeSelf && Input.GetMouseButtonUp(0))
		{
			m_BgPaper.SetActive(false);
			Each(t => t.OnCloseButtonOnPanel());
		}
		if (++m_CheckFrame >= 15)
		{
			m_CheckFrame = 0;
			CheckStart();
		}
	}

	/// <summary>
	/// Starts each tutorial whose trigger has fired (or that was left half done). Not on a
	/// friend's island, before the own island has loaded, before the skip list has come, or while
	/// the opening (the title, whose tap would close a speech) is over the island.
	/// </summary>
	public void CheckStart()
	{
		if (TutorialLine.StopTutorial || !SaveDataManager.LoadFinishFlag || FriendIslandController.In()
			|| !TutorialSkipController.I.m_HasServerParamLoaded || PlayerController.sInstance == null
			|| (BootController.sInstance != null && BootController.sInstance.m_opening != null))
		{
			return;
		}
		for (int i = 0; i < sTutorials.Length; i++)
		{
			string name = sNames[i];
			if (sRunning.Any(t => t != null && t.Name == name) || IsTutorialEnd(name))
			{
				continue;
			}
			int progress = TutorialSaveManager.GetCurrentTutorialSubState(name);
			if (progress > 0 || _IsTrigger(sTutorials[i]))
			{
				StartTutorial(sTutorials[i], progress);
			}
		}
	}

	static bool _IsTrigger(System.Type type)
	{
		System.Reflection.MethodInfo trigger = type.GetMethod("IsTrigger", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
		return (bool)trigger.Invoke(null, null);
	}

	/// <summary>
	/// Starts the tutorial on its own line at the saved progress.
	/// </summary>
	TutorialBase StartTutorial(System.Type type, int progress)
	{
		string name = type.Name.Substring("Tutorial_".Length);
		GameObject obj = new GameObject(name);
		obj.transform.parent = transform;
		TutorialLine line = obj.AddComponent<TutorialLine>();
		line.Controller = this;
		line.m_LineName = name;
		TutorialBase tutorial = (TutorialBase)obj.AddComponent(type);
		tutorial.Name = name;
		tutorial.line = line;
		sRunning.Add(tutorial);
		tutorial.Setup(progress);
		return tutorial;
	}

	/// <summary>
	/// The active object named name under root (depth first), or null.
	/// </summary>
	public static Transform FindActive(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			if (!child.gameObject.activeSelf) continue;
			if (child.name == name) return child;
			Transform found = FindActive(child, name);
			if (found != null) return found;
		}
		return null;
	}

	System.Collections.IEnumerator _Speech(GameObject prefab, SpeechCallBack onCompleted, string key, float delay, string[] args)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = prefab.name;
		obj.transform.parent = transform;
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		string text = GameString.GetString(key);
		if (args != null && args.Length > 0)
		{
			text = string.Format(text, args);
		}
		_SetText(obj.transform, "Text", text);
		m_Speech = obj;
		m_SpeechCallBack = onCompleted;
		// The speech takes the taps until it closes.
		TouchController.m_TouchableFlag = false;
		m_SpeechFrame = Time.frameCount;
	}

	/// <summary>
	/// The speech shown now (null: none); a tap closes it.
	/// </summary>
	public GameObject GetSpeech()
	{
		return m_Speech;
	}

	void _CloseSpeech()
	{
		GameObject obj = m_Speech;
		SpeechCallBack callBack = m_SpeechCallBack;
		m_Speech = null;
		m_SpeechCallBack = null;
		StartCoroutine(_RestoreTouch());
		if (callBack != null)
		{
			callBack(obj);
		}
		else
		{
			Destroy(obj);
		}
	}

	System.Collections.IEnumerator _RestoreTouch()
	{
		// After the frame of the tap that closed the speech, so that the tap stays the speech's.
		yield return null;
		if (m_Speech == null && !PanelManager.IsVisible())
		{
			TouchController.m_TouchableFlag = true;
		}
	}

	static void _SetText(Transform root, string path, string text)
	{
		Transform t = root.Find(path);
		TextMesh mesh = t != null ? t.GetComponent<TextMesh>() : null;
		if (mesh != null)
		{
			mesh.text = text;
		}
	}

	System.Collections.IEnumerator _FinishBGOpen()
	{
		// The tutorial sets what to play once the paper is open, after SetDialog returns.
		yield return null;
		Each(t => t.OnFinishBGOpen());
	}

	/// <summary>
	/// True when the tutorial name is done (or skipped).
	/// </summary>
	public static bool IsTutorialEnd(string name)
	{
		if (!sNames.Contains(name))
		{
			// The first-run tutorials (Ax, FallOfMeteorite, ...) have no steps in the game's code:
			// they count as done.
			return true;
		}
		return TutorialSaveManager.IsTutorialEnd(name)
			|| (PlayerController.sInstance != null && TutorialSkipController.I.IsTutorialSkip(name, PlayerController.GetUserId()));
	}

	/// <summary>
	/// True while an order tutorial runs.
	/// </summary>
	public static bool PlayingOrderTutorial()
	{
		foreach (TutorialBase t in sRunning)
		{
			if (t != null && t.Name == "FishingOrderComplete") return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the close button of the tutorial dialog.
	/// </summary>
	public static void ActiveCloseButton()
	{
		if (sInstance != null && sInstance.m_CloseButton != null)
		{
			sInstance.m_CloseButton.SetActive(true);
		}
	}

	/// <summary>
	/// The order cat leaves the shop.
	/// </summary>
	public static void CatByebye()
	{
		// The order cat is gone: a tutorial waiting for its order goes back.
		Each(t => t.OnCloseShopOrderDialog());
	}

	#region Events passed to the running tutorials

	/// <summary>
	/// Tutorials running now (started by their lines); the events go to each of them.
	/// </summary>
	public static readonly System.Collections.Generic.List<TutorialBase> sRunning = new System.Collections.Generic.List<TutorialBase>();

	static void Each(System.Action<TutorialBase> action)
	{
		foreach (TutorialBase t in sRunning.ToArray())
		{
			if (t != null && t.CurrentState == TutorialBase.State.RUNNING) action(t);
		}
	}

	public static void OnOpenShopDialog()
	{
		Each(t => t.OnOpenShopDialog());
	}

	public static void OnCloseShopDialog()
	{
		Each(t => t.OnCloseShopDialog());
	}

	public static void OnShopButtonReleased(string buttonName, string name, bool purchase)
	{
		Each(t => t.OnShopButtonReleased(buttonName, name, purchase));
	}

	public static void OnAssistButtonDecide(ObjectManager target)
	{
		Each(t => t.OnAssistButtonDecide(target));
	}

	public static void OnPurchaseObject(ObjectManager obj)
	{
		Each(t => t.OnPurchaseObject(obj));
	}

	public static void OnOpenObjectMoveAssist(GameObject target)
	{
		ObjectManager obj = target != null ? target.GetComponent<ObjectManager>() : null;
		if (obj != null) Each(t => t.OnMoveTargetObject(obj));
	}

	public static void OnGoCat(string type)
	{
		// No tutorial of the game waits for a cat sent to work; the cat's work ends in OnGetItem.
	}

	public static void OnFinishOpenDialog(string name)
	{
		Each(t => t.OnFinishOpenDialog(name));
	}

	public static void OnPopUpOpen(Tutorial.PopupType type)
	{
		OnPopUpOpen(type, string.Empty);
	}

	public static void OnPopUpOpen(Tutorial.PopupType type, string name)
	{
		Each(t => t.OnPopUpOpen(type, name));
	}

	public static void OnPopUpClose(Tutorial.PopupType type)
	{
		Each(t => t.OnPopUpClose(type));
	}

	public static void OnTapPopupItem(string itemName)
	{
		Each(t => t.OnTapPopupItem(itemName));
	}

	public static void OnTapButton(Tutorial.ButtonType type)
	{
		Each(t => t.OnTapButton(type));
	}

	public static void OnBuildCompletion(Tutorial.BuildingType type)
	{
		Each(t => t.OnBuildCompletion(type));
	}

	public static void OnFruitCut(ItemList item)
	{
		Each(t => t.OnGetItem(item, 1));
	}

	public static void OnPreOpenPlayerShop()
	{
		// The arrows of the running tutorials hide while the shop opens.
		Each(t => { t.line.DeactiveUIArrow(); t.line.DeactiveGameArrow(); });
	}

	public static void OnOpenPlayerShop()
	{
		Each(t => t.OnOrderShopFinishOpen(null));
	}

	public static void OnClearOrder(OrderShopCharaManager cat)
	{
		Each(t => t.OnClearOrder(cat));
	}

	public static void OnCancelOrder(OrderShopCharaManager cat)
	{
		Each(t => t.OnCancelOrder(cat));
	}

	public static void OnPushOkRubyDialog()
	{
		Each(t => t.OnCloseButtonOnPanel());
	}

	public static void OnStartEffect()
	{
		TutorialArrowObject.Show = false;
		Each(t => t.OnStartEffect());
	}

	public static void OnStopEffect()
	{
		TutorialArrowObject.Show = true;
		Each(t => t.OnStopEffect());
	}

	#endregion

	/// <summary>
	/// Shows a speech of prefab with the text key after delay seconds; the texts in args fill the
	/// places of the text. onCompleted is called when the speech closes.
	/// </summary>
	public void SetSpeech(GameObject prefab, SpeechCallBack onCompleted, string key, float delay, params string[] args)
	{
		StartCoroutine(_Speech(prefab, onCompleted, key, delay, args));
	}

	/// <summary>
	/// Opens the tutorial dialog.
	/// </summary>
	public void SetDialog(string title, string text)
	{
		if (m_BgPaper == null)
		{
			return;
		}
		m_BgPaper.SetActive(true);
		_SetText(m_BgPaper.transform, "Title", GameString.GetString(title));
		_SetText(m_BgPaper.transform, "Text", GameString.GetString(text));
		if (m_CloseButton != null)
		{
			m_CloseButton.SetActive(false);
		}
		StartCoroutine(_FinishBGOpen());
	}

	/// <summary>
	/// Moves the camera to position (cameraSize below 0 keeps the size).
	/// </summary>
	public void SetMoveCamera(Vector3 position, float cameraSize)
	{
		GameCamera.Move(new Vector2(position.x, position.y), cameraSize);
	}

	public void ActiveGhostHand(Vector3 position, string animationName)
	{
		if (m_GhostHand == null)
		{
			return;
		}
		m_GhostHand.SetActive(true);
		m_GhostHand.transform.position = position;
		Animation anime = m_GhostHand.GetComponent<Animation>();
		if (anime != null && anime[animationName] != null)
		{
			anime.Play(animationName);
		}
	}

	public void DeactiveGhostHand()
	{
		if (m_GhostHand != null)
		{
			m_GhostHand.SetActive(false);
		}
	}

	public void ActiveShopButton()
	{
		ButtonFlag1 = false;
		if (UIController.sInstance != null && UIController.sInstance.m_ShopIcon != null)
		{
			UIController.sInstance.m_ShopIcon.transform.parent.gameObject.SetActive(true);
		}
	}

	public void ActiveOrderLineButton()
	{
		ButtonFlag2 = false;
		if (UIController.sInstance != null && UIController.sInstance.m_OrderLineButton != null)
		{
			UIController.sInstance.m_OrderLineButton.SetActive(true);
		}
	}

	/// <summary>
	/// Loads the resources of the tutorial name.
	/// </summary>
	public void UpdateResource(string name)
	{
		// The speech views are loaded again if they were unloaded.
		if (m_SpeechCat == null) m_SpeechCat = Resources.Load<GameObject>(SPEECH_VIEW);
		if (m_SpeechNoBgCat == null) m_SpeechNoBgCat = Resources.Load<GameObject>(SPEECH_NOBG_VIEW);
	}
}
