/*
 * Drives the game's on-screen interface through one scene-wide instance: the status bar (level,
 * experience, cats, coins, rubies, event currency), the popups shown over tapped field objects,
 * the grow meter, the shop badges and the modal dialogs. Dialogs are found by object name through
 * _GetDialog, which searches a static registry, then the children of the "UI" object, then loads a
 * prefab from Resources and registers it. The Open* helpers then activate the dialog, play its
 * open animation and pass it its data, often only when DialogManager's ForefrontPanel is empty or
 * is one of a few allowed dialogs. Update runs a camera glide that ends by showing a popup, and
 * once a second drains the queued flower and point-event dialogs while no other dialog is showing.
 * Most helpers are static and go through sInstance, which Awake sets, so they need this component
 * to have awoken first; a few boot-time paths check sInstance for null instead.
 */
#region --- Import directives
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#endregion

public partial class UIController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; static helpers dereference it directly, so calls made before Awake or after
	/// the scene is torn down fail unless the helper checks for null itself.
	/// </summary>
	public static UIController sInstance;

	/// <summary>
	/// Camera used to turn screen positions into UI-space world positions when placing popups, the
	/// move buttons and the grow meter.
	/// </summary>
	public Camera m_UICamera;

	// ステータス
	public GameObject m_ExperienceNum;
	/// <summary>
	/// Its horizontal scale is set to current experience over the experience needed for the next
	/// level, so it fills from 0 to 1.
	/// </summary>
	public exSpriteBorder m_ExperienceMeter;
	/// <summary>
	/// Its color marks whether any free cats are left; SetCatCount switches it between white and an
	/// orange tone.
	/// </summary>
	public exSpriteBorder m_CatCountBg;

	public TextMeshHelper Level;
	public TextMeshHelper Experience;
	public TextMeshHelper ExperienceNow;
	public TextMeshHelper CatCount;
	public TextMeshHelper MoneyCount;
	public TextMeshHelper RubyCount;

	/// <summary>
	/// Tap popups. Each one's children are named after items or tools; the open and count helpers
	/// find counters by child path such as "&lt;item&gt;/Counter/Count".
	/// </summary>
	public GameObject m_HarvestPopUp;
	public GameObject m_FlowerBedPopUp;
	public GameObject m_ExplorerPopUp;
	public GameObject m_FisheryPopUp;
	public GameObject m_FisheryResultPopUp;
	public GameObject m_AnimalPopUp;
	public GameObject m_TreePopUp;
	public GameObject m_AXPopUp;
	public GameObject m_PickaxPopUp;
	public GrowMeter m_GrowMeter;
	/// <summary>
	/// Created on first use by the NamePlate property; read this field directly only when null is
	/// acceptable.
	/// </summary>
	private UINamePlate m_NamePlate;
	public GameObject m_OrderBoardUI;
	public GameObject m_ExperienceGauge;
	public GameObject m_CoinIcon;
	public GameObject m_RubyIcon;
	public GameObject m_ShopIcon;
	public GameObject m_PresentIcon;
	public GameObject m_OrderLineButton;
	public exSpriteBorder m_EventCurrency;
	public exSprite m_EventCurrencyIcon;

	//フレンド島
	public List<GameObject> m_FriendIslandUIs = new List<GameObject>();

	/// <summary>
	/// Share button; shown or hidden by ShowShareIcon, and by UpdateActiveShareIcon according to
	/// level, settings and unlock state.
	/// </summary>
	[SerializeField]
	ScreenShotAction m_ScreenShotIcon;

	/// <summary>
	/// Dialogs set up in the scene; Awake copies them into the static registry that _GetDialog
	/// searches first.
	/// </summary>
	[SerializeField]
	List<GameObject> m_DialogList;

	private Dictionary<string, Vector3> m_CropsPositionList = new Dictionary<string, Vector3>();

	// カメラ移動用変数
	public static bool m_MoveCameraFlag = false;
	/// <summary>
	/// Camera glide state shared by SetMoveCameraInfo, MoveCamera and ResetStaticValues. Being
	/// static, it outlives this component, so ResetStaticValues clears it when the game restarts.
	/// </summary>
	static float m_CameraDeltaTime = 0f;
	static float m_AddTime = 0f;
	static Vector3 m_CameraStartPos;
	static Vector3 m_CameraGoalPos;
	/// <summary>
	/// Object whose screen position decides where the popup appears when the glide ends; MoveCamera
	/// needs it to be non-null by then.
	/// </summary>
	static GameObject m_SelectedObj;
	static GameObject m_OpenPopup;

	/// <summary>
	/// Items waiting for the new-flower dialog. Items are added one second after a request and
	/// drained by CheckNewFlowerQueue, one dialog at a time.
	/// </summary>
	private Queue<ItemList> m_NewFlowerQueue = new Queue<ItemList>();
	/// <summary>
	/// Each entry is one pending flower point-event dialog; only the count matters, so the queued
	/// value is always 0.
	/// </summary>
	private Queue<int> m_FlowerPointEventQueue = new Queue<int>();
	/// <summary>
	/// Same counting queue as the flower one, for the explorer point-event dialog.
	/// </summary>
	private Queue<int> m_ExplorerPointEventQueue = new Queue<int>();
	/// <summary>
	/// Builds up frame time so Update can run its once-a-second checks; it is reset to zero rather
	/// than reduced, so leftover time is dropped.
	/// </summary>
	private float m_OneSecTimer = 0f;

	public GameObject m_ShutterParent;
	public GameObject m_Shutter;
	public Transform m_ShutterIcon;
	/// <summary>
	/// Set by AnimalPopUpOpen and read by MoveCamera to decide whether a popup's "BASKET" child is
	/// shown.
	/// </summary>
	private bool m_HarvestFlag = false;
	public AssistButtons m_ObjectMoveAssistButtons;

	/// <summary>
	/// One shop badge slot: the badge sprite and the text drawn on it. The slots in m_ShopBadges
	/// are indexed by BadgeType.
	/// </summary>
	[Serializable]
	public class BadgeContainer
	{
		public exSprite badge;
		public TextMeshHelper text;
	}

	/// <summary>
	/// Values double as indexes into m_ShopBadges, so that array needs at least five entries in
	/// this order.
	/// </summary>
	public enum BadgeType
	{
		NORMAL = 0,
		FISHING = 1,
		SNOOPY = 2,
		FUNASSYI = 3,
		PKIDS = 4,
	}

	/// <summary>
	/// Badge slots on the shop button, indexed by (int)BadgeType; ShopBadgeOn loops over every enum
	/// value and indexes this array with each one.
	/// </summary>
	[SerializeField]
	public BadgeContainer[] m_ShopBadges;

	/// <summary>
	/// Local positions for stacked badges: the first visible badge goes HIGH, any later visible
	/// ones go LOW.
	/// </summary>
	private Vector3 BADGE_POSITION_HIGH = new Vector3(-220f, 55f, -1f);
	private Vector3 BADGE_POSITION_LOW = new Vector3(-220f, -30f, -1f);

	static private readonly Vector3 INITIAL_ITEM_POS = new Vector3(40.0f, -30.0f, -10.0f);
	static public readonly float m_ColSpan = -180.0f;
	static public readonly float m_RowSpan = 190.0f;

	public Transform m_Crackers;
	public Transform m_FisheryCrackers;

	/// <summary>
	/// Resting local positions that the cracker groups return to after their hide delay, and the
	/// default when no target transform is passed.
	/// </summary>
	private Vector3 ClackerDefaultPosition = new Vector3(0, -40, -110);
	private Vector3 FisheryClackerDefaultPosition = new Vector3(0, -40, 5);

	public GameObject m_ColorfulStarParticle;

	public GameObject m_MoveFriendIslandButton;

	public GameObject m_NetworkConnectPanel;
	public GameObject m_FavoriteButton;
	public GameObject m_LikeButton;
	public GameObject m_LikeCount;
	public GameObject m_LikeEffect;
	public GameObject m_SailorSpeechYesNo;
	public GameObject m_FriendAddress;

	/// <summary>
	/// Default on-screen buttons hidden while the accessory copy UI is open and shown again when it
	/// closes.
	/// </summary>
	[SerializeField] private List<GameObject> m_DefaultUIPrefabs;

	/// <summary>
	/// Lazily creates the name plate from the "Prefabs/UINamePlate" resource the first time it is
	/// read, parents it under GameController's UI root with zero position and unit scale, and
	/// caches it.
	/// </summary>
	public UINamePlate NamePlate
	{
		get
		{
			if (m_NamePlate == null)
			{
				var loadData = Resources.Load("Prefabs/UINamePlate");
				GameObject prefab = Instantiate(loadData) as GameObject;
				m_NamePlate = prefab.GetComponent<UINamePlate>();
				// Reparenting keeps world transform, so local position and scale are reset right
				// after to place the plate at the UI root's origin.
				m_NamePlate.transform.parent = GameController.sInstance.m_UI.transform;
				m_NamePlate.transform.localPosition = Vector3.zero;
				m_NamePlate.transform.localScale = Vector3.one;
				m_NamePlate.name = "UINamePlate";
			}
			return m_NamePlate;
		}
	}

	/// <summary>
	/// Static like and follow state for the friend island being visited; EnableFriendIslandUI
	/// redraws the icons from these values, and they are not cleared by ResetStaticValues.
	/// </summary>
	static bool m_bAlreadyLike = false;
	static bool m_bAlreadyFriend = false;

	/// <summary>
	/// Cached facility popup created on demand by GetFacilityPopup.
	/// </summary>
	private ProcessingFacilityUI2 m_ProcessingFacilityUI;

	/// <summary>
	/// Set by CanInviteSccess, which also shows the friend button.
	/// </summary>
	public static bool m_CanInviteFlag = false;

	// 贈り物をもらったかどうか
	public static bool m_HasPresent = false;

	public GameObject m_FriendButton;
	public GameObject m_FbButton;

	/// <summary>
	/// Popups that asked to be closed together with the others; AllPopUpClose calls Close on each
	/// one. Entries are only added, never removed here.
	/// </summary>
	private List<Popup> popupList = new List<Popup>();

	/// <summary>
	/// Adds a dialog to the static registry so _GetDialog and DialogList can find it by name;
	/// duplicates are not checked.
	/// </summary>
	static public void AddDialog(GameObject obj)
	{
		m_DialogListInternal.Add(obj);
	}

	/// <summary>
	/// Returns the registry after removing destroyed entries in place. Unity objects that were
	/// destroyed compare equal to null, so this clears stale dialogs left over from earlier scenes.
	/// </summary>
	static public List<GameObject> DialogList
	{
		get
		{
			// The index only advances when nothing was removed, because RemoveAt shifts the next
			// entry into the current slot.
			for (int i = 0; i < m_DialogListInternal.Count; )
			{
				if (m_DialogListInternal[i] == null)
				{
					m_DialogListInternal.RemoveAt(i);
					continue;
				}
				else
					++i;
			}
			return m_DialogListInternal;
		}
	}

	/// <summary>
	/// Static, so it lives across scene loads; entries are added by Awake, AddDialog and
	/// _GetDialog, and pruned only by the DialogList getter.
	/// </summary>
	[SerializeField]
	static List<GameObject> m_DialogListInternal = new List<GameObject>();

	/// <summary>
	/// Clears the camera glide state only; the dialog registry and the like/follow flags are left
	/// untouched.
	/// </summary>
	static public void ResetStaticValues()
	{
		m_MoveCameraFlag = false;
		m_CameraDeltaTime = 0f;
		m_AddTime = 0f;
		m_CameraStartPos = m_CameraGoalPos = Vector3.zero;
		m_SelectedObj = null;
		m_OpenPopup = null;
	}

	//--- Initialize ---
	void Awake()
	{
		// Must run before any static helper is used, since they all go through sInstance.
		sInstance = this;
		// Scene dialogs are appended, not replaced; earlier destroyed entries are pruned later by
		// DialogList.
		m_DialogListInternal.AddRange(m_DialogList);

		//--- ダイアログは親をUIに
		GameObject UI = GameObject.Find( "UI" );
		// Every registered dialog is moved under the "UI" object, except those under a
		// "DialogInvite" parent, which keep their parent. This needs a "UI" object in the scene.
		foreach( var dialog in DialogList )
		{
			if( dialog.transform.parent != null && dialog.transform.parent.name == "DialogInvite" )
			{}
			else if( dialog.transform.parent != UI.transform )
			{
				dialog.transform.parent = UI.transform;
			}
		}
	}

	/// <summary>
	/// Picks the layout once on start: visitor UI on a friend island, otherwise the home layout
	/// with event currency and share icon.
	/// </summary>
	void Start()
	{
		if (FriendIslandController.In())
		{
			_SetFriendIslandUI();
		}
		else
		{
			_SetHomeIslandUI();
			SetEventCurrencyUI();

			UpdateActiveShareIcon();
		}
		// The external page button is turned on in both layouts.
		m_FbButton.SetActive(true);
	}

	/// <summary>
	/// Hides the home-only controls (shutter, shop, order line, experience gauge parts) and leaves
	/// only the gauge's "Experience" and "FriendIslandBG" children, then fills in the island name,
	/// address and like count before turning on the visitor controls.
	/// </summary>
	private void _SetFriendIslandUI()
	{
		m_ShutterParent.gameObject.SetActive(false);
		m_ShopIcon.transform.parent.gameObject.SetActive(false);
		m_OrderLineButton.SetActive(false);
		foreach (Transform child in m_ExperienceGauge.transform)
		{
			child.gameObject.SetActive(false);
		}
		// Hides the gauge's own renderer while its child background shows the island name.
		m_ExperienceGauge.GetComponent<Renderer>().enabled = false;
		m_ExperienceGauge.transform.Find("Experience").gameObject.SetActive(true);
		m_ExperienceGauge.transform.Find("FriendIslandBG").gameObject.SetActive(true);

		// Only in English is the name banner widened for long names: beyond 10 characters it grows
		// 44.6 units per extra character, so a 14-character name gives 517 + 4 × 44.6 = 695.4.
		if (Property.LanguageIndex == Property.LANGUAGES.EN)
		{
			exSpriteBorder friendIslandBackground = m_ExperienceGauge.transform.Find("FriendIslandBG").GetComponent<exSpriteBorder>();
			if (friendIslandBackground != null)
			{
				String friendIslandName = FriendIslandController.GetFriendIslandName();
				if (friendIslandName.Length > 10)
				{
					friendIslandBackground.width = 517f + (friendIslandName.Length - 10) * 44.6f;
				}
				else
				{
					friendIslandBackground.width = 517f;
				}
			}
		}

		SetFriendIslandName();
		SetFriendIslandAddress();
		SetFriendIslandLike();
		EnableFriendIslandUI();
	}

	/// <summary>
	/// Turns on the friend-island objects, the like button and the follow button, each showing the
	/// stored static state, then hides the home currency, present and share controls.
	/// </summary>
	private void EnableFriendIslandUI()
	{
		foreach (GameObject friendIslandUI in m_FriendIslandUIs)
		{
			friendIslandUI.SetActive(true);
		}

		// If the like button is missing, the method stops here, and none of the later follow,
		// currency or share controls are changed.
		if (m_LikeButton == null)
		{
			return;
		}
		m_LikeButton.SetActive(true);
		ChangeLikeMark( m_bAlreadyLike );

		// Likewise, a missing follow button ends the method before the home currency and present
		// icons are hidden.
		if( m_FavoriteButton == null )
		{
			return;
		}
		m_FavoriteButton.SetActive(true);
		ChangeFriendMark( m_bAlreadyFriend );
		m_FriendAddress.SetActive(false);

		m_RubyIcon.transform.parent.gameObject.SetActive(false);
		m_CoinIcon.transform.parent.gameObject.SetActive(false);
		DisableEventCurrencyUI();
		m_EventCurrency.gameObject.SetActive(false);
		m_PresentIcon.SetActive(false);
		ShowShareIcon(false);
	}

	/// <summary>
	/// Writes the visited island's name into the "FriendIslandBG/FriendName" text under the
	/// experience gauge.
	/// </summary>
	private void SetFriendIslandName()
	{
		String friendIslandName = FriendIslandController.GetFriendIslandName();
		TextMeshHelper name = m_ExperienceGauge.transform.Find("FriendIslandBG/FriendName").GetComponent<TextMeshHelper>();
		name.SetText(friendIslandName);
	}

	/// <summary>
	/// Writes the visited island's address into the m_FriendAddress text; EnableFriendIslandUI
	/// keeps that object hidden.
	/// </summary>
	private void SetFriendIslandAddress()
	{
		string address = FriendIslandController.GetFriendIslandAddress();
		TextMeshHelper addressName = m_FriendAddress.GetComponent<TextMeshHelper> ();
		addressName.SetText (address);
	}

	/// <summary>
	/// Shows the visited player's like count and sizes the like button background to the number of
	/// digits; with no detail loaded nothing changes.
	/// </summary>
	private void SetFriendIslandLike()
	{
		FriendListDetailModel friend = FriendIslandController.FriendIslandDetail;
		if (friend != null) {
			String likeCount = friend.likeCount.ToString ();
			TextMeshHelper like = m_LikeCount.GetComponent <TextMeshHelper> ();
			like.SetText (likeCount);

			exSpriteBorder sprite = m_LikeButton.transform.Find ("Bg").GetComponent<exSpriteBorder> ();
			// Width grows 30 units per extra digit: a count of 1234 gives 60 + 3 × 30 = 150.
			sprite.width = 60.0f + (likeCount.Length - 1) * 30.0f;
		}
	}

	private void _SetHomeIslandUI()
	{
		DisableFriendIslandUI();
	}

	/// <summary>
	/// Undoes the visitor layout: hides the friend-island objects and the like, follow and address
	/// controls, shows the coin and ruby counters, and redraws the event currency.
	/// </summary>
	private void DisableFriendIslandUI()
	{
		foreach (var friendIslandUI in m_FriendIslandUIs)
		{
			if (friendIslandUI != null)
			{
				// Objects already inactive are skipped; null entries in the list are also
				// tolerated.
				if (!friendIslandUI.activeSelf)
				{
					continue;
				}
				friendIslandUI.SetActive(false);
			}
		}
		if (m_LikeButton != null)
		{
			m_LikeButton.SetActive(false);
		}
		if (m_FavoriteButton != null)
		{
			m_FavoriteButton.SetActive(false);
		}
		m_FriendAddress.SetActive(false);

		m_RubyIcon.transform.parent.gameObject.SetActive(true);
		m_CoinIcon.transform.parent.gameObject.SetActive(true);
		SetEventCurrencyUI();
	}

	/// <summary>
	/// Runs the camera glide every frame while it is active and, once a second, checks the three
	/// queued-dialog sources.
	/// </summary>
	void Update()
	{
		m_OneSecTimer += Time.deltaTime;

		// カメラ移動フラグの確認
		if (m_MoveCameraFlag)
		{
			MoveCamera();
		}

		// フレーム毎に処理を行わないものは、1秒単位で更新するようにする。
		if (m_OneSecTimer >= 1f)
		{
			// The new-flower queue is checked first, and the two point-event checks wait until
			// that queue is empty.
			m_OneSecTimer = 0f;

			CheckNewFlowerQueue();
			CheckFlowerPointEventQueue();
			CheckExplorerPointEventQueue();
		}
	}

	/// <summary>
	/// Level affects whether the share button may appear, so it is re-evaluated on every level up.
	/// </summary>
	public void OnLevelUp()
	{
		UpdateActiveShareIcon();
	}

	// ==========================================
	// ステータス描画系
	public static void SetLevel()
	{
		// Level and experience come from PlayerController's "dummy" getters, not from GetLevel.
		sInstance.Level.SetText(PlayerController.GetDummyLevel().ToString());
	}

	/// <summary>
	/// Shows current experience in a colored rich-text span and the next-level target after a
	/// slash, plays the gain animation and scales the meter: 30 of 120 gives a scale of 0.25.
	/// </summary>
	public static void SetExperience()
	{
		sInstance.ExperienceNow.SetText("<color='#50ffff'>" + PlayerController.GetDummyExperience().ToString() + "</color>");
		sInstance.Experience.SetText("/" + PlayerController.GetNextLevelExperience().ToString());
		Animation setAni = sInstance.m_ExperienceNum.GetComponent<Animation>();
		setAni.Play("AddExperience");
		exSpriteBorder exp = sInstance.m_ExperienceMeter;
		exp.scale = new Vector2(
			(float)PlayerController.GetDummyExperience() / (float)PlayerController.GetNextLevelExperience(),
			1f);
	}

	/// <summary>
	/// Uses one color pair when free cats remain and the reverse (orange background, white text)
	/// when none are free.
	/// </summary>
	public static void SetCatCount()
	{
		if (PlayerController.GetFreeCatCount() > 0)
		{
			sInstance.m_CatCountBg.color = Color.white;
			sInstance.CatCount.Color = new Color(0.70f, 0.51f, 0.00f);
		}
		else
		{
			sInstance.m_CatCountBg.color = new Color(0.95f, 0.35f, 0.20f);
			sInstance.CatCount.Color = Color.white;
		}
		sInstance.CatCount.SetText(PlayerController.GetFreeCatCount().ToString());
	}

	/// <summary>
	/// The displayed amount is handled by MoneyCounterManager; this only triggers it and plays the
	/// coin sound when asked.
	/// </summary>
	public static void SetMoney( bool sound=true )
	{
		MoneyCounterManager.sInstance.SetMoney( true );

		if(sound)
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.CoinEnter );
	}

	/// <summary>
	/// Shows the ruby count, then replaces it with "---" when the stored value is -1, which the
	/// original note marks as a failed fetch over the network.
	/// </summary>
	public static void SetRuby( bool sound=true )
	{
		sInstance.RubyCount.SetText( PlayerController.GetRuby().ToString() );

		//通信エラーで取得に失敗した場合
		if( PlayerController.GetRuby() == -1 )	sInstance.RubyCount.SetText( "---" );
		
		if(sound)
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.RubyEnter );
	}

	/// <summary>
	/// Both event-currency helpers do nothing if EventCurrencyCounterManager has no instance.
	/// </summary>
	public static void UpdateLastEventCurrency(int id)
	{
		if (EventCurrencyCounterManager.sInstance != null)
		{
			EventCurrencyCounterManager.sInstance.SetLastCurrencyCount(id);
		}
	}

	public static void SetEventCurrency(int id)
	{
		if (EventCurrencyCounterManager.sInstance != null)
		{
			EventCurrencyCounterManager.sInstance.SetEventCurrency( id, true );
		}
	}

	/// <summary>
	/// アイテム数をここに最適化します。 
	/// </summary>
	/// <param name="itemKind">Item kind.</param>
	public static void SetItemCount(ItemList itemKind, bool farmItem)
	{
		// Farm items use the harvest popup's "<item>/Counter" child; any other item writes to the
		// animal popup's single "Dialog/Counter", whose width is left as is.
		if (farmItem)
		{
			// つまりsInstance.m_HarvestPopUp
			TextMeshHelper itemCount = sInstance.m_HarvestPopUp.transform.FindChild(itemKind + "/Counter/Count").GetComponent<TextMeshHelper>();
			int itemNum = PlayerController.GetItemCount(itemKind);
			itemCount.SetText(GetItemCountText(itemNum));

			// Counter background width: counts up to 99 get 70, any larger count gets 90 (for
			// example 42 gives 70, 150 gives 90, and 1500, shown as "999+", gives 90). The same
			// rule appears in the other count helpers.
			exSpriteBorder border = sInstance.m_HarvestPopUp.transform.FindChild(itemKind + "/Counter").GetComponent<exSpriteBorder>();

			//表示桁数によって、背景の横幅を変更する
			border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
		}
		else
		{
			TextMeshHelper itemCount = sInstance.m_AnimalPopUp.transform.FindChild("Dialog/Counter/Count").GetComponent<TextMeshHelper>();
			int itemNum = PlayerController.GetItemCount(itemKind);
			itemCount.SetText(GetItemCountText(itemNum));
		}
	}

	/// <summary>
	/// Refreshes one harvest popup counter; the item name must match a child of m_HarvestPopUp or
	/// FindChild returns null and GetComponent throws.
	/// </summary>
	public static void SetHarvestItemCount(ItemList itemKind)
	{
		// つまりsInstance.m_HarvestPopUp
		TextMeshHelper itemCount = sInstance.m_HarvestPopUp.transform.FindChild(itemKind + "/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(itemKind);
		itemCount.SetText(GetItemCountText(itemNum));

		exSpriteBorder border = sInstance.m_HarvestPopUp.transform.FindChild(itemKind + "/Counter").GetComponent<exSpriteBorder>();

		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}

	/// <summary>
	/// The animal popup has one counter under "Dialog", so the item only decides which count is
	/// shown.
	/// </summary>
	public static void SetAnimalItemCount(ItemList itemKind)
	{
		TextMeshHelper itemCount = sInstance.m_AnimalPopUp.transform.FindChild("Dialog/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(itemKind);
		itemCount.SetText(GetItemCountText(itemNum));

		exSpriteBorder border = sInstance.m_AnimalPopUp.transform.FindChild("Dialog/Counter").GetComponent<exSpriteBorder>();
		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}

	/// <summary>
	/// Same counter and width rule as the harvest popup, for the flower bed popup's item children.
	/// </summary>
	public static void SetFlowerBedItemCount(ItemList itemKind)
	{
		TextMeshHelper itemCount = sInstance.m_FlowerBedPopUp.transform.FindChild(itemKind + "/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(itemKind);
		itemCount.SetText(GetItemCountText(itemNum));

		exSpriteBorder border = sInstance.m_FlowerBedPopUp.transform.FindChild(itemKind + "/Counter").GetComponent<exSpriteBorder>();

		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}

	/// <summary>
	/// Same counter and width rule, for the explorer popup's tool children.
	/// </summary>
	public static void SetExplorerToolItemCount(ItemList itemKind)
	{
		TextMeshHelper itemCount = sInstance.m_ExplorerPopUp.transform.FindChild(itemKind + "/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(itemKind);
		itemCount.SetText(GetItemCountText(itemNum));

		exSpriteBorder border = sInstance.m_ExplorerPopUp.transform.FindChild(itemKind + "/Counter").GetComponent<exSpriteBorder>();

		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}
	// ステータス描画系終
	// ==========================================

	public void Open(ButtonManager iButton)
	{
		// 挿し木が発動したらリターンする
		if (TouchController.GetMovingModeFlag()) { return; }

		// 操作不能状態であれば、リターンする
		var btnName = iButton.name;
		// While the game start is blocked, finding a "UICamera" lifts the block, and the SHOP
		// button is refused. Otherwise every button is refused until a "UICamera" exists.
		if (BootController.startGameBlocked)
		{
			if (GameObject.Find("UICamera") != null)
			{
				BootController.startGameBlocked = false;
			}
			if (btnName.Equals("SHOP"))
			{
				return;
			}
		}
		else
		{
			if (GameObject.Find("UICamera") == null)
			{
				return;
			}
		}

		// Every tap popup, meter and shutter is closed before a button opens its dialog, so button
		// dialogs never share the screen with them.
		AllPopUpClose();

		// The "Friend" button always opens the invite-mode check dialog instead of "DialogFriend".
		switch (btnName)
		{
			case "Friend":
				OpenDialog("DialogCheckInviteMode");
				return;
			default:
				break;
		}

		// A button with a CustomAction handles itself; otherwise the dialog name is "Dialog" plus
		// the button's object name, for example a button named "SHOP" opens "DialogSHOP".
		if (iButton.CustomAction != null)
			iButton.CustomAction.OnTouched(iButton);
		else
			OpenDialog( "Dialog" + btnName);
	}

	/// <summary>
	/// Closes the dialog whose name is "Dialog" plus the button's name, the same naming that Open
	/// uses.
	/// </summary>
	public void Close(ButtonManager iButton)
	{
		Debug.Log("Button:" + iButton);
		CloseDialog( "Dialog" + iButton.name);
	}
	#region --- ダイアログの操作をここに最適化します。<限定前提> ---

	//--- ダイアログを開く ---
	static public void OpenDialog(string dialogName, object param = null)
	{
		// Finds or creates the dialog by name, then decides per name whether it may open now,
		// mostly by checking which panel DialogManager reports as forefront. A dialog without a
		// DialogBase is not opened at all.
		GameObject dialog = _GetDialog(dialogName);
		if( dialog != null )
		{
			//--- 開きたいダイアログを表示 ---
			DialogBase panel = dialog.GetComponent<DialogBase>();
			if( panel != null )
			{
				// Names not listed below fall to the default case and open only when no other
				// dialog is forefront.
				switch( dialogName )
				{
					// The add-money dialog may open over nothing or over the shop, caution,
					// island-deco preview or accessory speech dialogs; otherwise the request is
					// dropped silently.
					case "DialogAddMoney":
						if( Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogSHOP" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogCaution" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogPreviewIslandDeco" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAccessorySpeech")
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenDialog" , panel );
						}
						break;
					// The add-ruby dialog is not opened directly: it becomes the charge protection
					// dialog's next panel, and the charge protection dialog opens first through
					// the case below.
					case "DialogAddRuby":
						ChargeProtectionDialog dialogChargeProtection = GetDialog<ChargeProtectionDialog>( "DialogChargeProtection" );
						if( dialogChargeProtection != null )
						{
							dialogChargeProtection.m_NextPanel = panel;
							OpenDialog( "DialogChargeProtection" );
						}
						break;
					// Both names share the same list of dialogs they may open over. A
					// System.Action passed as param is registered as the charge protection success
					// callback when that component is present.
					case "DialogChargeProtection":
					case "DialogBirth":
						if(Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogCaution"  || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogSHOP" 
											|| Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAddRuby" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogPassword" 
							                || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogPreviewIslandDeco" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogModelChange"
							                || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogIslandName" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogMoveFriendIsland"
							                || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogScreenShot" || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAccessorySpeech")
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenDialog" , panel );
							ChargeProtectionDialog d = panel.GetComponent<ChargeProtectionDialog>();
							if(d != null && param != null && param is System.Action)
								d.RegisterOnSuccess((System.Action)param);
						}
						break;
					// The order line may open over nothing, or over the shop order dialog, in
					// which case that dialog's order button handler runs first.
					case "DialogOrderLine":
						if(Singleton<DialogManager>.I.ForefrontPanel == null)
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenDialog" , panel );
						}
						if(Singleton<DialogManager>.I.ForefrontPanel.name == "DialogShopOrder")
						{
							panel.gameObject.SetActive(true);
							Singleton<DialogManager>.I.ForefrontPanel.GetComponent<ShopOrderDialog>().TouchShopOrderButton();
							panel.PlayOpenAnimation( "OpenDialog" , panel );
						}
						break;
					// Achievements and level up use the "OpenLevelUpDialog" clip; the
					// achievement-complete dialog may also open over the achievement list.
					case "DialogAchievementComplete":
						if(Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAchievement")
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenLevelUpDialog" , panel );
						}
						break;
					case "DialogLevelUp":
						if(Singleton<DialogManager>.I.ForefrontPanel == null)
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenLevelUpDialog" , panel );
						}
						break;
					case "DialogLoginBonus":
						if(Singleton<DialogManager>.I.ForefrontPanel == null)
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenLoginBonusDialog" , panel );
						}
						break;
					// The present box opens only after the present list request succeeds; a failed
					// request shows the network error dialog instead.
					case "DialogPresentBox":
						if(Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogConfig")
						{
							WebRequest.sInstance.GetPresentList(result =>
							                                    {
								panel.gameObject.SetActive(true);
								panel.PlayOpenAnimation( "OpenDialog" , panel );
							}, () =>
							                                    {
								OpenNetworkErrorDialog();
							});
						}
						break;
					// Network errors and the dialogs below open regardless of what is forefront.
					case "DialogNetworkError":
						panel.gameObject.SetActive(true);
						panel.PlayOpenAnimation( "OpenDialog" , panel );
						break;
					case "DialogNetworkNoConnection":
						panel.gameObject.SetActive(true);
						panel.PlayOpenAnimation( "OpenDialog" , panel );
						break;
					case "DialogSerialInput":
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation("OpenDialog", panel);
						}
						break;
					case "DialogAdvanced":
						panel.gameObject.SetActive(true);
						panel.PlayOpenAnimation("OpenDialog", panel);
						break;
					case "DialogShopLevel":
						if(Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogShopOrder")
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation( "OpenDialog" , panel );
						}
						break;
					// The move dialog plays a placeholder open clip and is then set up by its own
					// OpenDialog; a non-null param must be a bool (the controller flag), otherwise
					// the cast throws.
					case "DialogMoveFriendIsland":
						MoveFriendIslandDialog dialog2 = panel.GetComponent<MoveFriendIslandDialog>();
						panel.PlayOpenAnimation("DummyOpenAnime", panel);
						if (dialog2 != null)
						{
							bool isController = (param != null) ? (bool)param : false;
							dialog2.OpenDialog(sInstance, isController);
						}
						break;
					case "DialogMyIslandMenu":
					case "DialogIslandDecoShop":
					case "DialogIslandName":
					case "DialogFriendIslandMenu":
					case "DialogLineMatchingMenu":
					case "DialogConnectMethodSelect":
					case "DialogFishingBaitShop":
					case "DialogAchievement":
						panel.gameObject.SetActive(true);
						panel.PlayOpenAnimation("OpenDialog", panel);
						break;
					case "DialogSearchMeowing":
						panel.gameObject.SetActive(true);
						panel.PlayOpenAnimation( "OpenDialog" , panel );
						break;
					default:
						if (Singleton<DialogManager>.I.ForefrontPanel == null) 
						{
							panel.gameObject.SetActive(true);
							panel.PlayOpenAnimation("OpenDialog", panel); 
						}
						break;
				}
			}
		}
	}

	//--- ダイアログを閉じる ---
	static public void CloseDialog(string dialogName, System.Action afterAct = null)
	{
		CloseDialog( dialogName , "CloseDialog" , afterAct );
	}

	/// <summary>
	/// Closes with the given clip, except for four dialogs that close at once without animation;
	/// afterAct is passed on either way.
	/// </summary>
	static public void CloseDialog(string dialogName, string animName, System.Action afterAct = null)
	{
		GameObject dialog = _GetDialog(dialogName);
		if( dialog != null )
		{
			//--- 閉じたいダイアログを非表示 ---
			switch( dialogName )
			{
				case "DialogShopOrder":
				case "DialogLevelUp":
				case "DialogFishingLevelUp":
				case "DialogLoginBonus":
					dialog.GetComponent<DialogBase>().CloseNonAnimation( afterAct );
					break;
				default:
					dialog.GetComponent<DialogBase>().PlayCloseAnimation( animName , afterAct );
					break;
			}
		}
	}

	//--- ダイアログを閉じる(Panelのみで制御する場合) ---
	static public void CloseDialog(DialogBase panel,string animationName)
	{
		// Closes a panel the caller already holds, without going through the registry.
		panel.PlayCloseAnimation(animationName);
	}
	//--- ダイアログを閉じる(Panelのみで制御する場合) ---
	static public void CloseDialogNonAnimation(string dialogName, System.Action afterAct = null)
	{
		// Closes a registered dialog at once, without its close animation.
		GameObject dialog = _GetDialog(dialogName);
		if( dialog != null )
			dialog.GetComponent<DialogBase>().CloseNonAnimation( afterAct );
	}
	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenFishingAchieveAcceptDialog(FishingAchieveAcceptDialog.AcceptType type, System.Action afterFunc = null)
	{
		// Opens the fishing achievement accept dialog after setting its type and the action run
		// afterwards.
		var dialog = _GetDialog("DialogFishingAchieveAccept");
		if (dialog != null)
		{
			FishingAchieveAcceptDialog p = dialog.GetComponent<FishingAchieveAcceptDialog>();
			p.SetUp(type, afterFunc);
			dialog.gameObject.SetActive(true);
			p.PlayOpenAnimation("OpenDialog", p);
		}
	}

	/// <summary>
	/// Opens the rock item dialog with its own clip, then fills in the rock's item info.
	/// </summary>
	static public void OpenRockStarItemDialog(RockManager rockStar)
	{
		GameObject dialog = _GetDialog("DialogRockStarItem");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenRockStarItemDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<RockStarItemDialog>().SetItemInfo(rockStar);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenNekocanDialog(CatfoodGetItemModel result)
	{
		// Opens the canned item dialog with the server result it should show.
		var dialog = _GetDialog("DialogNekocan");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenNekocanItemDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<NekocanItemDialog>().SetItemInfo(result);
		}
	}

	/// <summary>
	/// Opens the field extension dialog and hands it the extension manager to act on.
	/// </summary>
	static public void OpenExtendFieldDialog(ExtendFieldManager extend)
	{
		GameObject dialog = _GetDialog("DialogExtendField");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<ExtendFieldDialog>().SetManager(extend);
		}
	}

	//釣具屋拡張ダイアログを開く
	static public void OpenFishingExtendDialog(ExtendBuildingObject extend)
	{
		// Opens the shared building-extend dialog with the fishing description text and the
		// building to extend.
		var dialog = _GetDialog("DialogBuildingExtend");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<ExtendBuildingDialog>().SetObject(GameString.GetString("FISHINGSCRIPTION"), extend);
		}
	}

	/// <summary>
	/// Selects the cat's order in ShopOrderManager before the dialog reads it, and records the cat
	/// as ShopLineManager's selected cat after opening.
	/// </summary>
	static public void OpenShopOrderDialog(OrderShopCharaManager cat)
	{
		GameObject dialog = _GetDialog("DialogShopOrder");
		if( dialog != null )
		{
			ShopOrderManager.sInstance.SelectOrder(cat.m_OrderId);
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<ShopOrderDialog>().SetOrder(cat);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			ShopLineManager.sInstance.m_SelectCat = cat;
		}
	}

	/// <summary>
	/// Opens only when no other dialog is forefront; otherwise the level-up notice and its callback
	/// are dropped.
	/// </summary>
	static public void OpenFishingLevelUpDialog(System.Action callback)
	{
		var dialog = _GetDialog("DialogFishingLevelUp");
		if (dialog != null)
		{
			if (Singleton<DialogManager>.I.ForefrontPanel == null)
			{
				dialog.gameObject.SetActive(true);
				dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenFishingLevelUpDialog", dialog.GetComponent<DialogBase>());
                dialog.GetComponent<LvUpFishingDialog>().SetUp(callback);
                //--- SEを鳴らす ---
                EL_Singleton<SoundManager>.GetInstance().PlayJingle(SoundManager.JINGLE.LevelUp);
			}
		}
	}

	/// <summary>
	/// A rod of ItemList.NONE shows nothing; otherwise the dialog is set up and plays the sound
	/// effect it chooses.
	/// </summary>
	static public void OpenFishingBrokenDialog(ItemList rodItem, System.Action callback)
	{
		var dialog = _GetDialog("DialogFishingBroken");
		if (dialog != null)
		{
			if (rodItem != ItemList.NONE)
			{
				dialog.gameObject.SetActive(true);
				dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
				dialog.GetComponent<FishingBrokenDialog>().SetUp(rodItem, callback);
				//--- SEを鳴らす ---
				SoundManager.SE se = dialog.GetComponent<FishingBrokenDialog>().GetSE();
				EL_Singleton<SoundManager>.GetInstance().Play(se);
			}
		}
	}
	/// <summary>
	/// Starts the coroutine below, so the dialog waits its turn instead of stacking on another.
	/// </summary>
	public void OpenFisheryBoatBrokenDialog()
	{
		StartCoroutine(_OpenFisheryBoatBrokenDialog());
	}

	private IEnumerator _OpenFisheryBoatBrokenDialog()
	{
		// Polls once per frame until DialogManager reports no dialog showing.
		while (Singleton<DialogManager>.I.IsShowingDialog())
		{
			yield return null;
		}

		var dialog = _GetDialog("DialogFisheryBoatBroken");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<DialogFisheryBoatBroken>().SetUp();
			//--- SEを鳴らす ---
			SoundManager.SE se = dialog.GetComponent<DialogFisheryBoatBroken>().GetSE();
			EL_Singleton<SoundManager>.GetInstance().Play(se);
		}
		yield return null;
	}

	/// <summary>
	/// Opens the caution dialog and plays the "not enough" sound. With type NONE the dialog is
	/// shown without being set up again, so it keeps its previous content.
	/// </summary>
	static public void OpenCautionDialog(CautionDialog.CautionType type,
                                         System.Collections.Generic.Dictionary<string, int> data = null,
                                         System.Action callback = null)
	{
		var dialog = _GetDialog("DialogCaution");
		if( dialog != null )
		{
			if( type != CautionDialog.CautionType.NONE )
			{
				if (data != null) {
					dialog.GetComponent<CautionDialog>().SetDialogType(type, data, callback);
				} else {
					dialog.GetComponent<CautionDialog>().SetDialogType(type, null, callback);
				}
			}
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.NotEnough);
		}
	}

	/// <summary>
	/// Each EMPTY/BROKEN helper passes the item id under the key "ItemId"; the repair variant also
	/// passes "RepairingItemId".
	/// </summary>
	static public void OpenCautionDialogOfEmptyCrops(ItemList item)
	{
		Dictionary<string, int> data = new Dictionary<string, int> ();
		data.Add("ItemId", (int)item);
		OpenCautionDialog (CautionDialog.CautionType.EMPTY_CROPS, data);
	}

	static public void OpenCautionDialogOfEmptyFlowerSeed(ItemList item)
	{
		Dictionary<string, int> data = new Dictionary<string, int> ();
		data.Add("ItemId", (int)item);
		OpenCautionDialog(CautionDialog.CautionType.EMPTY_FLOWER_SEED, data);
	}

	static public void OpenCautionDialogOfEmptyExplorerScoop(ItemList item)
	{
		Dictionary<string, int> data = new Dictionary<string, int> ();
		data.Add("ItemId", (int)item);
		OpenCautionDialog(CautionDialog.CautionType.EMPTY_EXPLORER_SCOOP, data);
	}

	static public void OpenCautionDialogOfEmptyBait(ItemList item)
	{
		Dictionary<string, int> data = new Dictionary<string, int> ();
		data.Add("ItemId", (int)item);
		OpenCautionDialog(CautionDialog.CautionType.EMPTY_BAIT, data);
	}

	static public void OpenCautionDialogOfEmptyRod(ItemList item)
	{
		Dictionary<string, int> data = new Dictionary<string, int> ();
		data.Add ("ItemId", (int)item);
		OpenCautionDialog(CautionDialog.CautionType.BROKEN_ROD, data);
	}

	static public void OpenCautionDialogOfExistRepair(ItemList item, ItemList repairingItem)
	{
		Dictionary<string, int> data = new Dictionary<string, int>();
		data.Add ("ItemId", (int)item);
		data.Add ("RepairingItemId", (int)repairingItem);
		OpenCautionDialog(CautionDialog.CautionType.EXIST_REPAIR_ROD, data);
	}

	// ねこを迎えるダイアログの開閉制御はここであわせます
	static public void OpenCatEmptyDialog()
	{
		// Suggests buying when cats are sold in the shop line and the shop's buyable count exceeds
		// the cats owned; otherwise asks the player to wait. The shop dialog must be found, or
		// GetDialog's result is null here.
		if(PlayerController.CheckShopLineItem(ItemList.NYANKO) && GetDialog<ShopDialog>( "DialogSHOP" ).GetBuyableNyankoCount() > PlayerController.GetAllCatCount())
			OpenCautionDialog( CautionDialog.CautionType.EMPTY_CATS_BUY );
		else 
			OpenCautionDialog( CautionDialog.CautionType.EMPTY_CATS_WAIT );
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenUseRubyDialog(int rubyCount, GameObject mngObject, string type, int coin_count = 0)
	{
		// Two setups: with a managing object the dialog is tied to it; without one it uses the
		// type string and coin count.
		GameObject dialog = _GetDialog("DialogUseRuby");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			if (mngObject != null) {
				dialog.GetComponent<UseRubyDialog>().SetDialog(rubyCount, mngObject, type);
			} else {
				dialog.GetComponent<UseRubyDialog>().SetDialog(rubyCount, type, coin_count);
			}
		}
	}

	/// <summary>
	/// In a scene with this component the OK dialog is opened through a coroutine that can wait for
	/// another panel; during boot, with no instance, it opens at once.
	/// </summary>
	static public void OpenOkDialogStartCoroutine(string title, string message, System.Action act, DialogBase nextPanel = null, bool autoLineFeed = false)
	{
		if (sInstance != null) {
			sInstance.StartCoroutine(OpenOkDialog(title, message, act, nextPanel, autoLineFeed));
		} else {
			OpenOkDialogInBoot(title, message, act, autoLineFeed);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenOkDialogInBoot(string title, string message, System.Action act, bool autoLineFeed)
	{
		// Opens the OK dialog immediately with its message, action and the "not enough" sound; the
		// title is not shown by this code.
		var dialog = _GetDialog("DialogOk");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<OkDialog>().SetMessage(message, autoLineFeed);
			dialog.GetComponent<OkDialog>().SetAction(act);
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.NotEnough);
		}
	}

	/// <summary>
	/// Waits, frame by frame, until nextPanel is deactivated before opening; the caller must run
	/// this as a coroutine.
	/// </summary>
	static public System.Collections.IEnumerator OpenOkDialog(string title, string message, System.Action act, DialogBase nextPanel=null, bool autoLineFeed = false)
	{
		if(nextPanel != null)
		{
			while(nextPanel.gameObject.activeSelf)
			{
				yield return null;
			}
		}

		var panel = _GetDialog("DialogOk");
		if( panel != null )
		{
			panel.gameObject.SetActive(true);
			panel.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , panel.GetComponent<DialogBase>());
			panel.GetComponent<OkDialog>().SetMessage(message, autoLineFeed);
			panel.GetComponent<OkDialog>().SetAction(act);
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.NotEnough);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenYesNoDialog(string title, string message, System.Action actYes, System.Action actNo)
	{
		// Opens the yes/no dialog with the message and one action per answer.
		var dialog = _GetDialog("DialogYesNo");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<YesNoDialog>().SetMessage(message);
			dialog.GetComponent<YesNoDialog>().SetAction(actYes, actNo);
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.NotEnough);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenYesBackDialog(string message, string yesText, string backText, System.Action actYes, System.Action actBack)
	{
		// YesBackDialog.SetMessage takes the back text before the yes text, hence the swapped
		// order in this call.
		var dialog = _GetDialog("DialogYesBack");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<YesBackDialog>().SetMessage(message, backText, yesText);
			dialog.GetComponent<YesBackDialog>().SetAction(actYes, actBack);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public System.Collections.IEnumerator OpenExplorerItemDialog(ExplorerManager explorer)
	{
		// After the "LetsExplorer" tutorial has ended, opening waits until the explorer request
		// has finished; during that tutorial it opens at once. The caller must run this as a
		// coroutine.
		if ( TutorialController.IsTutorialEnd( "LetsExplorer" ) ) {
			while (!ExplorerController.GetRequestFinished()) {
				yield return null;
			}
		}

		var panel = _GetDialog ("DialogExplorerItem");
		if (panel != null) {
			panel.gameObject.SetActive (true);
			panel.GetComponent<DialogBase> ().PlayOpenAnimation ("OpenExplorerItemDialog", panel.GetComponent<DialogBase> ());
			panel.GetComponent<ExplorerItemDialog> ().SetItemInfo (explorer);
		}
	}

	/// <summary>
	/// Requests are delayed one second before they join the new-flower queue.
	/// </summary>
	public void OpenNewFlowerDialogRequest(ItemList item)
	{
		StartCoroutine(_OpenNewFlowerDialogRequest(item));
	}

	private IEnumerator _OpenNewFlowerDialogRequest(ItemList item)
	{
        yield return new WaitForSeconds(1f);
		m_NewFlowerQueue.Enqueue(item);
	}

	/// <summary>
	/// The close callback is how the queue moves on: CheckNewFlowerQueue passes itself so the next
	/// flower opens as soon as this one closes.
	/// </summary>
	private static void OpenNewFlowerDialog(ItemList item, System.Action onClose)
	{
		var dialog = _GetDialog("DialogNewFlower");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<NewFlowerDialog>().SetItem(item);
			dialog.GetComponent<NewFlowerDialog>().SetCallback(onClose);
		}
	}

	/// <summary>
	/// Opens the next queued flower only when no dialog is showing; if the dialog cannot be found,
	/// the queue is kept as is.
	/// </summary>
	private void CheckNewFlowerQueue()
	{
		var dialog = _GetDialog("DialogNewFlower");
		if (dialog != null)
		{
			if (!Singleton<DialogManager>.I.IsShowingDialog() && m_NewFlowerQueue.Count != 0)
			{
				OpenNewFlowerDialog(m_NewFlowerQueue.Dequeue(), () =>
				{
					CheckNewFlowerQueue();
				});
			}
		}
	}

	/// <summary>
	/// Only adds to the queue; the dialog opens on a later once-a-second check.
	/// </summary>
	public void OpenFlowerPointEventDialogRequest()
	{
		m_FlowerPointEventQueue.Enqueue(0);
	}

	/// <summary>
	/// Waits for both an empty screen and an empty new-flower queue, so flower discoveries are
	/// shown before the point event.
	/// </summary>
	private void CheckFlowerPointEventQueue()
	{
		if (!Singleton<DialogManager>.I.IsShowingDialog() && m_NewFlowerQueue.Count == 0 && m_FlowerPointEventQueue.Count != 0)
		{
			m_FlowerPointEventQueue.Dequeue();
			OpenFlowerPointEventDialog();
		}
	}

	private static void OpenFlowerPointEventDialog()
	{
		var dialog = _GetDialog("DialogFlowerPointEvent");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
		}
	}

	public void OpenExplorerPointEventDialogRequest()
	{
		m_ExplorerPointEventQueue.Enqueue(0);
	}

	/// <summary>
	/// Same order rule as the flower point event: new flowers are shown first.
	/// </summary>
	private void CheckExplorerPointEventQueue()
	{
		if (!Singleton<DialogManager>.I.IsShowingDialog() && m_NewFlowerQueue.Count == 0 && m_ExplorerPointEventQueue.Count != 0)
		{
			m_ExplorerPointEventQueue.Dequeue();
			OpenExplorerPointEventDialog();
		}
	}

	private static void OpenExplorerPointEventDialog()
	{
		var dialog = _GetDialog("DialogExplorerPointEvent");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
		}
	}

	//--- Webへの移動ダイアログを開く ---
	static public void OpenPasswordDialog(System.Action act)
	{
		// Opens the password dialog with the action to run and plays the "not enough" sound.
		var dialog = _GetDialog("DialogPassword");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<PasswordDialog>().SetAction(act);
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.NotEnough);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenPreviewIslandDecoDialog(int index, IslandDecoShopList.InnerClass param, System.Action actYes, System.Action actNo)
	{
		// The preview is given its index and shop entry before the yes and no actions are set.
		var dialog = _GetDialog("DialogPreviewIslandDeco");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<PreviewIslandDeco>().SetIndex(index);
			dialog.GetComponent<PreviewIslandDeco>().SetUp(param);
			dialog.GetComponent<PreviewIslandDeco>().SetAction(actYes, actNo);
		}
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenHardProtectionDialog(string message, int chargeLimit)
	{
		// Every registered dialog named "DialogHardProtection" is checked, but all of them are set
		// up through the first matching component found by GetDialog.
		HardProtectionDialog i = GetDialog<HardProtectionDialog>( "DialogHardProtection" );
		IEnumerable<GameObject> panels = DialogList.Where(p => p.name == "DialogHardProtection").Select(p => p.gameObject) ;
		foreach(var panel in panels)
		{
			var dialog = panel.GetComponent<DialogBase>();
			if( dialog != null )
			{
				// Opens only over nothing or over the add-ruby dialog, which becomes its next
				// panel so it can be returned to.
				if(Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAddRuby" )
				{
					if( i != null )
					{
						i.SetCautionMessage( message );
						i.SetChargeLimit( chargeLimit );
						i.m_NextPanel = Singleton<DialogManager>.I.ForefrontPanel;
						panel.gameObject.SetActive( true );
						dialog.PlayOpenAnimation( "OpenDialog" , dialog );
					}
				}
			}
		}
	}

	/// <summary>
	/// Compares the exact runtime type, so a subclass of T gives false; a missing DialogBase is
	/// logged and also gives false.
	/// </summary>
	static private bool IsDialogType<T>(GameObject dialog) where T : DialogBase {
		if( dialog != null )
		{
			var dialog_snap = dialog.GetComponent<DialogBase>();
			if( dialog_snap != null )
				return dialog_snap.GetType() == typeof(T);
			else
			{
				Debug.Log ("has not DialogBase : " + dialog.name);
			}
		}
		return false;
	}

	//--- ダイアログを開く(以下、ダイアログ毎に変数が必要な場合のみ記述) ---
	static public void OpenExplorerExtendDialog(ExtendBuildingObject extend)
	{
		// Opens the shared building-extend dialog with the cave description text.
		var dialog = _GetDialog("DialogExtendCave");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<ExtendBuildingDialog>().SetObject(GameString.GetString("EXPLORERCAVESCRIPTION"), extend);
		}
	}

	/// <summary>
	/// Opens the same dialog with the fishery description text.
	/// </summary>
	static public void OpenFisheryExtendDialog(ExtendBuildingObject extend)
	{
		var dialog = _GetDialog("DialogExtendFishery");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<ExtendBuildingDialog>().SetObject(GameString.GetString("FISHERYSCRIPTION"), extend);
		}
	}

	//--- ダイアログを開く ---
	static public void OpenNetworkErrorDialog(List<string> errorLog = null , System.Action callback = null)
	{
		// An error dialog that is already active is not reopened, so repeated errors do not
		// replace its text or callback.
		var dialog = GetDialog<NetworkErrorDialog>("DialogNetworkError");
		if ( dialog != null && !dialog.gameObject.activeSelf ) {
			dialog.gameObject.SetActive (true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<NetworkErrorDialog>().SetErrorText(errorLog);
			dialog.GetComponent<NetworkErrorDialog>().SetCallback(callback);
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.NotEnough );
		}
	}

	//--- ダイアログを開く ---
	static public void OpenErrorDialog( string errorLog = null , System.Action callback = null)
	{
		// Same as OpenNetworkErrorDialog, with a single message string in place of a log list.
		var dialog = GetDialog<NetworkErrorDialog>("DialogNetworkError");
		if ( dialog != null && !dialog.gameObject.activeSelf ) {
			dialog.gameObject.SetActive (true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.GetComponent<NetworkErrorDialog>().SetErrorText(errorLog);
			dialog.GetComponent<NetworkErrorDialog>().SetCallback(callback);
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.NotEnough );
		}
	}

	//--- ダイアログを開く ---
	static public void OpenWebView(string url)
	{
		// The URL is set before the open animation starts.
		WebViewDialog dialog = GetDialog<WebViewDialog>("DialogWebView");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<WebViewDialog>().SetURL(url);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
	}

	/// <summary>
	/// Refreshes the server status first unless the coin-increase campaign is running, then opens
	/// the default news page. If the news dialog cannot be found, the tutorial's news stop flag is
	/// cleared so the tutorial is not left waiting.
	/// </summary>
	public void OpenNewsDialog()
	{
		if ((ServerStatusController.sInstance != null) && (!EventController.IS_COIN_INCREASE_CAMPAIGN)) {
			ServerStatusController.sInstance.SetServerStatus ();
		}

		NewsDialog dialog = GetDialog<NewsDialog>("DialogNews");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<NewsDialog>().SetURL("/news/show");
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
		else
		{
			TutorialLine.StopTutorialByNews = false;
		}
	}

	/// <summary>
	/// Sends a page log only when inside the game scene, then records the page view, asks the
	/// server for the reward and opens the external page in the browser.
	/// </summary>
	public void OpenFacebook()
	{
		if (GameController.IsInGameScene ()) {
			WebRequest.sInstance.sendLogData("["
				+ LogController.GenerateLogDataJson(
					7,
					0,
					0,
					"/facebook",
					null) 
				+ "]");
		}
		Native.TrackPageView ("/facebook");

		WebRequest.sInstance.FacebookReward();
		Native.OpenURL("https://www.facebook.com/ExampleFarmPage");
	}

	/// <summary>
	/// Opens news at a given path; a missing dialog clears the tutorial's news stop flag as above.
	/// </summary>
	public void OpenNewsDialog(string url)
	{
		NewsDialog dialog = GetDialog<NewsDialog>("DialogNews");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<NewsDialog>().SetURL(url);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
		else
		{
			TutorialLine.StopTutorialByNews = false;
		}
	}

	/// <summary>
	/// Opens the event news dialog at its fixed fishing event path.
	/// </summary>
	public void OpenEventNewsDialog()
	{
		EventNewsDialog dialog = GetDialog<EventNewsDialog>("DialogEventNews");
		if (dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<EventNewsDialog>().SetURL("/eventnews/showfishingevent");
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
	}

	public void OpenEventNewsDialog(string url)
	{
		EventNewsDialog dialog = GetDialog<EventNewsDialog>("DialogEventNews");
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true) ;
			dialog.GetComponent<EventNewsDialog>().SetURL(url);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
	}

	public static void OpenPresentGetDialog( List<PresentBoxDialog.AcceptedItem> itemInfoList )
	{
		PresentGetDialog dialog = GetDialog<PresentGetDialog>("DialogPresentGet");
		// Opens unless this dialog is already the forefront panel, so a second call while it is
		// shown only leaves the first one in place.
		if (dialog != null && (Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name != dialog.name))
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.SetItemText(itemInfoList);
		}
	}

	//--- ダイアログを開く ---
	static public void OpenNetworkNoConnection(string type)
	{
		// Same forefront check as the present dialog, then the connection type is passed to the
		// dialog.
		var dialog = GetDialog<NetworkNoConnectionDialog>("DialogNetworkNoConnection");
		if ( dialog != null && (Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name != dialog.name)) {
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
			dialog.SetDialog(type);
		}
	}

	//--- ダイアログを開く ---
	static public void OpenSailorYesNoDialog(string message, string yes, string no, Action actionYes, Action actionNo)
	{
		// A new copy is instantiated from the stored prefab on every call, outside the dialog
		// registry, and placed under the UI root at z 100.
		var dialog = Instantiate(sInstance.m_SailorSpeechYesNo) as GameObject;
		dialog.transform.parent = GameController.sInstance.m_UI.transform;
		dialog.transform.localPosition = new Vector3(0f, 0f, 100f);
		SailorYesNoDialog d =  dialog.GetComponent<SailorYesNoDialog>();

		d.SetMessage(message, yes, no);
		d.SetAction(actionYes, actionNo);
		dialog.GetComponent<DialogBase>().PlayOpenAnimation(null, d.GetComponent<DialogBase>());
	}

	/// <summary>
	/// Same boot fallback as the OK dialog, but title names the dialog to open.
	/// </summary>
	static public void OpenInviteDialogStartCoroutine(string title, string message, System.Action act, DialogBase nextPanel = null, bool autoLineFeed = false)
	{
		if (sInstance != null) {
			sInstance.StartCoroutine(OpenInviteDialog(title, message, act, nextPanel, autoLineFeed));
		} else {
			OpenInviteDialogInBoot(title, message, act, autoLineFeed);
		}
	}

	/// <summary>
	/// An empty message keeps the dialog's own text; the action and message are only set when it
	/// has a DialogTimeoutRetry component.
	/// </summary>
	static public void OpenInviteDialogInBoot(string title, string message, System.Action act, bool autoLineFeed)
	{
		var panel = _GetDialog( title );
		if( panel != null )
		{
			panel.gameObject.SetActive(true);
			panel.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , panel.GetComponent<DialogBase>());
			DialogTimeoutRetry dialog = panel.GetComponent<DialogTimeoutRetry>();
			if( dialog != null )
			{
				dialog.SetAction( act );
			}
			if( message != string.Empty )
			if( dialog != null )
			{
				dialog.SetMessage( message , autoLineFeed );
			}
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.NotEnough );
		}
	}

	/// <summary>
	/// Waits for nextPanel to deactivate, then opens the dialog named by title as in the boot
	/// version.
	/// </summary>
	static public System.Collections.IEnumerator OpenInviteDialog(string title, string message, System.Action act, DialogBase nextPanel=null , bool autoLineFeed = false)
	{
		if( nextPanel != null )
		{
			while( nextPanel.gameObject.activeSelf )
			{
				yield return null;
			}
		}
		var panel = _GetDialog( title );
		if( panel != null )
		{
			panel.gameObject.SetActive(true);
			panel.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , panel.GetComponent<DialogBase>());
			DialogTimeoutRetry dialog = panel.GetComponent<DialogTimeoutRetry>();
			if( dialog != null )
			{
				dialog.SetAction( act );
			}
			if( message != string.Empty )
			if( dialog != null )
			{
				dialog.SetMessage( message , autoLineFeed );
			}
			EL_Singleton<SoundManager>.GetInstance().Play( SoundManager.SE.NotEnough );
		}
	}

	//--- ダイアログを開く ---
	static public void OpenScreenShotDialog(Texture2D texture)
	{
		// The screenshot is handed over first; the open animation starts with no clip name before
		// the dialog is activated.
		var dialog = _GetDialog("DialogScreenShot");
		if(dialog != null)
		{
			dialog.GetComponent<ScreenShotDialog>().SetUp( texture );
			var p = dialog.GetComponent<DialogBase>();
			p.PlayOpenAnimation( null , p );
			dialog.gameObject.SetActive(true);
		}
	}

	//--- ダイアログを開く ---
	static public void OpenSuccessionBuyDialog(ItemList item, System.Action onPurchased, System.Action onCancel)
	{
		// Opens the repeat-purchase dialog for the item with its purchase and cancel callbacks.
		var dialog = _GetDialog("DialogSuccessionBuy");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<SuccessionBuyDialog>().SetUI( item, onPurchased, onCancel );
		}
	}

	// callbackにわたす関数"那辺"でとかないとボタンの支配権がUseRubyDialogから、被せたい画面に移る
	static public void OpenChargeProtectionWithCallback(System.Action callback)
	{
		// A null callback does nothing; otherwise it goes through OpenDialog as param, where the
		// charge protection case registers it as the success action.
		if(callback != null)
			OpenDialog("DialogChargeProtection", callback);
	}

	/// <summary>
	/// Rebuilds the order line dialog's content from the shop line manager without opening it.
	/// </summary>
	static public void SetOrderLineList()
	{
		GameObject dialog = _GetDialog("DialogOrderLine");
		if(dialog != null)
		{
			dialog.GetComponent<OrderLineDialog>().SetOrderLineDialog(ShopLineManager.sInstance);
		}
	}

	/// <summary>
	/// Starts a camera glide that ends by opening popup; t is the first step of the lerp fraction
	/// and shrinks each frame.
	/// </summary>
	static void SetMoveCameraInfo(GameObject popup, Vector3 startPos, Vector3 goalPos, float t = 0.1f)
	{
		m_OpenPopup = popup;
		m_CameraStartPos = startPos;
		m_CameraGoalPos = goalPos;
		m_AddTime = t;
		m_MoveCameraFlag = true;
	}

	/// <summary>
	/// Each frame adds the current step to the lerp fraction and shrinks the step by 10%. With the
	/// default 0.1 the fraction reaches about 0.815 after 16 frames, which ends the glide before
	/// the camera has travelled all the way to the goal.
	/// </summary>
	void MoveCamera()
	{
		m_CameraDeltaTime += m_AddTime;
		m_AddTime *= 0.9f;
		GameController.sInstance.m_MainCamera.transform.localPosition = Vector3.Lerp(m_CameraStartPos, m_CameraGoalPos, m_CameraDeltaTime);
		if (m_CameraDeltaTime > 0.8f)
		{
			//--- カメラがターゲットに移動し終わったら、ポップアップを表示 ---
			m_MoveCameraFlag = false;
			m_CameraDeltaTime = 0f;
			m_AddTime = 0f;

			// The selected object's position goes world to screen through the main camera, then
			// screen to world through the UI camera, so the popup sits over the object.
			Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(GameController.sInstance.m_MainCamera.WorldToScreenPoint(m_SelectedObj.transform.position));

			GameObject popup = m_OpenPopup;
			popup.SetActive(true);
			// The popup is shifted 150 units left and pushed to z -500.
			popup.transform.position = new Vector3(screenPos.x - 150f, screenPos.y, -500f);

			Animation animation = popup.GetComponent<Animation>();
			animation.Play("OpenPopUp");

			//--- ポップアップの子供のスプライトを全て表示 ---
			foreach (Transform child in popup.transform)
			{
				child.gameObject.SetActive(true);
				//--- ポップアップのかごを表示状況に応じて（収穫）---
				if (child.name == "BASKET")
				{
					// The basket child follows the harvest flag from the last animal popup open.
					child.gameObject.SetActive(sInstance.m_HarvestFlag);
				}

				//--- ポップアップのテキストを更新する ---
				if (m_OpenPopup.name != "SicklePopUp"
					&& m_OpenPopup.name != "TreePopUp"
					&& m_OpenPopup.name != "AnimalPopUp"
					&& m_OpenPopup.name != "PickaxPopUp"
					&& child.name != "Bg")
				{
					// For popups other than the four listed, every child except "Bg" is parsed as
					// an ItemList name; a child with any other name makes Enum.Parse throw.
					SetHarvestItemCount((ItemList)Enum.Parse(typeof(ItemList), child.name));
				}
			}
		}
	}

	/// <summary>
	/// Opens the shutter menu through ShutterParentManager with the normal shutter type.
	/// </summary>
	public static void OpenShutter(bool afterPermit=false)
	{
		ShutterParentManager.sInstance.AutoOpen( afterPermit , ShutterParentManager.ShutterType.NORMAL );
	}

	public static void CloseShutter(bool afterPermit=true)
	{
		// The shutter is left alone when this component is missing or while the facility UI
		// reports itself active.
		if( sInstance != null && ! ProcessingFacilityUI2.isActive(false) )
			ShutterParentManager.sInstance.AutoClose( afterPermit );
	}

    //共通するシャッター内画像は拡張版
    public static void HarvestPopUpOpen(Vector3 position)
    {
        // Shows the harvest popup, lets its helper adjust which items appear, refreshes each item
        // counter, places it at the tapped screen position and tells the tutorial.
        var popup = sInstance.m_HarvestPopUp;
        popup.SetActive(true);

		HarvestPopUpHelper harvestHelper = popup.GetComponent<HarvestPopUpHelper>();
		if( harvestHelper!=null )
		{
			harvestHelper.SetUI();
		}

		// Only children whose names resolve to an item get a counter refresh; other children are
		// skipped.
		foreach (Transform child in popup.transform)
		{
			ItemListParam.InnerClass outIc;
			if(GameController.TryGetItemByName(child.name, out outIc))
			{
				SetHarvestItemCount(outIc.ObjectName);
			}
		}

		// position is a screen position; it is converted through the UI camera and the popup keeps
		// its own z.
		Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
        popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

        Animation animation = popup.GetComponent<Animation>();
        animation.Play("OpenPopUp");

        TutorialController.OnPopUpOpen( Tutorial.PopupType.HARVEST );
    }

    /// <summary>
    /// Hides the harvest popup and tells the tutorial it closed.
    /// </summary>
    public static void HarvestPopUpClose()
    {
        var popup = sInstance.m_HarvestPopUp;
        popup.SetActive(false);

        TutorialController.OnPopUpClose( Tutorial.PopupType.HARVEST );
    }

    /// <summary>
    /// Same open sequence as the harvest popup, for flower beds, without a tutorial notice.
    /// </summary>
    public static void FlowerBedPopUpOpen(Vector3 position)
    {
        var popup = sInstance.m_FlowerBedPopUp;
        popup.SetActive(true);

		FlowerBedPopUpHelper flowerBedHelper = popup.GetComponent<FlowerBedPopUpHelper>();
		if( flowerBedHelper != null )
		{
			flowerBedHelper.SetUI();
		}

		foreach (Transform child in popup.transform)
		{
			ItemListParam.InnerClass outIc;
			if(GameController.TryGetItemByName(child.name, out outIc))
			{
				SetFlowerBedItemCount(outIc.ObjectName);
			}
		}

		Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
        popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

        Animation animation = popup.GetComponent<Animation>();
		animation.Play("OpenPopUp");
    }

    /// <summary>
    /// Hiding is all that is needed; counters are refreshed on the next open.
    /// </summary>
    public static void FlowerBedPopUpClose()
    {
        var popup = sInstance.m_FlowerBedPopUp;
        popup.SetActive(false);
    }

    /// <summary>
    /// Same open sequence as the flower bed popup, for explorer tools.
    /// </summary>
    public static void ExplorerPopUpOpen(Vector3 position)
    {
        var popup = sInstance.m_ExplorerPopUp;
        popup.SetActive(true);

        ExplorerPopUpHelper flowerBedHelper = popup.GetComponent<ExplorerPopUpHelper>();
        if (flowerBedHelper != null)
        {
            flowerBedHelper.SetUI();
        }

        foreach (Transform child in popup.transform)
        {
            ItemListParam.InnerClass outIc;
            if (GameController.TryGetItemByName(child.name, out outIc))
            {
                SetExplorerToolItemCount(outIc.ObjectName);
            }
        }

        Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
        popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

        Animation animation = popup.GetComponent<Animation>();
        animation.Play("OpenPopUp");
    }

    public static void ExplorerPopUpClose()
    {
        var popup = sInstance.m_ExplorerPopUp;
        popup.SetActive(false);
    }

    /// <summary>
    /// The fishery popup is shown by its FisheryBoatDialog rather than activated here; nothing
    /// happens if that component is missing.
    /// </summary>
    public static void FisheryPopUpOpen()
    {
        var popup = sInstance.m_FisheryPopUp;
        var dialog = popup.GetComponent<FisheryBoatDialog>();
        if (dialog != null)
        {
            dialog.SetDialog(true);
        }
    }

    /// <summary>
    /// Closes through FisheryBoatDialog's static instance, which AllPopUpClose relies on being
    /// present.
    /// </summary>
    public static void FisheryPopUpClose()
    {
        FisheryBoatDialog.sInstance.CloseUI();
    }

    /// <summary>
    /// The fishery result works the same way through FisheryResultDialog.
    /// </summary>
    public static void FisheryResultDialogOpen()
    {
        var popup = sInstance.m_FisheryResultPopUp;
        var dialog = popup.GetComponent<FisheryResultDialog>();
        if (dialog != null)
        {
            dialog.SetDialog(true);
        }
    }

    public static void FisheryResultDialogClose()
    {
        FisheryResultDialog.sInstance.CloseUI();
    }

    //--- 以下各専用 ---
    public static void AnimalPopUpOpen(Vector3 position,bool harvest, int domesticId, GameObject hitObj)
	{
		// Shows the animal popup for the tapped object, links the popup to the animal's manager
		// and shows the feed item and its count.
		var popup = sInstance.m_AnimalPopUp;
		popup.SetActive(true);

		// Children are re-enabled because AnimalPopUpPartActiveNon may have hidden them on a
		// previous use.
		foreach (Transform child in popup.transform)
		{
			child.gameObject.SetActive(true);
		}

		Transform par = popup.transform.FindChild("Dialog");
		Transform child2 = popup.transform.FindChild("Dialog/Counter/Count");

		if(par != null && child2 != null) {
			exSprite img = par.GetComponent<exSprite>();
			TextMeshHelper resultCost = child2.GetComponent<TextMeshHelper>();
			AnimalPopUp animalPopUp = popup.GetComponent<AnimalPopUp>();

			if(img != null && resultCost != null) {
				ItemList indexItem = ItemList.NONE;
				// Tapping an animal takes the manager from its grandparent; tapping the building
				// takes it from the building itself. Chickens eat WHEAT, bees ASTRAGALUS, cows
				// CORN, pigs CARROT; any other name leaves the item as NONE and shows nothing.
				switch (hitObj.name)
				{
					case "CHICKEN":
					case "CHICKENCOOP":
						if(hitObj.name == "CHICKEN")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.parent.parent.GetComponent<DomesticAnimalManager>();
						}
						else if(hitObj.name == "CHICKENCOOP")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.GetComponent<DomesticAnimalManager>();
						}
						indexItem = ItemList.WHEAT;
						break;

					case "BEE":
					case "APIARY":
						if(hitObj.name == "BEE")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.parent.parent.GetComponent<DomesticAnimalManager>();
						}
						else if(hitObj.name == "APIARY")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.GetComponent<DomesticAnimalManager>();
						}
						indexItem = ItemList.ASTRAGALUS;
						break;

					case "COW":
					case "COWPASTURE":
						if(hitObj.name == "COW")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.parent.parent.GetComponent<DomesticAnimalManager>();
						}
						else if(hitObj.name == "COWPASTURE")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.GetComponent<DomesticAnimalManager>();
						}
						indexItem = ItemList.CORN;
						break;

					case "PIG":
					case "PIGPEN":
						if(hitObj.name == "PIG")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.parent.parent.GetComponent<DomesticAnimalManager>();
						}
						else if(hitObj.name == "PIGPEN")
						{
							animalPopUp.m_DomesticAnimalManager = hitObj.transform.GetComponent<DomesticAnimalManager>();
						}
						indexItem = ItemList.CARROT;
						break;
				}

				// The count is written once as a plain number and then again by SetAnimalItemCount
				// with the "999+" cap and width rule.
				if( indexItem != ItemList.NONE ) {
					resultCost.SetText(PlayerController.GetItemCount(indexItem).ToString());
					SetAnimalItemCount(indexItem);

					SpriteUtility.SetItemSprite(img, indexItem, ItemMaterialType.Default);
					img.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
				}
			}
		}
		// The "Dialog" child's position and scale are reset on every open, and par must exist
		// here.
		par.localPosition = new Vector3(-110f, 110f, -1f);
		par.localScale = Vector3.one;

		Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
		popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

		Animation animation = popup.GetComponent<Animation>();
		animation.Play("OpenPopUp");
		// Stored for MoveCamera, which shows the "BASKET" child only when this is true.
		sInstance.m_HarvestFlag = harvest;

		TutorialController.OnPopUpOpen( Tutorial.PopupType.ANIMAL , hitObj.name );
	}

    /// <summary>
    /// Hides the animal popup and tells the tutorial it closed.
    /// </summary>
    public static void AnimalPopUpClose()
    {
        GameObject popup = sInstance.m_AnimalPopUp;
        popup.SetActive(false);

        TutorialController.OnPopUpClose( Tutorial.PopupType.ANIMAL );
    }

    /// <summary>
    /// タッチしている建物以外をポップアップさせる。
    /// </summary>
    /// <param name="hitobj">Hitobj.</param>
    public static void AnimalPopUpPartActiveNon(GameObject hitobj)
    {
        // Hides every child of the animal popup except hitobj, leaving only the touched item
        // visible.
        foreach (Transform child in sInstance.m_AnimalPopUp.transform)
        {
            if (child.gameObject != hitobj)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// タッチしている建物以外をポップアップさせる。
    /// </summary>
    /// <param name="hitobj">Hitobj.</param>
    public static void HarvestPopUpPartActiveNon(GameObject hitobj)
    {
        // Same as the animal version, for the harvest popup.
        foreach (Transform child in sInstance.m_HarvestPopUp.transform)
        {
            if (child.gameObject != hitobj)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// タッチしている建物以外をポップアップさせる。
    /// </summary>
    /// <param name="hitobj">Hitobj.</param>
    public static void FlowerBedPopUpPartActiveNon(GameObject hitobj)
    {
        // Same as the animal version, for the flower bed popup.
        foreach (Transform child in sInstance.m_FlowerBedPopUp.transform)
        {
            if (child.gameObject != hitobj)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// タッチしている建物以外をポップアップさせる。
    /// </summary>
    /// <param name="hitobj">Hitobj.</param>
    public static void ExplorerPopUpPartActiveNon(GameObject hitobj)
    {
        // Same as the animal version, for the explorer popup.
        foreach (Transform child in sInstance.m_ExplorerPopUp.transform)
        {
            if (child.gameObject != hitobj)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    //--- 木専用解放処理 ---

    public static void TreePopUpOpen(Vector3 position)
	{
		// The tree popup has no counters; it is placed at the screen position, animated and
		// reported to the tutorial.
		var popup = sInstance.m_TreePopUp;
		popup.SetActive(true);
		Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
		popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

		Animation animation = popup.GetComponent<Animation>();
		animation.Play("OpenPopUp");
        TutorialController.OnPopUpOpen( Tutorial.PopupType.TREE );
	}

	/// <summary>
	/// Hides the tree popup and restores the watering can's local position and scale, so the next
	/// open starts from the same layout.
	/// </summary>
	public static void TreePopUpClose()
	{
		GameObject popup = sInstance.m_TreePopUp;
		popup.SetActive ( false );

        Transform child = sInstance.m_TreePopUp.transform.FindChild("WateringCan");
        if (child != null)
        {
            child.localPosition = new Vector3(-150f, 140f, -1f);
            child.localScale = Vector3.one;
        }

        TutorialController.OnPopUpClose( Tutorial.PopupType.TREE );
	}

	/// <summary>
	/// タッチしている建物以外をポップアップさせる。
	/// </summary>
	/// <param name="hitobj">Hitobj.</param>
	public static void TreePopUpPartActiveNon(GameObject hitobj)
	{
		// Same as the other PartActiveNon helpers, for the tree popup.
		foreach (Transform child in sInstance.m_TreePopUp.transform)
		{
			if (child.gameObject != hitobj)
			{
				child.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Refreshes the axe count before showing and resets the axe's scale so it is not left at a
	/// previous scale.
	/// </summary>
	public static void AXPopUpOpen(Vector3 position)
    {
		var popup = sInstance.m_AXPopUp;
        popup.SetActive(true);
		SetAXCount();

		// ScaleModeに対応させる。
		popup.transform.FindChild("AX").localScale = Vector3.one;

        Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
        popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

        Animation animation = popup.GetComponent<Animation>();
        animation.Play("OpenPopUp");

        TutorialController.OnPopUpOpen( Tutorial.PopupType.AX );
    }

	/// <summary>
	/// Writes the axe count, capped as "999+", and sets the counter width with the same rule as the
	/// other counters.
	/// </summary>
	public static void SetAXCount()
	{
		TextMeshHelper itemCount = sInstance.m_AXPopUp.transform.FindChild("AX/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(ItemList.AX);
		itemCount.SetText( GetItemCountText( itemNum ) );

		exSpriteBorder border = sInstance.m_AXPopUp.transform.FindChild("AX/Counter").GetComponent<exSpriteBorder>();

		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}

	/// <summary>
	/// Restores the axe's local position and scale on close, the same as the watering can does for
	/// trees.
	/// </summary>
	public static void AXPopUpClose()
	{
		GameObject popup = sInstance.m_AXPopUp;
		popup.SetActive ( false );

		Transform child = sInstance.m_AXPopUp.transform.FindChild("AX");
		if (child != null)
		{
			child.localPosition = new Vector3(-140f, 130f, -1f);
			child.localScale = Vector3.one;
		}

        TutorialController.OnPopUpClose( Tutorial.PopupType.AX );
	}

	/// <summary>
	/// タッチしている建物以外をポップアップさせる。
	/// </summary>
	/// <param name="hitobj">Hitobj.</param>
	public static void AXPopUpPartActiveNon(GameObject hitobj)
	{
		// Same as the other PartActiveNon helpers, for the axe popup.
		foreach (Transform child in sInstance.m_AXPopUp.transform)
		{
			if (child.gameObject != hitobj)
			{
				child.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Same sequence as the axe popup, for the pickaxe.
	/// </summary>
	public static void PickaxPopUpOpen(Vector3 position)
    {
		var popup = sInstance.m_PickaxPopUp;
        popup.SetActive(true);
		SetPickaxCount ();

		// ScaleModeに対応させる。
		popup.transform.FindChild("PICKAX").localScale = Vector3.one;

        Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
        popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

        Animation animation = popup.GetComponent<Animation>();
        animation.Play("OpenPopUp");

        TutorialController.OnPopUpOpen( Tutorial.PopupType.PICKAXE );
    }

	/// <summary>
	/// Pickaxe counter, same cap and width rule.
	/// </summary>
	public static void SetPickaxCount()
	{
		TextMeshHelper itemCount = sInstance.m_PickaxPopUp.transform.FindChild("PICKAX/Counter/Count").GetComponent<TextMeshHelper>();
		int itemNum = PlayerController.GetItemCount(ItemList.PICKAX);
		itemCount.SetText( GetItemCountText( itemNum ) );

		exSpriteBorder border = sInstance.m_PickaxPopUp.transform.FindChild("PICKAX/Counter").GetComponent<exSpriteBorder>();

		//表示桁数によって、背景の横幅を変更する
		border.width = (itemNum <= 99 ? (itemNum <= 999 ? 70 : 100) : 90);
	}

	/// <summary>
	/// Unlike the axe, the pickaxe's position is not restored on close.
	/// </summary>
	public static void PickaxPopUpClose()
	{
		GameObject popup = sInstance.m_PickaxPopUp;
		popup.SetActive ( false );
        TutorialController.OnPopUpClose( Tutorial.PopupType.PICKAXE );
	}

	/// <summary>
	/// タッチしている建物以外をポップアップさせる。
	/// </summary>
	/// <param name="hitobj">Hitobj.</param>
	public static void PickaxPopUpPartActiveNon(GameObject hitobj)
	{
		// Same as the other PartActiveNon helpers, for the pickaxe popup.
		foreach (Transform child in sInstance.m_PickaxPopUp.transform)
		{
			if (child.gameObject != hitobj)
			{
				child.gameObject.SetActive (false);
			}
		}
	}

	//釣りポップアップを表示
	public static void FishingBaitPopUpOpen(Vector3 position)
	{
		// The bait popup comes through _GetDialog, so it is loaded from Resources on first use;
		// only children tagged "UIObject" get their scale reset.
		GameObject popup = _GetDialog( "FishingBaitPopUp" );
		popup.SetActive ( true );
		SetBaitCount ();

		foreach( Transform child in popup.transform )
		{
			// ScaleModeに対応させる。
			if( child.tag == "UIObject" )
				child.localScale = Vector3.one;
		}

		Vector3 screenPos = sInstance.m_UICamera.ScreenToWorldPoint(position);
		popup.transform.position = new Vector3(screenPos.x, screenPos.y, popup.transform.position.z);

		Animation animation = popup.GetComponent<Animation>();
		animation.Play("OpenPopUp");
	}

	/// <summary>
	/// Both connect-method helpers open their dialog with the standard clip and no extra setup.
	/// </summary>
	public static void OpenConnectMethodMeowing()
	{
		var dialog = _GetDialog( "DialogConnectMethodMeowing" );
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}
	}

	public static void OpenConnectMethodLINE()
	{
		var dialog = _GetDialog( "DialogConnectMethodLINE" );
		if( dialog != null )
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog" , dialog.GetComponent<DialogBase>());
		}

	}

	//釣りポップアップのベイト数数値を設定
	public static void SetBaitCount()
	{
	}

	//釣りポップアップを非表示
	public static void FishingBaitPopUpClose()
	{
		// Assumes the bait popup can be found; a null result throws here.
		GameObject popup = _GetDialog( "FishingBaitPopUp" );
		popup.SetActive ( false );
	}

	/// <summary>
	/// Places the plate at a world position before filling it in for the character and showing it;
	/// reading NamePlate may create it.
	/// </summary>
	public void NamePlateActiveOn(Character character, Vector3 position)
	{
		NamePlate.transform.position = position;
		
		NamePlate.SetUpUI( character );
		NamePlate.gameObject.SetActive(true);
	}

	// 成長ゲージのアクティブを切り替える関数
	public static void GrowMeterActiveOn(FieldManager farm, Vector3 position)
	{
		// Every GrowMeterActiveOn overload follows the same order: move the shared meter, empty
		// its bar, clear its previous target via ResetManager, attach the new target, show it and
		// start counting.
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.Farm = farm;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		// Crops use the meter's own Apply with a size of 75, then record the growing item as the
		// target.
		grow.Apply(farm.m_GrowItem, 75f);
		grow.m_TargetItem = farm.m_GrowItem;
	}

	// 成長ゲージのアクティブを切り替える関数
	public static void GrowMeterActiveOn(FlowerBedManager flowerBed, Vector3 position)
	{
		// Flower beds use the same steps as fields, with the bed's growing item.
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.m_FlowerBed = flowerBed;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		grow.Apply(flowerBed.m_GrowItem, 75f);
		grow.m_TargetItem = flowerBed.m_GrowItem;
	}

	public static void GrowMeterActiveOn(ExplorerManager explorer, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.m_Explorer = explorer;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		// Explorer targets set the icon directly, scaled so its longer side is 75 units, instead
		// of calling Apply.
		SetItemSpriteAutoScale(grow.m_CropImages, explorer.m_ExplorerItem, 75f);
		grow.m_TargetItem = explorer.m_ExplorerItem;
	}

	/// <summary>
	/// The fishery item comes from FisheryManager's static instance, not from the passed fishery.
	/// </summary>
	public static void GrowMeterActiveOn(FisheryManager fishery, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.m_Fishery = fishery;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		SetItemSpriteAutoScale(grow.m_CropImages, FisheryManager.sInstance.GetUsingItem(), 75f);
		grow.m_TargetItem = FisheryManager.sInstance.GetUsingItem();
	}

	public static void GrowMeterActiveOn(AnimalManager animal, Vector3 position, string state)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.Animal = animal;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		// "NONE" hides the meter again right after showing it, but the item is still applied;
		// "FINISH" replaces the timer text.
		if (state == "NONE")
		{
			grow.gameObject.SetActive(false);
		}
		else if (state == "FINISH")
		{
			grow.m_Timer.text = "READY TO COLLECT";
		}

		grow.Apply((ItemList)animal.m_GrowItem, 75f);
		grow.m_TargetItem = (ItemList)animal.m_GrowItem;
	}

	/// <summary>
	/// Trees use Apply with the tree's growing item cast to ItemList.
	/// </summary>
	public static void GrowMeterActiveOn(TreeManager tree, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.Tree = tree;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		grow.Apply((ItemList)tree.m_GrowItem, 75f);
		grow.m_TargetItem = (ItemList)tree.m_GrowItem;
	}

	public static void GrowMeterActiveOn(ProcessingFacilityManager facility, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.Facility = facility;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		// The facility's object name must be an ItemList name, or Enum.Parse throws.
		var item = (ItemList)Enum.Parse(typeof(ItemList), facility.name);
		grow.Apply(item, 75f);
		grow.m_TargetItem = item;
	}

	/// <summary>
	/// Same name rule for amusement buildings.
	/// </summary>
	public static void GrowMeterActiveOn(AmuseBuildingManager amuse, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.m_Amuse = amuse;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		var item = (ItemList)Enum.Parse(typeof(ItemList), amuse.name);
		grow.Apply(item, 75f);
		grow.m_TargetItem = item;
	}

	/// <summary>
	/// Field extensions show a fixed signboard sprite name instead of an item.
	/// </summary>
	public static void GrowMeterActiveOn(ExtendFieldManager extend, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.Extend = extend;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		var sprite = grow.m_CropImages;
		grow.Apply("kanban", 75f);
	}

	/// <summary>
	/// Fishery-type buildings get their own signboard; every other type uses the standard one.
	/// </summary>
	public static void GrowMeterActiveOn(ExtendBuildingObject extendBuilding, Vector3 position)
	{
		GrowMeter grow = sInstance.m_GrowMeter;
		grow.transform.position = position;
		grow.m_Meter.scale = new Vector2(0, 1);
		grow.ResetManager();
		grow.ExtendBuilding = extendBuilding;
		grow.gameObject.SetActive(true);
		grow.CountFlag = true;
		switch(extendBuilding.BuildingType) 
		{ 
			case ExtendBuildingObject.ExtendBuildingType.FISHERY:
				grow.Apply("pelagickanban", 75f);
				break;
			case ExtendBuildingObject.ExtendBuildingType.NORMAL:
			default:
				grow.Apply("kanban", 75f);
				break;
		}
	}

	/// <summary>
	/// Reading NamePlate creates the plate if it does not exist yet, so hiding may first
	/// instantiate it.
	/// </summary>
	public void HideUINamePlate()
	{
		NamePlate.gameObject.SetActive(false);
	}

	public static void GrowMeterActiveOff()
	{
		sInstance.m_GrowMeter.gameObject.SetActive(false);
	}

	// ==========================================
	// 加工施設関連

	private ProcessingFacilityUI2 GetFacilityPopup()
	{
		// Creates the facility popup from "Dialog/FacilityPopUp" under "UI" on first call, keeping
		// the prefab's local position, and caches its component; returns null if the UI root or
		// prefab is missing.
		if( m_ProcessingFacilityUI == null )
		{
			GameObject ui = GameObject.Find("UI");
			if (ui == null)
			{
				return null;
			}

			UnityEngine.Object actHelp = Resources.Load("Dialog/FacilityPopUp");
			if( actHelp == null )
			{
				return null;
			}

			GameObject ps = Instantiate(actHelp) as GameObject;
			if (ps == null)
			{
				return null;
			}

			Vector3 defPos = ps.transform.localPosition;
			ps.transform.parent = ui.transform;
			ps.transform.localPosition = defPos;
			ps.name = "FacilityPopUp";

			m_ProcessingFacilityUI = ps.GetComponent<ProcessingFacilityUI2>();
		}

		return m_ProcessingFacilityUI;
	}

	/// <summary>
	/// Opens the facility UI for this facility and tells the tutorial which facility it is.
	/// </summary>
	public static void SetFacility( ProcessingFacilityManager facility )
	{
		ProcessingFacilityUI2.sInstance.OpenUI(facility);
        TutorialController.OnPopUpOpen( Tutorial.PopupType.FACILITY , facility.name );
	}

	/// <summary>
	/// Closes the facility UI only when it reports itself active.
	/// </summary>
	public static void CloseFacility()
	{
		if( ProcessingFacilityUI2.isActive( true ) )
		{
			ProcessingFacilityUI2.sInstance.CloseUI();
		}
	}

	/// <summary>
	/// Closes the facility UI only if it is showing this facility, so closing one facility does not
	/// close another's UI.
	/// </summary>
	public static void CloseMineFacilityUI( ProcessingFacilityManager facility )
	{
		var fui = ProcessingFacilityUI2.sInstance;

		if( fui.m_FacilityManager == facility )
		{
			fui.CloseUI();
		}
	}

	/// <summary>
	/// Reserve slots are updated only when the UI shows this manager.
	/// </summary>
	public static void SetFacilityReserve(List<ItemList> items, ProcessingFacilityManager manager)
	{
		var fui = ProcessingFacilityUI2.sInstance;

		if( manager == fui.m_FacilityManager )
		{
			fui.SetReserveSpace(items);
		}
	}
	// 加工施設終
	// ==========================================

	public static void OpenFishingFightUI()
	{
		// The fishing fight helpers forward to FishingFightUI's static instance.
		FishingFightUI.sInstance.OpenUI();
	}

	/// <summary>
	/// Opens or closes the fight UI, then tells FishingController to show the default UI when
	/// fighting is off and hide it when on.
	/// </summary>
	public static void SetFishingUI(bool enable, bool ignoreShutter = false)
	{
		if (enable) {
			OpenFishingFightUI();
		} else {
			CloseFishingFightUI();
		}

		FishingController.sInstance.SetDefaultUIView(!enable, ignoreShutter);
	}

	/// <summary>
	/// Closes the fight UI through its static instance.
	/// </summary>
	public static void CloseFishingFightUI()
	{
		FishingFightUI.sInstance.CloseUI();
	}

	//gaugeの開閉
	public static void OpenFishingFightGauge()
	{
		// The gauge open and close helpers also forward to FishingFightUI's static instance.
		FishingFightUI.sInstance.OpenFightGauge();
	}

	public static void CloseFishingFightGauge()
	{
		FishingFightUI.sInstance.CloseFightGauge();
	}

	/// <summary>
	/// The backing instance field is checked first, so nothing is closed when no result UI exists.
	/// </summary>
	public static void CloseFishingResult()
	{
		if (FishingResultUI._sInstance != null)
		{
			FishingResultUI.sInstance.CloseUI();
		}
	}

	/// <summary>
	/// Same existence check for the rod popup.
	/// </summary>
	public static void CloseFishingRodPopup()
	{
		if (FishingRodDialog._sInstance != null)
		{
			FishingRodDialog.sInstance.CloseUI();
		}
	}

	/// <summary>
	/// Opens the rod reward dialog with its own clip and hands it the rod and callback.
	/// </summary>
	public static void OpenGetFishingRodDialog(ItemList item, System.Action callback = null)
	{
		var dialog = _GetDialog("DialogGetFishingRod");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenGetFishingRodDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<GetFishingRodDialog>().SetUp(item, callback);
		}
	}

	/// <summary>
	/// The rod, fish dictionary and hint helpers open their dialog with the standard clip.
	/// </summary>
	public static void OpenFishingRodDialog()
	{
		var dialog = _GetDialog("DialogFishingRod");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
		}
	}

	public static void OpenFishDictionaryDialog()
	{
		var dialog = _GetDialog("DialogFishDictionary");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
		}
	}

	/// <summary>
	/// The hint dialog is told which hint type to show.
	/// </summary>
	public static void OpenDialogRodHint(RodHintType type)
	{
		var dialog = _GetDialog("DialogRodHint");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<RodHintDialog>().Setup(type);
		}
	}

	/// <summary>
	/// The detail dialog is set up with the fish item.
	/// </summary>
	public static void OpenDialogFishDictionaryDetail(ItemList item)
	{
		var dialog = _GetDialog("DialogFishDictionaryDetail");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<FishDictionaryDetailDialog>().Setup(item);
		}
	}

	//--- 閉じる(共通部分。各個に触らなくてイイ様に) ---
	public static void AllPopUpClose()
	{
		// Closes every tap popup, the grow meter, the name plate, the facility UI, the shutter and
		// the fishing result and rod popups. It goes through sInstance and static UI instances, so
		// those must exist.
		HarvestPopUpClose();
		FlowerBedPopUpClose();
		ExplorerPopUpClose();
        FisheryPopUpClose();
		GrowMeterActiveOff();
		sInstance.HideUINamePlate();
		CloseFacility();
		AnimalPopUpClose();
		TreePopUpClose();
		PickaxPopUpClose();
		AXPopUpClose();
		CloseShutter();
		CloseFishingResult();
		CloseFishingRodPopup();

		// Popups registered through RegisterPopup are closed last.
		if( sInstance != null )
			sInstance._ClosePopups();
	}

	/// <summary>
	/// In a scene with this component its own panel is toggled; during boot, BootController's
	/// network icon is used. Either way, WebRequest must allow the connecting panel.
	/// </summary>
	public static void SetNetworkConnectPanel(bool visible)
	{
		if (sInstance != null)
		{
			if (WebRequest.sInstance.m_VisibleConnectingPanel) {
				sInstance.m_NetworkConnectPanel.SetActive(visible);
			}
		}
		else if(BootController.sInstance != null && BootController.sInstance.NetWorkIcon != null)
		{
			if (WebRequest.sInstance.m_VisibleConnectingPanel) {
				BootController.sInstance.NetWorkIcon.SetActive(visible);
			}
		}
	}

	//--- 移動ボタンを開く ---
	public static void OpenObjectMoveAssistButtons(Vector3 position,int sideDiamond, GameObject targetObj, bool purchaseFlag)
	{
		// Places the move buttons over the object, shows them and picks a button pattern from the
		// purchase state and the object's shop type.
		MoveObjectMoveAssistButtons(position);
		sInstance.m_ObjectMoveAssistButtons.gameObject.SetActive(true);

		//--- 下の判定で使用する変数の初期化 ---
		//--- 目的：準備した関数で表示ボタンを切り替える ---
		int outObjectType=0;
		// The object's type number indexes the item parameter list to find its shop type.
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;
		ObjectManager objectManager = targetObj.GetComponent<ObjectManager>();
		ItemList outItemList = ItemList.NONE;

		// Objects without an ObjectManager keep whatever pattern the buttons had before.
		if(objectManager != null)
		{
			outObjectType = objectManager.m_ObjectType;
			sInstance.m_ObjectMoveAssistButtons.SetTargetObject(targetObj);

			//--- 購入系 ---
			if (purchaseFlag
			    || TouchController.sInstance.GetRepositFlag())
			{
				// Purchasing or repositioning wins over the shop type.
				sInstance.m_ObjectMoveAssistButtons.PurchasePattern();
			}
			    //--- 設置移動系 ---
			else if (itemListParam.Param[outObjectType].ShopType == ShopType.DECORATION
			         || itemListParam.Param[outObjectType].ShopType == ShopType.SEASON
			         || itemListParam.Param[outObjectType].ShopType == ShopType.NONSEASON)
			{
				// Decoration, seasonal and non-seasonal objects get the decoration move buttons.
				sInstance.m_ObjectMoveAssistButtons.MoveDecoPattern();
			}
			else if ((itemListParam.Param[outObjectType].ShopType != ShopType.DECORATION
			          && itemListParam.Param[outObjectType].ShopType != ShopType.SEASON)
			         || itemListParam.Param[outObjectType].ShopType != ShopType.NONSEASON)
			{
				// Any other shop type reaches this branch and gets the non-decoration pattern.
				sInstance.m_ObjectMoveAssistButtons.MoveNonDecoPattern();
			}
		}

		Transform movePar = sInstance.m_ObjectMoveAssistButtons.transform.FindChild("ButtonsParent");
		if(movePar != null) {
			// オペランドによる移動コードへの変更。
			// この簡略化はバージョンに依存しますが、ボタンの数がかわることはちょくちょくあると思われます。
			// 一方、この関数は引数一つで画面位置を決めれず外部要因に依存した間抜けコードを作成しなければならず、
			// ボタンの増減に対する耐性が低い構造を減らすため、この手法を取っています。
			float bias = 0f;
            // sideDiamond values 1, 4 and 9 lower the button row by 50 units; any other value
            // leaves it at 0.
            switch (sideDiamond)
			{
				case 1:
				case 4:
				case 9:
					bias = -50f;
					break;
			}
			movePar.transform.localPosition = new Vector3(0f, bias, 0f);
		}

		sInstance.m_ObjectMoveAssistButtons.GetComponent<Animation>().Play("OpenPopUp");
	}

	//--- 移動ボタンを閉じる ---
	public static void CloseObjectMoveAssistButtons()
	{
		// Hides the move buttons; their target object and pattern stay set.
		sInstance.m_ObjectMoveAssistButtons.gameObject.SetActive(false);
	}

	//--- 移動ボタンを設置位置に移動する ---
	public static void MoveObjectMoveAssistButtons(Vector3 position)
	{
		// World position goes to screen through the main camera and back to world through the UI
		// camera; the buttons keep their z.
		Vector2 screenPos = GameController.sInstance.m_MainCamera.WorldToScreenPoint(position);
		Vector2 renew = sInstance.m_UICamera.ScreenToWorldPoint(screenPos);

            sInstance.m_ObjectMoveAssistButtons.transform.position = new Vector3(renew.x, renew.y,
                                                                                 sInstance.m_ObjectMoveAssistButtons.transform.position.z);
	}

	/**********
	 * 各ボタンバッジ表示
	**********/
	public static void ShopBadgeOn(int val, BadgeType type = BadgeType.NORMAL)
	{
		// Shows the count as badge text, without the "999+" cap.
		ShopBadgeOn(val.ToString(), type);
	}

	/// <summary>
	/// Hides every badge, then shows only the SNOOPY slot without text at the high position. The
	/// two helpers that follow do the same for their own slot.
	/// </summary>
	public static void ShopSnoopyBadgeOn()
	{
		foreach (var badge in sInstance.m_ShopBadges)
		{
			badge.badge.gameObject.SetActive(false);
		}

		sInstance.m_ShopBadges[(int)BadgeType.SNOOPY].badge.gameObject.SetActive(true);
		sInstance.m_ShopBadges[(int)BadgeType.SNOOPY].text.gameObject.SetActive(false);
		sInstance.m_ShopBadges[(int)BadgeType.SNOOPY].badge.transform.localPosition = sInstance.BADGE_POSITION_HIGH;
	}

	public static void ShopFunassyiBadgeOn()
	{
		foreach (var badge in sInstance.m_ShopBadges)
		{
			badge.badge.gameObject.SetActive(false);
		}

		sInstance.m_ShopBadges[(int)BadgeType.FUNASSYI].badge.gameObject.SetActive(true);
		sInstance.m_ShopBadges[(int)BadgeType.FUNASSYI].text.gameObject.SetActive(false);
		sInstance.m_ShopBadges[(int)BadgeType.FUNASSYI].badge.transform.localPosition = sInstance.BADGE_POSITION_HIGH;
	}

	public static void ShopPKidsBadgeOn()
	{
		foreach (var badge in sInstance.m_ShopBadges)
		{
			badge.badge.gameObject.SetActive(false);
		}

		sInstance.m_ShopBadges[(int)BadgeType.PKIDS].badge.gameObject.SetActive(true);
		sInstance.m_ShopBadges[(int)BadgeType.PKIDS].text.gameObject.SetActive(false);
		sInstance.m_ShopBadges[(int)BadgeType.PKIDS].badge.transform.localPosition = sInstance.BADGE_POSITION_HIGH;
	}

	/// <summary>
	/// Turns on the chosen badge with text, then stacks all badges: the first active one goes high,
	/// later active ones go low. If NORMAL and FISHING are both active, NORMAL is high and FISHING
	/// low.
	/// </summary>
	public static void ShopBadgeOn(string text, BadgeType type = BadgeType.NORMAL)
	{
		int numberOfShowBadge = 0;

		// Loops over every BadgeType value, so m_ShopBadges needs an entry for each one.
		for (int i = 0; i < Enum.GetNames(typeof(BadgeType)).Length; i++ )
		{
			if( i == (int)type )
			{
				sInstance.m_ShopBadges[i].badge.gameObject.SetActive(true);
				sInstance.m_ShopBadges[i].text.SetText(text);
			}
			// Position depends on how many active badges came before this one, so the check comes
			// before this badge is counted.
			if (numberOfShowBadge > 0)
			{
				sInstance.m_ShopBadges[i].badge.transform.localPosition = sInstance.BADGE_POSITION_LOW;
			}
			else
			{
				sInstance.m_ShopBadges[i].badge.transform.localPosition = sInstance.BADGE_POSITION_HIGH;
			}
			if (sInstance.m_ShopBadges[i].badge.gameObject.activeSelf)
				numberOfShowBadge++;
		}
	}

	//サムネイル画像とテキストボックス表示OFF
	public static void ShopBadgeOff(BadgeType type = BadgeType.NORMAL)
	{
		// Hides every badge whatever type is passed.
		foreach( var badge in sInstance.m_ShopBadges )
			badge.badge.gameObject.SetActive(false);
	}

	/// <summary>
	/// The flag is kept so the accessory copy UI knows whether to show the present button again.
	/// </summary>
	public static void SetPresentIconVisibility(bool visibility = false)
	{
		m_HasPresent = visibility;
		sInstance.m_PresentIcon.SetActive (m_HasPresent);
	}

	// スクリーンショットボタンの表示・非表示を切り替え
	public void ShowShareIcon(bool isShow)
	{
		// Shows or hides the share button.
		m_ScreenShotIcon.gameObject.SetActive(isShow);
	}

	public void UpdateActiveShareIcon()
	{
		// Marks the SNS share function unlocked when stored preferences already record it but it
		// is not yet unlocked.
		if (!FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER) && FunctionController.I.HasPrefsAccessorFunction(FunctionType.SNS_TWITTER))
		{
			FunctionController.I.AddUnlockedFunction(FunctionType.SNS_TWITTER);
		}

		// The share button shows only when the player's level has reached the unlock level, SNS
		// use is enabled in preferences and the function is unlocked.
		ShowShareIcon(
			((PlayerController.GetLevel() >= ScreenShotAction.TWEET_UNLOCK_LEVEL) && PrefsAccessor.GetUseSNS() && FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER))
		);
	}

	//--- パーティクルを安全に配置する ---
	public static void InstantiateParticle(GameObject prefab, Transform parent, Vector3 pos, float lifeTime)
	{
		// Instantiates under parent at the local position and, when the prefab has a OneShot,
		// gives it lifeTime.
		GameObject particle = Instantiate(prefab) as GameObject;
		particle.transform.parent = parent.transform;
		particle.transform.localPosition = pos;

		OneShot shot = particle.GetComponent<OneShot>();
		if (shot != null)
		{
			shot.SetOneShot(lifeTime);
		}
	}

	#region --- クラッカー ---
	/// <summary>
	/// Moves the crackers to the target's depth (or the default position), shows them and turns on
	/// emission for every child emitter.
	/// </summary>
	public void ShowClackerParticle (Transform obj = null)
	{
		m_Crackers.transform.localPosition = (obj != null) ? new Vector3(0, -40, obj.localPosition.z) : ClackerDefaultPosition;
		m_Crackers.gameObject.SetActive(true);
		foreach(Transform o in m_Crackers)
		{
			ParticleEmitter p = o.GetComponent<ParticleEmitter>();
			if (p != null)
			{
				p.emit = true;
			}
		}
	}

	/// <summary>
	/// Stops emission at once, then hides the group after a delay so emitted particles can finish.
	/// </summary>
	public void HideClackerParticle ()
	{
		foreach(Transform o in m_Crackers)
		{
			ParticleEmitter p = o.GetComponent<ParticleEmitter>();
			if (p != null)
			{
				p.emit = false;
			}
		}

		StartCoroutine(DelayHideClackerParticle());
	}

	/// <summary>
	/// After six seconds the group goes back to its default position and is hidden.
	/// </summary>
	private IEnumerator DelayHideClackerParticle ()
	{
		yield return new WaitForSeconds (6.0f);
		m_Crackers.transform.localPosition = ClackerDefaultPosition;
		m_Crackers.gameObject.SetActive(false);
	}

	/// <summary>
	/// True while any cracker emitter is still emitting; false when there is no instance.
	/// </summary>
	public static bool IsParticleEmitting ()
	{
		if (sInstance == null)
		{
			return false;
		}

		foreach(ParticleEmitter pricle in sInstance.m_Crackers.GetComponentsInChildren<ParticleEmitter>())
		{
			if (pricle.emit)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

    #region --- 漁業クラッカー ---
    /// <summary>
    /// Same cracker behavior for the fishery group, with its own default position.
    /// </summary>
    public void ShowFisheryClackerParticle(Transform obj = null)
    {
        m_FisheryCrackers.transform.localPosition = (obj != null) ? new Vector3(0, -40, obj.localPosition.z) : FisheryClackerDefaultPosition;
        m_FisheryCrackers.gameObject.SetActive(true);
        foreach(Transform o in m_FisheryCrackers)
        {
            ParticleEmitter p = o.GetComponent<ParticleEmitter>();
            if (p != null)
            {
                p.emit = true;
            }
        }
    }

    /// <summary>
    /// Stops the fishery emitters and hides the group after the same delay.
    /// </summary>
    public void HideFisheryClackerParticle()
    {
        foreach (Transform o in m_FisheryCrackers)
        {
            ParticleEmitter p = o.GetComponent<ParticleEmitter>();
            if (p != null)
            {
                p.emit = false;
            }
        }

        StartCoroutine(DelayHideFisheryClackerParticle());
    }

    private IEnumerator DelayHideFisheryClackerParticle()
    {
        yield return new WaitForSeconds(6.0f);
        m_FisheryCrackers.transform.localPosition = FisheryClackerDefaultPosition;
        m_FisheryCrackers.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same check for the fishery group.
    /// </summary>
    public static bool IsFisheryParticleEmitting()
    {
        if (sInstance == null)
        {
            return false;
        }

        foreach (ParticleEmitter pricle in sInstance.m_FisheryCrackers.GetComponentsInChildren<ParticleEmitter>())
        {
            if (pricle.emit)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    // アイコン画像をサイズに合わせて読み込む
    public void SetSpriteAutoScale(exSprite img , string guid , float scaleRate , exAtlas atlas = null)
	{
		// Sets the sprite by name from the given atlas, or the sprite's current atlas when none is
		// given, then scales it to fit.
		img.SetSprite( atlas != null ? atlas : img.atlas , guid );
		_SetSpriteScale(img , scaleRate);
	}
	/// <summary>
	/// Same as the name version, taking the sprite's index in the atlas.
	/// </summary>
	public void SetSpriteAutoScale(exSprite img , int index , float scaleRate , exAtlas atlas = null)
	{
		img.SetSprite( atlas != null ? atlas : img.atlas , index );
		_SetSpriteScale(img , scaleRate);
	}

	/// <summary>
	/// Scales evenly so the longer side becomes scaleRate: a 150 × 100 sprite with rate 75 gets
	/// scale 0.5.
	/// </summary>
	private static void _SetSpriteScale(exSprite sprite , float scaleRate)
	{
		float size =  scaleRate / Mathf.Max( sprite.width , sprite.height);
		sprite.scale = new Vector2( size , size );
	}

	/// <summary>
	/// Switches the sprite to async loading without auto load, cancels any pending load, sets the
	/// item sprite, scales it and then loads it with immediate priority.
	/// </summary>
	public static void SetItemSpriteAutoScale(exSprite img , ItemList item , float scaleRate)
	{
		img.loadAsync = true;
		img.dynamicAtlasAutoLoad = false;
		img.CancelLoad();
		SpriteUtility.SetItemSprite( img , item, ItemMaterialType.Default);
		_SetSpriteScale(img , scaleRate);
		// The load happens after scaling, so the scale uses the width and height known right after
		// the sprite is set.
		img.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
	}

	/// <summary>
	/// Same steps as the item version, with the sprite chosen by name.
	/// </summary>
	public static void SetItemSpriteAutoScaleFromName(exSprite img , string name , float scaleRate)
	{
		img.loadAsync = true;
		img.dynamicAtlasAutoLoad = false;
		img.CancelLoad();
		SpriteUtility.SetSpriteFromName( img , name, ItemMaterialType.Default);
		_SetSpriteScale(img , scaleRate);
		img.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.IMMEDIATELY);
	}
	//--- 所持数が999以上であれば、「999+」を返す ---
	public static string GetItemCountText(int count)
	{
		// Counts up to 999 are shown as is; from 1000 the text is "999+".
		return count <= 999 ? count.ToString() : "999+";
	}

	/// <summary>
	/// Runs the counting animation on this component, so the object must stay active while it runs.
	/// </summary>
	public static void SetCountText( TextMeshHelper text , float time , float startPoint , float endPoint , System.Action onComplete = null , System.Action onPlaying = null , float threshould = 0 )
	{
		sInstance.StartCoroutine( sInstance.Counter( text , time , startPoint , endPoint , onComplete , onPlaying , threshould ) );
	}
	/// <summary>
	/// Moves the shown number from startPoint to endPoint in twenty steps of time/20. onPlaying
	/// runs once at the start if time exceeds threshould, and onComplete runs after the exact end
	/// value is shown.
	/// </summary>
	private IEnumerator Counter( TextMeshHelper text ,float time , float startPoint , float endPoint , System.Action onComplete = null , System.Action onPlaying = null , float threshould = 0 )
	{
		float addTime = time / 20f;
		float timer = 0;
		bool alreadyPlaying = false;
		while( true )
		{
			// Rounds up each step: with time 1, start 0 and end 200, the steps show about 0, 10,
			// 20 and so on up to 190.
			text.SetText( Mathf.CeilToInt( startPoint + (endPoint - startPoint) * (timer/time) ).ToString());
			if( onPlaying != null && !alreadyPlaying && time > threshould )
			{
				onPlaying();
				alreadyPlaying = true;
			}
			timer += addTime;

			if(time <= timer)
				break;

			// Yielding a plain value waits one frame in Unity, so each step takes one frame, not
			// addTime seconds.
			yield return addTime;
		}
		// The final text is the end value itself, so any rounding in the steps is replaced.
		text.SetText(endPoint.ToString());

		if(onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Looks up a dialog by name in the registry, then as a direct child of "UI", then loads
	/// "Dialog/&lt;name&gt;" from Resources and places it under "UI" at the prefab's local
	/// position. Anything without DialogBase gives null; any other result is added to the registry.
	/// </summary>
	public static GameObject _GetDialog( string dialogName )
	{
		//--- 登録済みをサーチ ---
		GameObject dialog = DialogList.Find(obj => obj.name == dialogName);
		if(dialog != null)
			return dialog;

		//--- UIから探す ---
		Transform dialog_trans = null;
		GameObject UI = GameObject.Find("UI");
		if (UI == null)
		{
			return null;
		}
		// Only direct children of the UI root are searched; a nested dialog is not found here.
		dialog_trans = UI.transform.Find( dialogName );

		//--- 見つからなかった場合、新たに生成する ---
		if( dialog_trans == null )
		{
			UnityEngine.Object loadObj = null;
			GameObject prefab = null;
			//--- プレハブをロード ---
			loadObj = Resources.Load("Dialog/" + dialogName);
			// A missing prefab gives null without logging, so callers must check the result.
			if( loadObj == null )
			{
				return null;
			}

			//--- インスタンス化 ---
			prefab = Instantiate(loadObj) as GameObject;
			if( prefab == null )
			{
				return null;
			}
			prefab.name = dialogName;

			//--- 配置 ---
			Vector3 defPos = prefab.transform.localPosition;
			// Reparenting changes local position, so the prefab's value is put back afterwards.
			prefab.transform.parent = UI.transform;
			dialog_trans = prefab.transform;
			dialog_trans.localPosition = defPos;
		}

		//--- DialogBaseを持っていないと正常に動かない ---
		if( dialog_trans.GetComponent<DialogBase>() == null )
			return null;

		//--- 無ければ、再度ダイアログを記憶して終了する ---
		dialog = dialog_trans.gameObject;
		// Objects found under "UI" are added here too, so the next lookup hits the registry.
		m_DialogListInternal.Add(dialog);

		return dialog;
	}

	/// <summary>
	/// True when any of the nine tap popups is active.
	/// </summary>
	public static bool IsPopupOpened()
	{
		//--- ゴリ押し ---
		bool It_is =
			sInstance.m_HarvestPopUp.activeSelf
				|| sInstance.m_AnimalPopUp.activeSelf
				|| sInstance.m_TreePopUp.activeSelf
				|| sInstance.m_AXPopUp.activeSelf
				|| sInstance.m_PickaxPopUp.activeSelf
				|| sInstance.m_FlowerBedPopUp.activeSelf
                || sInstance.m_ExplorerPopUp.activeSelf
                || sInstance.m_FisheryPopUp.activeSelf
                || sInstance.m_FisheryResultPopUp.activeSelf;

		return It_is;
	}

	/// <summary>
	/// Reading this may create the facility popup through GetFacilityPopup.
	/// </summary>
	public static bool IsOpenProcessingFacilityUI()
	{
		return sInstance.GetFacilityPopup().gameObject.activeSelf;
	}

	/// <summary>
	/// Records that inviting is possible and shows the friend button.
	/// </summary>
	public static void CanInviteSccess()
	{
		m_CanInviteFlag = true;
		FiendButtonOn();
	}

	/// <summary>
	/// Only acts while visiting a friend island.
	/// </summary>
	public void ReturnHome( ButtonManager iButton )
	{
		if( !FriendIslandController.In() )	return;
		FriendIslandController.BackToHome();
	}

	/// <summary>
	/// Likes the visited island once. Negative ids mean no friend is set; after a like, later taps
	/// show a notice instead of sending again.
	/// </summary>
	public void PushLikeButton( ButtonManager iButton )
	{
		int userId = FriendIslandController.GetFriendUserId();
		if (userId < 0)
		{
			return;
		}

		if (m_bAlreadyLike)
		{
			TouchController.sInstance.CreateUICaution(m_LikeButton.transform, GameString.GetString("LIKE_LIMIT_NYANKO_TEXT"), new Color(0.11f, 0.32f, 0.36f), new Vector3(-70f, 50f, 0f));
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Like);
		}
		else
		{
			// Only on server success are the icon, count, effect and sound updated.
			WebRequest.sInstance.AddLikeCount( userId , () =>
			{
				ChangeLikeMark(true);
				SetFriendIslandLike();

				// The effect is parented to the like button, slightly in front of it at z -10.
				GameObject likeEffect = Instantiate(m_LikeEffect) as GameObject;
				likeEffect.transform.parent = m_LikeButton.transform;
				likeEffect.transform.localPosition = new Vector3(0f, 0f, -10f);

				Transform go = m_LikeButton.transform.Find("Bg");
				go.GetComponent<Animation>().Play("LikeCount");
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Like);
            });
		}
	}

	// いいねの時は星を光らせて黄色にする
	private void ChangeLikeMark( bool alreadyLike )
	{
		// Swaps the before and after icons and stores the state; does nothing if the like button
		// is missing.
		if( m_LikeButton == null )	return;
		m_LikeButton.transform.FindChild("Like_After_Icon").gameObject.SetActive(alreadyLike);
		m_LikeButton.transform.FindChild("Like_Before_Icon").gameObject.SetActive(!alreadyLike);
		SetAlreadyLike(alreadyLike);
	}

	public void SetAlreadyLike( bool alreadyLike )
	{
		m_bAlreadyLike = alreadyLike;
	}

	/// <summary>
	/// Asks before following or unfollowing, based on the stored follow state. Only the yes answer
	/// sends the request, and the icon changes when the request's callback runs.
	/// </summary>
	public void PushFriendButton( ButtonManager iButton )
	{
		int userId = FriendIslandController.GetFriendUserId();
		if( userId < 0 )	return;

		if( !m_bAlreadyFriend )
		{
			string message = GameString.GetString("SPEECH_SAILOR_FRIEND_CONFIRM");
			string yes = GameString.GetString( "FRIEND_FOLLOW_YES" );
			string no = GameString.GetString( "FRIEND_FOLLOW_NO" );

			OpenSailorYesNoDialog(message, yes, no, () =>
			{
				//--- フレンド登録 ---
				WebRequest.sInstance.FriendFollow(userId, result =>
				{
					ChangeFriendMark(true);
				});
			}, () =>
			{
			});
		}
		else
		{
			string message = GameString.GetString( "FRIEND_UNFOLLOW_TEXT" );
			string yes = GameString.GetString( "FRIEND_UNFOLLOW_YES" );
			string no = GameString.GetString( "FRIEND_UNFOLLOW_NO" );
			OpenYesBackDialog( message, yes, no, () =>
			{
				//--- フレンド登録削除 ---
				WebRequest.sInstance.FriendUnfollow(userId, result =>
				{
					ChangeFriendMark(false);
				});
			},
			() =>
			{
			} );
		}
	}

	// 友達の時は音譜マークを光らせて黄色にする
	private void ChangeFriendMark( bool alreadyFriend )
	{
		// Swaps the follow icons and stores the state; does nothing if the follow button is
		// missing.
		if( m_FavoriteButton == null )	return;
		m_FavoriteButton.transform.FindChild("Friend_After_Icon").gameObject.SetActive(alreadyFriend);
		m_FavoriteButton.transform.FindChild("Friend_Before_Icon").gameObject.SetActive(!alreadyFriend);
		SetAlreadyFriend( alreadyFriend );
	}

	public void SetAlreadyFriend( bool alreadyFriend )
	{
		m_bAlreadyFriend = alreadyFriend;
	}

	// アクセサリショップ
	public static void OpenDialogAccessoryShop(Character character)
	{
		// The accessory shop and closet are given the character; a missing dialog is logged as an
		// error.
		GameObject dialog = _GetDialog("DialogAccessoryShop");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<AccessoryDialogBase>().SetCharacter(character);
		}
		else
		{
			Debug.LogError("DialogAccessoryShop isn't found.");
		}
	}

	// アクセサリクローゼット
	public static void OpenDialogAccessoryCloset(Character character)
	{
		GameObject dialog = _GetDialog("DialogAccessoryCloset");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());
			dialog.GetComponent<AccessoryDialogBase>().SetCharacter(character);
		}
		else
		{
			Debug.LogError("DialogAccessoryCloset isn't found.");
		}
	}

	// アクセサリ発言
	// ダンゴロウのアイテムチェック直後
	public void OpenDialogAccessorySpeech( List<WearAccessoryInfo> wears, Action<WearAccessoryInfo> onAccept, Action onCancel, Action onFinish)
	{
		// Sets up the speech dialog with the accessories worn and the accept, cancel and finish
		// callbacks.
		GameObject dialog = _GetDialog("DialogAccessorySpeech");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());

			dialog.GetComponent<AccessorySpeechDialog>().SetUp(wears, onAccept, onCancel, onFinish);
		}
		else
		{
			Debug.LogError("DialogAccessorySpeech isn't found.");
		}
	}

	// ねこの名前変更ダイアログ
	public void OpenDialogUpdateNyankoName(Character character, CharacterAccessoryManager accessory, Action<string> onComplete)
	{
		// Sets up the rename dialog with the character, its accessory manager and the callback
		// that receives the new name.
		GameObject dialog = _GetDialog("DialogUpdateNyankoName");
		if (dialog != null)
		{
			dialog.gameObject.SetActive(true);
			dialog.GetComponent<DialogBase>().PlayOpenAnimation("OpenDialog", dialog.GetComponent<DialogBase>());

			dialog.GetComponent<UpdateNyankoNameDialog>().SetUp(character, accessory, onComplete);
		}
		else
		{
			Debug.LogError("DialogUpdateNyankoName isn't found.");
		}
	}

	//　コピー開く
	public void OpenDialogAccessoryCopy(AccessoryDialogBase dialog)
	{
		// Opens the accessory copy UI for the dialog and hides the default buttons.
		ToggleAccessoryCopyUI(true, dialog);
	}

	// コピー閉じる
	// 戻るボタンタッチ、楽屋戻る、ねこコピー、メールコピー、合成結果確認
	public void CloseAccessoryCopyUI()
	{
		// Closes the accessory copy UI and shows the default buttons again.
		ToggleAccessoryCopyUI(false, null);
	}

	// アクセサリーコピーUIの制御
	public void ToggleAccessoryCopyUI(bool isEnable, AccessoryDialogBase dialog)
	{
		// Opening hides every default button and closing shows them again, except that the
		// "PresentBox" button is left untouched when no present is held.
		if (isEnable)
		{
			AccessoryCopyUI.sInstance.OpenUI(dialog);
		}
		else
		{
			AccessoryCopyUI.sInstance.CloseUI();
		}

		foreach(var button in m_DefaultUIPrefabs)
		{
			// プレゼントボタンは推移先で前回の状態に復元
			// 基本非表示なので表示しないように
			if (!m_HasPresent && button.name == "PresentBox") {
				continue;
			}

			button.SetActive(!isEnable);
		}
	}

	/// <summary>
	/// Shows at most one event currency: the first enabled event in this order wins. Any of them
	/// moves the present icon up to y -370; with none, the counter is hidden and the icon returns
	/// to y -280.
	/// </summary>
	public void SetEventCurrencyUI()
	{
		// The first two branches use atlas sprites by name; the two trade events below set their
		// sprite through SpriteUtility. Two of the icons use scale 0.6, the rest 1.
		if (EventController.IS_SNOOPY_COIN_CAMPAIGN)
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -370;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(true);
			m_EventCurrency.color = Color.white;
			m_EventCurrencyIcon.scale = new Vector2(0.6f, 0.6f);
			m_EventCurrencyIcon.SetSprite(m_EventCurrencyIcon.atlas, m_EventCurrencyIcon.atlas.GetIndexByName("snoopy_coin"));
		}
		else if (EventController.IsFlowerPointEventEnable())
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -370;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(true);
			m_EventCurrency.color = Color.white;
			m_EventCurrencyIcon.scale = new Vector2(1f, 1f);
			m_EventCurrencyIcon.SetSprite(m_EventCurrencyIcon.atlas, m_EventCurrencyIcon.atlas.GetIndexByName("flower_event_ui_picon"));
			if (EventCurrencyCounterManager.sInstance != null)
			{
				EventCurrencyCounterManager.sInstance.SetEventCurrencyText(FlowerPointEventController.I.m_SaveData.point.ToString());
			}
		}
		else if (EventController.IsExplorerPointEventEnable())
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -370;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(true);
			m_EventCurrency.color = Color.white;
			m_EventCurrencyIcon.scale = new Vector2(1f, 1f);
			m_EventCurrencyIcon.SetSprite(m_EventCurrencyIcon.atlas, m_EventCurrencyIcon.atlas.GetIndexByName("tansaku_event_ui_picon"));
			if (EventCurrencyCounterManager.sInstance != null)
			{
				EventCurrencyCounterManager.sInstance.SetEventCurrencyText(ExplorerPointEventController.I.m_SaveData.point.ToString());
			}
		}
		else if( EventController.IsFunassyiPearTradeEnable() )
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -370;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(true);
			m_EventCurrency.color = Color.white;
			m_EventCurrencyIcon.scale = new Vector2(1f, 1f);
			SpriteUtility.SetSpriteFromName(m_EventCurrencyIcon, "IconUIAtlasFunashi", ItemMaterialType.Default);
			if( EventCurrencyCounterManager.sInstance != null )
			{
				EventCurrencyCounterManager.sInstance.SetEventCurrencyText( PlayerController.GetItemCount(ItemList.PEARFUNASSYI).ToString() );
			}
		}
		else if (EventController.IsPKidsCoinTradeEnable())
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -370;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(true);
			m_EventCurrency.color = Color.white;
			m_EventCurrencyIcon.scale = new Vector2(0.6f, 0.6f);
			SpriteUtility.SetSpriteFromName(m_EventCurrencyIcon, "IconUIAtlasPKidsCoin", ItemMaterialType.Default);
			if (EventCurrencyCounterManager.sInstance != null)
			{
				EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(ItemList.PKIDSCOIN).ToString());
			}
		}
		else
		{
			ScreenPlacement giftBox = m_PresentIcon.GetComponent<ScreenPlacement>();
			if (giftBox != null)
			{
				giftBox.m_ScreenPosition.y = -280;
				giftBox.Reposition();
			}

			m_EventCurrency.gameObject.SetActive(false);
			m_EventCurrency.color = Color.white;
		}
	}

	/// <summary>
	/// Hides the event currency counter unless the last coin-trade event checked by
	/// SetEventCurrencyUI is enabled.
	/// </summary>
	public void DisableEventCurrencyUI()
	{
		if (!EventController.IsPKidsCoinTradeEnable())
		{
			m_EventCurrency.gameObject.SetActive(false);
			m_EventCurrency.color = Color.white;
		}
	}

	/// <summary>
	/// Shows or hides the status counters, order line, shop and shutter. When showing, the order
	/// line and shop stay hidden while the tutorial's button flags are set.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if (CatCount != null)
		{
			CatCount.gameObject.SetActive(visible);
		}
		if (Experience != null)
		{
			Experience.gameObject.SetActive(visible);
		}
		if (m_OrderLineButton != null)
		{
			if (visible)
			{
				if (!TutorialController.ButtonFlag2)
				{
					m_OrderLineButton.gameObject.SetActive(visible);
				}
			}
			else
			{
				m_OrderLineButton.gameObject.SetActive(visible);
			}
		}
		if (RubyCount != null)
		{
			RubyCount.gameObject.SetActive(visible);
		}
		if (m_ShopIcon != null)
		{
			if (visible)
			{
				if (!TutorialController.ButtonFlag1)
				{
					m_ShopIcon.transform.parent.gameObject.SetActive(visible);
				}
			}
			else
			{
				m_ShopIcon.transform.parent.gameObject.SetActive(visible);
			}
		}
		// Toggles the shutter's parent, not the shutter itself.
		if (m_ShutterParent != null)
		{
			m_ShutterParent.transform.parent.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Registers a popup so AllPopUpClose closes it too; the same popup can be added twice.
	/// </summary>
	public void RegisterPopup(Popup popup)
	{
		popupList.Add(popup);
	}

	private void _ClosePopups()
	{
		foreach (var popup in popupList)
		{
			popup.Close();
		}
	}

	/// <summary>
	/// Hides or shows the friend button through sInstance and logs the change.
	/// </summary>
	public static void FiendButtonOff()
	{
		Debug.Log("FiendButtonOff");
		sInstance.m_FriendButton.SetActive( false );
	}

	public static void FiendButtonOn()
	{
		Debug.Log("FiendButtonOn");
		sInstance.m_FriendButton.SetActive( true );
	}
	#endregion
}
