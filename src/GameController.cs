/*
 * Runs the main game scene from one MonoBehaviour that other code reaches through the static
 * sInstance. Awake builds the item lookup tables. Start then loads the save, or seeds a first-run
 * layout, and brings up the island. Update runs deferred object creation, the periodic server
 * save, eased camera motion, the back-key quit and the level-up dialog. Placed objects come from
 * cached Resources prefabs, are parented under per-kind containers, registered on MapController's
 * grid and collected in m_FieldList for staged sprite loading. Static helpers cover prices,
 * tick-based time, camera targeting, star-rock respawn, colour variants and the account backup and
 * restore requests, and pause or quit saves through SaveAll once loading has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Nyanko;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Pairs a deferred callback with its argument; MapSet queues these and Update runs a few at a
	/// time. The argument carries a grid index as a boxed int, and Update casts it back to int to
	/// clear m_lateMapIDs, so every queued entry must carry an int.
	/// </summary>
	private class LateAction
	{
		public Action<object> func;
		public object argv;
	}

	/// <summary>
	/// Orders items by SellMoney from highest to lowest: for sell prices 30 and 80, y minus x is
	/// 50, so the 80 item sorts first. It indexes m_ItemList.Param by the enum value, so each
	/// item's row must sit at that enum's index and sInstance must be set.
	/// </summary>
	private class ProductItemCompare : Comparer<ItemList>
	{
		public override int Compare(ItemList x, ItemList y)
		{
			ItemListParam.InnerClass[] param = sInstance.m_ItemList.Param;
			return param[(int)y].SellMoney - param[(int)x].SellMoney;
		}
	}

	// 現状はこのシーン内だけで共有できる汎用シングルトン (その内各コントローラーを置き換えていくといいかも)
	public static GameController sInstance;
	
	public Camera m_MainCamera;
	public TouchController m_TouchController;
	/// <summary>
	/// Containers that placed items are parented under by kind; the child counts of several of them
	/// also serve as field ids and as price steps for sheds.
	/// </summary>
	public GameObject m_FieldObj;
	public GameObject m_FieldBox;
	public GameObject m_FlowerBedBox;
	public GameObject m_FlowerSeedBox;
	public GameObject m_DropEventItemBox;
	public GameObject m_TileBox;
	public GameObject m_RockBox;
	public GameObject m_BushBox;
	public GameObject m_ChickenCoopBox;
	public GameObject m_ApiaryBox;
	public GameObject m_CowPastureBox;
	public GameObject m_PigPenBox;
	public GameObject m_GameTextBox;
	public GameObject m_UICautionTextBox;
	public GameObject m_FacilityBox;
	/// <summary>
	/// Backing field for AmuseBox; it starts null and is built on first access.
	/// </summary>
	private GameObject m_AmuseBox;

	/// <summary>
	/// Creates the container on first use under m_Game with zero local offset and unit scale, and
	/// later calls return the same object. m_Game must already be assigned when this is first read.
	/// </summary>
	public GameObject AmuseBox
	{
		get
		{
			if (m_AmuseBox == null)
			{
				m_AmuseBox = new GameObject();
				m_AmuseBox.transform.parent = m_Game.transform;
				m_AmuseBox.transform.localPosition = Vector3.zero;
				m_AmuseBox.transform.localScale = Vector3.one;
				m_AmuseBox.transform.name = "AmuseBox";
			}
			return m_AmuseBox;
		}
	}

	public EventBoard m_EventBoard;
	
	/// <summary>
	/// Master item table; code throughout indexes Param by (int)ItemList, so each row must sit at
	/// its item's enum value.
	/// </summary>
	public ItemListParam m_ItemList;
	public ItemPriceList m_ItemPriceListParam;
	/// <summary>
	/// Price rows keyed by item, filled in Awake; the Coin and Ruby arrays in each row are indexed
	/// by how many of that animal or shed already exist.
	/// </summary>
	public static Dictionary<ItemList, ItemPriceList.InnerClass> m_ItemPriceList;
	public LevelController m_LevelController;
	public OrderList m_OrderList;
	public SpecialPresentRateParam m_SpecialPresentRateList;
	public FishListParam m_FishList;
	public CharaAnimeOptionParam m_CharaAnimeOptionParam;
	
	public GameObject m_Tree;
	public GameObject m_TreeBox;

	public GameObject m_Game;
	public GameObject m_UI;

	/// <summary>
	/// Seconds of frame time since the last periodic SaveUserParamater call; see
	/// ServerRequestCheck.
	/// </summary>
	private float m_ServerRequestTimer;
	
	/// <summary>
	/// Lerp factor for the pan, grown by frame time from 0 to 1 while m_CameraMoveFlag is set.
	/// </summary>
	private float m_CameraMoveDeltaTime;
	private float m_CameraMoveRate;
    
    /// <summary>
    /// Lerp factor for the zoom, grown the same way while m_CameraSizeFlag is set.
    /// </summary>
    private float m_CameraSizeDeltaTime;
    /// <summary>
    /// Orthographic size the zoom eases toward; SetCameraSize replaces it.
    /// </summary>
    public float m_ApproachCameraSize = 5.0f;

	public Vector2 m_Screen;
	
	/// <summary>
	/// Object most recently chosen as the camera's focus by the touch camera helpers.
	/// </summary>
	public Transform m_FocusObject;

	/// <summary>
	/// Extra ticks that GetNowTime adds to the clock, only while Property.debugMenu is on.
	/// </summary>
	public long m_DeltaTime;

	/// <summary>
	/// Makes the first Update call SecondStart once.
	/// </summary>
	private bool m_SecondStartFlag = true;

	public GameObject m_ValuableTreeBox;
	public GameObject m_BalloonCat;

	/// <summary>
	/// Parent for star rocks and, on a friend island, cat food; its child count is what the
	/// star-rock limit is compared against.
	/// </summary>
	public GameObject m_StarRockBox;
	/// <summary>
	/// Default cap on star rocks; CreateStarRock overwrites it with the server's maxStarNum.
	/// </summary>
	public int   ROCKSTAR_MAX_COUNT = 3;
	/// <summary>
	/// Respawn interval in hours, overwritten by the server's interval; elapsed whole hours are
	/// divided by it.
	/// </summary>
	public int ROCKSTAR_RESPAWN_TIME = 12;	// hour
	/// <summary>
	/// Tick count from GetNowTime taken at Start and on each resume; pause and destroy log the
	/// seconds since it.
	/// </summary>
	public long          m_ResumeTime;

	/// <summary>
	/// Grid index where FirstObjectSet places the statue.
	/// </summary>
	public static int GODDESSSTATUES_MAP_ID = 1034;

	/// <summary>
	/// Every object created by the placement methods, added once each; FieldLoad and
	/// IsFieldComplete walk it for staged sprite loading.
	/// </summary>
	private List<ObjectManager> m_FieldList = new List<ObjectManager>();

	/// <summary>
	/// Tints used by ColorVariationDeco; white leaves a sprite untinted until the inspector gives
	/// another colour.
	/// </summary>
	public Color BLACK = Color.white;
	public Color BLACK2 = Color.white;
	public Color BROWN = Color.white;
	public Color RED = Color.white;
	public Color BLUE = Color.white;
	public Color YELLOW = Color.white;
	public Color PINK = Color.white;
	public Color PURPLE = Color.white;
	public Color DARKBLUE = Color.white;
	public Color GREEN = Color.white;
	public Color ORANGEFENCE = Color.white;
	public Color WHITETILE = Color.white;
	public Color PINKTILE = Color.white;
	public Color SAKURATILE = Color.white;
	public Color REDTILE = Color.white;
	public Color BROWNTILE = Color.white;
	public Color YELLOWTILE = Color.white;
	public Color ORANGETILE = Color.white;
	public Color BLUETILE = Color.white;
	public Color PURPLETILE = Color.white;
	public Color LIGHTBLUETILE = Color.white;
	public Color MINTTILE = Color.white;

	public GameObject m_ShopExpParticle;
	public GameObject m_ShopExpHitParticle;
	public GameObject m_ShopLevelUpEffect;
	public GameObject m_ShopExpItemParticle;
	public GameObject m_ShopExpItemPoint;
	public GameObject m_OpenEffectsPrefab;

	/// <summary>
	/// Start and end of the current pan; CameraMove reads only m_ToCameraPos and lerps from
	/// wherever the camera is now.
	/// </summary>
	private Vector3 m_ToCameraPos;
	private Vector3 m_FromCameraPos;
	/// <summary>
	/// While set, Update eases the camera toward m_ToCameraPos over one second of frame time.
	/// </summary>
	public bool m_CameraMoveFlag;
	/// <summary>
	/// While set, Update eases the zoom, and when the zoom finishes it starts a pan.
	/// </summary>
	public bool m_CameraSizeFlag;

	/// <summary>
	/// Offset from the camera's position to the pan target, written by SetCameraPositionDiff; it is
	/// zero when no pan was needed.
	/// </summary>
	public static Vector3 m_DiffCameraPosition;

	/// <summary>
	/// Prefab cache keyed by Resources path; only successful loads are stored.
	/// </summary>
	private Dictionary<string, GameObject> m_ItemPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Containers for connecting deco parts, with road objects under the Under one; both are
	/// rechecked by AllDecoPartCheck after loading.
	/// </summary>
	public DecoPartConnectManager m_ConnectDecoPart;
	public DecoPartConnectManager m_UnderConnectDecoPart;

	/// <summary>
	/// Tick time of the last star-rock spawn; a value of 0 stops CreateStarRock from spawning.
	/// </summary>
	private long m_CreateStarRockTime;

	/// <summary>
	/// Next id given to a spawned star rock; it is incremented after each one.
	/// </summary>
	public int m_RockStarUniqueId;

	public GameObject m_RockStar;
	public GameObject m_CatFood;
	public GameObject m_FlowerSeed;

	public GameObject m_ExpStar;

	public GameObject m_FieldTree1;
	public GameObject m_FieldTree2;
	public GameObject m_FieldTree3;
	public GameObject m_FieldRock;

	/// <summary>
	/// Set at the end of Start's load sequence, and until then Update ignores the Escape key. As a
	/// static it outlives the scene, which is why ResetStaticValues clears it.
	/// </summary>
	public static bool m_Quit;

	public LocalNotificationManageer m_LocalNotification;

	public exAtlas[] itemAtlasList;
	public Material[] itemSimpleColorMaterialList;

	/// <summary>
	/// Colour tables indexed by ColorVariationDeco; each needs at least as many entries as the
	/// highest index used there, for example 10 for PINWHEELCOLOR and 7 for MOSAICTILE.
	/// </summary>
	[SerializeField] public Color[] PINWHEELCOLOR;
	[SerializeField] public Color[] TIRECOLOR;
	[SerializeField] public Color[] GOTHICFENCECOLOR;
	[SerializeField] public Color[] PARKFENCECOLOR;
	[SerializeField] public Color[] BALLTOSSGAMECOLOR;
	[SerializeField] public Color[] HEARTFENCECOLOR;
	[SerializeField] public Color[] JAPANESETILE;
	[SerializeField] public Color[] MOSAICTILE;

	/// <summary>
	/// Prefab for the floating label made by CreateFieldText.
	/// </summary>
	[SerializeField] private GameObject m_FieldText;

	// 友達の島へ帰るためのフラグ
	public static bool BackToHome = false;

	// ダイアログを開かないようにするフラグ
	public static bool DontOpenMoveFriendIslandDialog = false;

	/// <summary>
	/// True while a GetMyIsland request started by CheckLineMatching is pending, so only one is in
	/// flight; both result handlers clear it.
	/// </summary>
	private bool isGetMyIslandAccess = false;

	/// <summary>
	/// Static so that the value AdvancedBackup sets is still there when _BackupRoutine runs; the
	/// dialog close action clears it.
	/// </summary>
	public static bool InAdvancedBackup
	{
		get;
		private set;
	}

	/// <summary>
	/// Marks an advanced backup, then calls FriendIslandController.BackToHome(false).
	/// _BackupRoutine uses the flag to wait 0.2 s instead of 1 s and to report the result in a
	/// dialog.
	/// </summary>
	public static void AdvancedBackup()
	{
		InAdvancedBackup = true;
		FriendIslandController.BackToHome(false);
	}

	/// <summary>
	/// Domestic-animal shed picked by ActivateAnimal; AnimalPurchaseWait activates its animal after
	/// the pan.
	/// </summary>
	private Transform m_TargetAnimal;

	/// <summary>
	/// Fetches the server copy of the save for userId and installs it only if it parses as
	/// SaveDataModel, writing it to both the main and backup PlayerPrefs keys. onSuccessed runs
	/// after a successful write. A server error or an unparsable save calls onFaild with
	/// result.error, and a transport failure calls onFaild(null). Both callbacks may be null.
	/// </summary>
	public static void Restore(string userId, Action onSuccessed, Action<List<string>> onFaild)
	{
		Debug.Log("restore");

		Singleton<HTTPRequest2>.I.RequestAPI<FriendIslandGetIslandModel>
		(
			"/friendisland/getisland",
			HTTP.MakePostParams2
			(
				"id", userId
			),
			result =>
			{
				bool isSuccessed = false;
				ErrorCode returnCode = result.GetErrorCode();
				if (returnCode == ErrorCode.NON_ERROR)
				{
					// A throw from Deserialize skips every write below, so an unparsable save
					// leaves PlayerPrefs untouched.
					try
					{
						// 復帰するためのデータチェック
						JSONSerializer.Deserialize<SaveDataModel>(result.saveData);
						
						// 問題がなければPrefsに保存して復帰
						PlayerPrefs.SetString("savedata", result.saveData);
						PlayerPrefs.SetString("savedata_backup", result.saveData);
						// Recorded as activated, so the next Start loads the restored save.
						PrefsAccessor.SetFirstActive(true);
						// Flushes to disk now, so the restored save is stored before anything else
						// runs.
						PlayerPrefs.Save();

						isSuccessed = true;
					}
					catch(Exception)
					{
						// ここにくるのはjsonがおかしい以外無さそう
					}
				}
				
				if(isSuccessed == true)
				{
					if(onSuccessed != null)
					{
						onSuccessed();
					}
				}
				else
				{
					if(onFaild != null)
					{
						onFaild(result.error);
					}
				}
			},
			() =>
			{
				if(onFaild != null)
				{
					onFaild(null);
				}
			},
			suppressNetworkErrorDialog: true
		);
	}
	
	//管理者アカウントの作成
	public static void CreateAdvancedAccount(
		string email,
		string password,
		string confirmPassword,
		string secretQuestionType,
		string secretQuestionAnswer,
		Action onSuccessed)
	{

		// onSuccessed runs only on ErrorCode.NON_ERROR. Server errors open the network error dialog,
		// and transport failures are only logged.
		Singleton<HTTPRequest2>.I.RequestAPI<RegisterModel> (
			"/register/createnyankoaccount",
			HTTP.MakePostParams2 (
				"email",email,
				"password",password,
				"confirmPassword",confirmPassword,
				"secretQuestionType",secretQuestionType,
				"secretQuestionAnswer",secretQuestionAnswer
			),
			result =>{
				ErrorCode returnCode = result.GetErrorCode();

				if(returnCode == ErrorCode.NON_ERROR)
				{
					// Called without a null check, so callers must pass a callback.
					onSuccessed();
				}
				else
				{
					UIController.OpenNetworkErrorDialog(result.error);
				}
			},
			() =>
			{
				Debug.LogError("SaveBackup. Request Error");
			},
			suppressNetworkErrorDialog: true
		);
	}

	//管理者アカウントの認証→復元
	public static void AuthAdvancedAccount(string email,
		string password,
		Action onSuccessed,
		Action<List<string>> onFaild)
	{
		// Authenticates the account and on success chains into Restore with the returned userId,
		// passing onSuccessed and onFaild through to it. A server error only opens the network
		// error dialog and does not call onFaild; a transport failure calls onFaild(null).
		string uniqueId = NetworkNative.getUniqueDeviceId();

		//管理者アカウント認証
		Singleton<HTTPRequest2>.I.RequestAPI<RegisterModel> (
			"/register/authnyanko",
			HTTP.MakePostParams2 (
				"email",email,
				"password",password,
				"uniqueId",uniqueId
			),
			result =>{
				ErrorCode returnCode = result.GetErrorCode();

				if(returnCode == ErrorCode.NON_ERROR)
				{
					Restore(result.userId.ToString(),onSuccessed,onFaild);
				}
				else
				{
					UIController.OpenNetworkErrorDialog(result.error);
				}
			},
			() =>
			{
				Debug.LogError("SaveBackup. Request Error");
				if(onFaild != null)
				{
					onFaild(null);
				}
			},
			suppressNetworkErrorDialog: true
		);
	}

	/// <summary>
	/// Waits about one second of frame time, or 0.2 s in an advanced backup, and then backs up
	/// jsonData, which Start captured before the wait. A normal backup has no callback. The
	/// advanced path opens a result dialog whose close action clears InAdvancedBackup, so the flag
	/// stays set until the player dismisses that dialog.
	/// </summary>
	IEnumerator _BackupRoutine(string jsonData)
	{
		// ゴリ押しでフレーム待ち
		float delay = InAdvancedBackup ? 0.2f : 1f;
		// Counts down by Time.deltaTime, so at 30 fps a 1 s delay takes about 30 frames.
		while (delay > 0f)
		{
			delay -= Time.deltaTime;
			yield return null;
		}

		// フレーム待ち終わったら保存開始
		if (InAdvancedBackup == false)
		{
			SaveDataManager.Backup(jsonData);
		}
		else
		{
			SaveDataManager.Backup(jsonData, suucess =>
				{
					Action close = () => { InAdvancedBackup = false; };

					if (suucess)
					{
						UIController.OpenOkDialogStartCoroutine("hoge", "ok", close, null, false);
					}
					else
					{
						UIController.OpenOkDialogStartCoroutine("huge", "error", close, null, false);
					}
				}
			);
		}
	}

	/// <summary>
	/// Reports a failed save load with the raw save string and the error text, then ends the
	/// process. finished is set by either callback or by a synchronous throw, and the loop also
	/// gives up after 30 s of frame time, so the kill happens even if the server never answers.
	/// </summary>
	IEnumerator _SendErrorAndProcessKill(string jsonData, string errMsg)
	{
		bool finished = false;

		try
		{
			Singleton<HTTPRequest2>.I.RequestAPI<EmptyModel>
			(
				"/save/errorbackuplog",
				HTTP.MakePostParams2("data", jsonData, "msg", errMsg),
				_ => { finished = true; },
				() => { finished = true; },
				suppressNetworkErrorDialog: true
			);
		}
		catch(Exception)
		{
			finished = true;
		}

		float timeout = 30f;

		while(finished == false && timeout > 0f)
		{
			timeout -= Time.deltaTime;
			yield return null;
		}

		Native.ProcessKillCommit();
	}

	/// <summary>
	/// Clears m_Quit, which as a static keeps its value between scene loads.
	/// </summary>
	public static void ResetStaticValues()
	{
		m_Quit = false;
	}

	/// <summary>
	/// Grid cells whose objects MapSet has queued but Update has not yet created.
	/// </summary>
	public List<int> GetLateObjectMapIDs()
	{
		return m_lateMapIDs;
	}

	/// <summary>
	/// Deferred creations queued by MapSet and run from the front by Update.
	/// </summary>
	List<GameController.LateAction> m_lateAction = new List<GameController.LateAction>();

	/// <summary>
	/// Update runs at most LATE_ACT_CNT actions each time a countdown of LATE_ACT_FRAME frames
	/// expires. For example, 40 queued decorations take 20 batches, about 40 frames, while the shop
	/// stays closed.
	/// </summary>
	static readonly int LATE_ACT_CNT = 2;
	static readonly int LATE_ACT_FRAME = 2;

	/// <summary>
	/// Frames left before the next batch; it is reset to LATE_ACT_FRAME after each batch.
	/// </summary>
	int m_lateActionTime = LATE_ACT_FRAME;

	List<int> m_lateMapIDs = new List<int>();

	/// <summary>
	/// Publishes sInstance and builds the lookup tables in Awake, ahead of the Start methods that
	/// read them. Dictionary.Add throws on a repeated key, so every ObjectName in the price table
	/// must be unique, and a throw would stop the rest of Awake. The notification cancel has its
	/// own try block so that its failure only logs.
	/// </summary>
	void Awake()
	{
		sInstance = this;

		// Caps rendering at 30 frames per second; the frame-time timers in this class, such as the
		// camera lerps, then advance in steps of about 1/30 s.
		Application.targetFrameRate = 30;
		m_Screen = new Vector2(Screen.width, Screen.height);
		// Must run before anything calls GetItemParamByObjectId, IsExistItem or the other name
		// lookups.
		_InitializeItemTable();
		m_ItemPriceList = new Dictionary<ItemList, ItemPriceList.InnerClass>();
		foreach (var item in m_ItemPriceListParam.Param)
		{
			m_ItemPriceList.Add(item.ObjectName, item);
		}

		try
		{
			LocalNotificationPlugin.CancelAll();
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

    /// <summary>
    /// True when the active scene is Boot; Start then leaves the music alone.
    /// </summary>
    public static bool IsStartBoot()
    {
        return Application.loadedLevelName == "Boot";
    }

	/// <summary>
	/// Loads the save and builds the island in a fixed order, with each step in its own try so that
	/// one failure only logs and the rest still run. A failed save load is the exception: it
	/// returns early, either sending a friend-island visit home or reporting the error and killing
	/// the process. On the player's own island Start also starts the web side, a backup and the
	/// session logs; on a friend island it moves the camera to the seaside instead.
	/// </summary>
	void Start()
	{
        try
        {
            //SE/BGMを停止
            if (!IsStartBoot())
            {
                EL_Singleton<SoundManager>.GetInstance().StopBGM();

                //以前の状態でFriendIslandから復帰した時、直前に変更するBGMを再生しない状態にしておく
                if (BackToHome == false || DontOpenMoveFriendIslandDialog == true)
                {
                    // Game music is skipped only when returning from a friend island with the move
                    // dialog still to be opened.
                    EL_Singleton<SoundManager>.GetInstance().PlayBGM(BGMClips.BGM_Game_DL);
                }
                EL_Singleton<SoundManager>.GetInstance().SetBGMVolume(SoundManager.DefaultBGMVolume);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

		try
		{
	        // A true GetFirstActive takes the first-run path: defaults, load, then the initial
	        // layout from FirstObjectSet, which also saves, then SetFirstActive(true).
	        if(PrefsAccessor.GetFirstActive())
	        {
	            SaveDataManager.Default();
	            SaveDataManager.Load();
	            FirstObjectSet();

	            PrefsAccessor.SetFirstActive(true);
	        }
	        else
	        {
	            SaveDataManager.Load();
	        }
		}
		catch(Exception e)
		{
			Debug.LogError("errorSaveData!!   " + e);


			// On a friend island a load error sends the player home instead of ending the process.
			if(FriendIslandController.In() == true)
			{
				FriendIslandController.BackToHome(true);
			}
			else
			{				
				// The pause and quit handlers skip saving while GetLoadFinishFlag is false;
				// clearing the flag here keeps them from saving over the data being reported.
				SaveDataManager.LoadFinishFlag = false;
				StartCoroutine(_SendErrorAndProcessKill(SaveDataManager.GetSaveData(), e.ToString()));
				SaveDataManager.SetDirty();
			}
			return;
		}

		try
		{
			if (FriendIslandController.In() && FriendIslandController.IsCatFood)
			{
				CreateCatFood();
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		try
		{
			if (FriendIslandController.In() && FriendIslandController.IsButterfly)
			{
				CreateFlowerSeed();
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		try
		{
			// On a friend island CreateStarRock returns at once; on the player's own island it
			// asks the server and may spawn rocks when the reply arrives.
			CreateStarRock();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		try
		{
			// Recomputes the list of free cells from the loaded grid.
			MapController.SetEmptyMapId();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		try
		{
			CreateFreeCat();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		try
		{
			ForceDispositionManager.Apply();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
		
		// From here on the Escape key in Update may quit the app.
		m_Quit = true;
		
			if (FriendIslandController.In() == false)
			{
                try
                {
                    WebRequest.sInstance.WebRequestStart();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

                try
                {
                    CheckPresentBox();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

                try
                {
                    SetServerStatus();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            else
            {
				// フレンドアイランドはカメラ位置が指定されている
				GameCamera.InstantMove(GameCamera.POSITION_SEASIDE, 10f);
			}

		try
		{
			AddPointManager.CountAddPointDecoparts();
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}

		// Runs only for a fresh start on the player's own island, not for a return from a friend
		// island.
		if(FriendIslandController.In() == false && BackToHome == false)
		{
			// 自分の島から開始したパターン
			StartCoroutine(_BackupRoutine(SaveDataManager.GetSaveData()));
			
			// Sessionログ
			
			#region Session
			// 1 常設ログ
			WebRequest.sInstance.sendLogData("[" +
				LogController.GenerateLogDataJson(
				0,
				0,
				0,
				"/Start")
				+ "]");
			#endregion
			
			#region SessionBootStartButton
			// 7	BtCl	BootStartButton
			WebRequest.sInstance.sendLogData("[" +
				LogController.GenerateLogDataJson(
				7,
				0,
				0,
				"/BootStartButton/Lv" + PlayerController.GetLevel())
				+ "]");
			
			#endregion
		}

		if(FriendIslandController.In())
		{
			FunctionController.I.OnFriendSaveDataLoaded();
		}
		else
		{
			FunctionController.I.OnSaveDataLoaded();
		}
		// Runs after the save is loaded because it reads the player level and the fishing level.
		VersionUpCheck();

		// Consumes the return-home flags set before this scene loaded, so they affect only this
		// one Start.
		if(BackToHome == true)
		{
			if(DontOpenMoveFriendIslandDialog == false)
			{
				UIController.OpenDialog("DialogMoveFriendIsland", true);
			}
			
			TutorialLine.StopTutorial = false;
			TutorialLine.StopTutorialByNews = false;
			BackToHome = false;
		}

		if(DontOpenMoveFriendIslandDialog == true)
		{
			DontOpenMoveFriendIslandDialog = false;
		}

		// Retains or releases the friend island atlas when the island type differs from the
		// previous scene's.
		_ManageFriendAtlas();
		
		m_ResumeTime = GetNowTime();

		// 再起動のログイン画面で自動ログイン
		Singleton<GameService>.I.AutoLogInGameService();

		// 達成時に一覧に出なかったアチーブメントを表示
		AchievementController.sInstance.ResentUnlockAchievements();
		
		if(FriendIslandController.In() == false)
		{
			//プッシュ通知に必要なIDを生成
			NetworkNative.createRegistrationId();
		}

		if(FriendIslandController.In() == false)
		{
			//釣りポイントエリア作成
			FishingController.sInstance.m_FishingPoint.Initialize();	
		}

		// パック内容DL
		bool _;
		// When CheckDownLoadList returns true, the version dictionary download is not started
		// here.
		if(ResourceManager.CheckDownLoadList(out _))
		{
			return;
		}
		Singleton<ResourceManager>.I.DownloadVersionDicStart();
	}

	/// <summary>
	/// Requests the login bonus on the player's own island only; the debug flag is sent as the
	/// string 1 or 0, and isResume marks calls made when returning from the background.
	/// </summary>
	public static void OpenLogInBonus(bool isResume = false)
	{
		if (FriendIslandController.In())
		{
			return;
		}

		WebRequest.sInstance.StartLoginBonus(Property.debugDaylyBonus ? "1" : "0", isResume);
	}

	/// <summary>
	/// Skipped on a friend island. Campaign parameters are reset first, only when an
	/// EventController exists, and ServerStatusController then applies the server status.
	/// </summary>
	public static void SetServerStatus()
	{
		if (FriendIslandController.In())
		{
			return;
		}

		if (EventController.sInstance != null)
		{
			EventController.sInstance.ResetCampaignParameter();
		}
		ServerStatusController.sInstance.SetServerStatus();
	}

	/// <summary>
	/// Shows the present icon when the server's present list has at least one entry; no failure
	/// handler is passed.
	/// </summary>
	public void CheckPresentBox()
	{
		if (FriendIslandController.In())
		{
			return;
		}

		WebRequest.sInstance.GetPresentList(
			result =>
			{
				UIController.SetPresentIconVisibility(result.list.Count > 0);
			},
			null);
	}

	/// <summary>
	/// Each frame this advances the deferred creation queue, calls SecondStart once, runs the
	/// periodic save, eases the camera, handles the back key and shows any pending level-up.
	/// </summary>
	void Update()
	{
		// Deferred creations pause while the shop panel is fully open.
		bool isActiveShop = true;
		if ((ShopDialog.sInstance != null) && (ShopDialog.sInstance.GetState() == PanelState.OPENED))
		{
			isActiveShop = false;
		}

		// Late処理呼び出し
		if (m_lateAction.Count > 0)
		{
			if (isActiveShop == true)
			{
				m_lateActionTime--;
				if (m_lateActionTime <= 0)
				{
					// Entries that run now are collected and removed after the loop, because
					// removing them inside it would shift the indexes under i.
					List<LateAction> processActionList = new List<LateAction>();
					// Takes the first LATE_ACT_CNT entries in queue order; with 3 left, two run
					// now and one runs in the next batch.
					for (int i = 0; i < LATE_ACT_CNT && i < m_lateAction.Count; i++ )
					{
						m_lateAction[i].func(m_lateAction[i].argv);
						processActionList.Add(m_lateAction[i]);

                        // The cell is no longer pending once its object exists.
                        if(m_lateMapIDs.Contains((int)m_lateAction[i].argv))
                        {
                            m_lateMapIDs.Remove((int)m_lateAction[i].argv);
                        }
					}
					foreach (LateAction pa in processActionList)
					{
						m_lateAction.Remove(pa);
					}
					// Connection sprites are rechecked only after the queue empties, when every
					// queued object exists.
					if (m_lateAction.Count <= 0)
					{
						m_UnderConnectDecoPart.AllDecoPartCheck();
						m_ConnectDecoPart.AllDecoPartCheck();
					}
					m_lateActionTime = LATE_ACT_FRAME;
				}
			}
		}

		// SecondStart runs in the first Update, after Start has built the island.
		if (m_SecondStartFlag == true)
		{
			SecondStart();
			m_SecondStartFlag = false;
		}

		ServerRequestCheck();
		
		// The lerp starts from the camera's current position each frame with a growing factor, so
		// the motion is fast at first and lands exactly on the target when the factor reaches 1
		// after one second.
		if(m_CameraMoveFlag == true)
		{
			m_CameraMoveDeltaTime += Time.deltaTime;

			if(m_CameraMoveDeltaTime >= 1)
			{
				m_CameraMoveDeltaTime = 1;
				m_CameraMoveFlag = false;
			}

			CameraMove();

			// Resets the factor so the next pan starts from 0.
			if(m_CameraMoveDeltaTime == 1)
			{
				m_CameraMoveDeltaTime = 0;
			}
		}

		// The zoom uses the same one-second scheme, and when it completes a pan toward
		// m_ToCameraPos begins; SetCameraMoveOrder therefore gets the zoom first and then the
		// movement.
		if(m_CameraSizeFlag == true)
		{
			m_CameraSizeDeltaTime += Time.deltaTime;

			if(m_CameraSizeDeltaTime >= 1)
			{
				m_CameraSizeDeltaTime = 1;
				m_CameraSizeFlag = false;
			}

			CameraSize();

			if(m_CameraSizeDeltaTime == 1)
			{
				m_CameraSizeDeltaTime = 0;
				m_CameraMoveRate = 1;
				
				m_CameraMoveFlag = true;
			}
		}
		
		// The back key quits only after loading has completed, with no dialog in front and no
		// processing facility UI open.
		if(m_Quit == true)
		{
			if(Input.GetKeyDown(KeyCode.Escape) &&
				Singleton<DialogManager>.I.ForefrontPanel == null &&
				UIController.IsOpenProcessingFacilityUI() == false)
			{
				// 移動モード中のゴミ掃除
				if(TouchController.GetMovingModeFlag() == true)
				{
					// Purchase flags are cleared before quitting, the same cleanup SavePrepare
					// does.
					if(TouchController.sInstance.GetPurchaseFlag() == true)
					{
						TouchController.sInstance.SetPurchaseFlag(false);
						TouchController.SetRubyRubyPurchaseFlag(false);
					}
				}

                Native.applicationQuit();
                
			}
		}

		// The level-up dialog and jingle wait until nothing is being touched and no dialog is
		// open; the check repeats each frame while the flag is set.
		if(PlayerController.GetLvUpFlag() == true)
		{
			if(IsTouchFree() == true)
			{
				UIController.OpenDialog("DialogLevelUp", null);
				EL_Singleton<SoundManager>.GetInstance().PlayJingle(SoundManager.JINGLE.LevelUp);
			}
		}
	}

	/// <summary>
	/// Checks deco connections once the island exists, and starts the matching poll if a token is
	/// stored.
	/// </summary>
	public void SecondStart()
	{   
		m_UnderConnectDecoPart.AllDecoPartCheck();
		m_ConnectDecoPart.AllDecoPartCheck();
		
		if(LINEMatching.CheckLineMatchingToken() == true)
		{
			StartCoroutine(CheckLineMatching());
		}
	}

	/// <summary>
	/// Both result handlers clear isGetMyIslandAccess so the CheckLineMatching loop can send
	/// another request.
	/// </summary>
	public void GetMyIslandSuccess()
	{
		UIController.OpenDialog("DialogLineMatchingMenu");
		isGetMyIslandAccess = false;
	}

	public void GetMyIslandfailed()
	{
		Debug.Log("GetMyIslandfailedError");
		UIController.OpenOkDialogStartCoroutine(
			"",
			GameString.GetString("INVITE_MYISLAND_ERROR_TEXT1"),
			null,
			null,
			false);
        isGetMyIslandAccess = false;
	}

	/// <summary>
	/// Returns true if some other fishing rod that is unlocked at the current fishing level has a
	/// larger WaitTime than rod. Rods without a FishingRodParam are skipped, and rod's own row is
	/// found by ObjectName.
	/// </summary>
	public bool checkRod1(ItemList rod)
	{
		ItemListParam.InnerClass[] paramList = sInstance.m_ItemList.Param;
		List<ItemListParam.InnerClass> list = paramList
			.Where(c => c.ShopType == ShopType.FISHINGROD)
			.ToList();
		ItemListParam.InnerClass element = paramList.FirstOrDefault(c => c.ObjectName == rod);
		for (int i = 0; i < list.Count; i++)
		{
			FishingRodParam.Param param = FishingController.GetRodParam(list[i].ObjectName);
			if (param == null || param.UnlockFishingLevel > FishingController.GetLevel())
			{
				continue;
			}
			if (rod != list[i].ObjectName &&
			    element.WaitTime < list[i].WaitTime)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same comparison as checkRod1, but only among rods that GetRodBuyStatus reports as bought,
	/// with no unlock-level check.
	/// </summary>
	public bool checkRod2(ItemList rod)
	{
		ItemListParam.InnerClass[] paramList = sInstance.m_ItemList.Param;
		List<ItemListParam.InnerClass> list = paramList
			.Where(c => c.ShopType == ShopType.FISHINGROD)
			.ToList();
		ItemListParam.InnerClass element = paramList.FirstOrDefault(c => c.ObjectName == rod);
		for (int i = 0; i < list.Count; i++)
		{
			if (FishingController.GetRodBuyStatus(list[i].ObjectName.ToString()) &&
				rod != list[i].ObjectName)
			{
				FishingRodParam.Param param = FishingController.GetRodParam(list[i].ObjectName);
				if (param == null)
				{
					continue;
				}
				if (element.WaitTime < list[i].WaitTime)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// After a one-second wait, polls every frame while a matching token exists. It sends
	/// GetMyIsland only when no dialog is in front and no request is pending, and while
	/// BootController exists it also waits for m_opening to be null. Success opens the matching
	/// menu and failure an error dialog; the loop ends once CheckLineMatchingToken turns false.
	/// </summary>
	public IEnumerator CheckLineMatching()
    {   
		yield return new WaitForSeconds(1);
		while (LINEMatching.CheckLineMatchingToken() == true)
		{
			if(BootController.sInstance != null)
			{
				if(	BootController.sInstance.m_opening == null &&
					Singleton<DialogManager>.I.ForefrontPanel == null &&
					isGetMyIslandAccess == false)
                {
                    isGetMyIslandAccess = true;
					WebRequest.sInstance.GetMyIsland
					(
						result =>
						{
							GetMyIslandSuccess();
						},
						() =>
						{
							GetMyIslandfailed();
						},
						true
					);
				}
			}
			else
			{
				if(	Singleton<DialogManager>.I.ForefrontPanel == null &&
					isGetMyIslandAccess == false)
                {
                    isGetMyIslandAccess = true;
					WebRequest.sInstance.GetMyIsland
					(
						result =>
						{
							GetMyIslandSuccess();
						},
						() =>
						{
							GetMyIslandfailed();
						},
						true
					);
				}
			}
			yield return null;
		}
    }

	/// <summary>
	/// Sends SaveUserParamater once more than 300 s of frame time has built up on the player's own
	/// island, then restarts from 0, so any time past 300 s in the triggering frame is dropped.
	/// </summary>
	private void ServerRequestCheck()
	{
		if(FriendIslandController.In() == true)
		{
			return;
		}

		m_ServerRequestTimer += Time.deltaTime;

		if(m_ServerRequestTimer > 300f)
		{
			WebRequest.sInstance.SaveUserParamater();
			m_ServerRequestTimer = 0f;
		}
	}

	public int GetBeachOrder()
    {
        return 0;
    }

	/// <summary>
	/// Loads a prefab from Resources by path once and caches it. A failed load is not cached, so a
	/// missing name is retried on every call and returns null each time.
	/// </summary>
	public GameObject GetItemPrefab(string prefabName)
	{
		if (m_ItemPrefabs.ContainsKey(prefabName))
		{
			return m_ItemPrefabs[prefabName];
		}
		GameObject prefab;
		prefab = Resources.Load(prefabName) as GameObject;
		if (prefab != null)
		{
			m_ItemPrefabs.Add(prefabName, prefab);
		}
		return prefab;
	}

	/// <summary>
	/// Returns a copy of the cache, so callers can iterate it while GetItemPrefab adds entries.
	/// </summary>
	public List<KeyValuePair<string, GameObject>> GetItemPrefabList()
	{
		List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
		foreach (KeyValuePair<string, GameObject> pair in m_ItemPrefabs)
		{			
			list.Add(pair);
		}
		return list;
	}

	/// <summary>
	/// Creates a bought item at the grid cell nearest the screen centre, or at initMapId when
	/// given, parents it by kind and hands it to TouchController.ItemDisposition. A FIELD bought
	/// while ForceDispositionManager.IsEnded is false is placed four times in one call, matching
	/// the fourfold price in GetCoinPrice. Returns the ObjectManager, or null with an error log
	/// when the prefab cannot be loaded.
	/// </summary>
	public ObjectManager ItemPurchase(ItemList item, bool ruby = false, bool hasTurned = false, int initMapId = -1)
	{
		string prefabName = item.ToString();
		bool isDuectionFlag = false;
		
		int tempCount = 0;

		// The loop below runs once per cached prefab, so these loads put entries in the cache.
		this.GetItemPrefab(ItemList.FIELD.ToString());
		this.GetItemPrefab(ItemList.FLOWERBED.ToString());
		this.GetItemPrefab(ItemList.CHICKENCOOP.ToString());
		this.GetItemPrefab(ItemList.APIARY.ToString());
		this.GetItemPrefab(ItemList.COWPASTURE.ToString());
		this.GetItemPrefab(ItemList.PIGPEN.ToString());
		
		this.GetItemPrefab(ItemList.BANANATREE.ToString());
		this.GetItemPrefab(ItemList.APPLETREE.ToString());
		this.GetItemPrefab(ItemList.CACAOTREE.ToString());
		this.GetItemPrefab(ItemList.COCONUTTREE.ToString());
		this.GetItemPrefab(ItemList.FIELD.ToString());
		
		this.GetItemPrefab(ItemList.PEARTREE.ToString());
		
		List<KeyValuePair<string, GameObject>> itemList = this.GetItemPrefabList();
		// Every pass looks up the same prefabName, so the first pass that finds the prefab
		// returns, except for the FIELD repeat below.
		for (int i = 0; i < itemList.Count; i++)
		{
			GameObject itemPrefab = GetItemPrefab(prefabName);
			if (itemPrefab != null)
			{
				isDuectionFlag = true;
				Debug.Log("m_ItemPrefabs:" + itemPrefab);
				GameObject item_Prefab = Instantiate(itemPrefab) as GameObject;
				item_Prefab.transform.name = item_Prefab.transform.name.Replace("(Clone)", string.Empty);
				DecoPartConnect decoPartConnect = item_Prefab.GetComponent<DecoPartConnect>();
				DecoPartTile decoPartTile = item_Prefab.GetComponent<DecoPartTile>();

				// Row lookup by enum value, as elsewhere in the class.
				ShopType shopType = m_ItemList.Param[(int)item].ShopType;
				// 基本的にオブジェクト生成場所を指定する
				// 当たり判定やタッチ判定など「かぶるもの」は生成場所が違ったりする
				if (item == ItemList.FIELD)
				{
					FieldManager fieldManager = item_Prefab.GetComponent<FieldManager>();
					if (fieldManager != null)
					{
						fieldManager.m_State = FieldManager.FieldState.NONE;
						// childCount is read before parenting, which gives sequential ids: a
						// fourth field gets id 3.
						fieldManager.m_FieldId = m_FieldBox.transform.childCount;
						fieldManager.m_GrowItem = ItemList.NONE;
					}
					item_Prefab.transform.parent = m_FieldBox.transform;
				}
				else if (item == ItemList.FLOWERBED)
				{
					FlowerBedManager flowerBedManager = item_Prefab.GetComponent<FlowerBedManager>();
					if (flowerBedManager != null)
					{
						flowerBedManager.m_GrowState = FlowerBedManager.GrowState.NONE;
						flowerBedManager.m_FieldId = m_FlowerBedBox.transform.childCount;
						flowerBedManager.m_GrowItem = ItemList.NONE;
					}
					item_Prefab.transform.parent = m_FlowerBedBox.transform;
				}
				else if (item == ItemList.CHICKENCOOP)
				{
					DomesticAnimalManager domesticAnimalManager = item_Prefab.GetComponent<DomesticAnimalManager>();
					if (domesticAnimalManager != null)
					{
						domesticAnimalManager.m_DomesticAnimalProperId = m_ChickenCoopBox.transform.childCount;
						domesticAnimalManager.transform.parent = m_ChickenCoopBox.transform;
					}
				}
				else if (item == ItemList.APIARY)
				{
					DomesticAnimalManager domesticAnimalManager = item_Prefab.GetComponent<DomesticAnimalManager>();
					if (domesticAnimalManager != null)
					{
						domesticAnimalManager.m_DomesticAnimalProperId = m_ApiaryBox.transform.childCount;
						domesticAnimalManager.transform.parent = m_ApiaryBox.transform;
					}
				}
				else if (item == ItemList.COWPASTURE)
				{
					DomesticAnimalManager domesticAnimalManager = item_Prefab.GetComponent<DomesticAnimalManager>();
					if (domesticAnimalManager != null)
					{
						domesticAnimalManager.m_DomesticAnimalProperId = m_CowPastureBox.transform.childCount;
						domesticAnimalManager.transform.parent = m_CowPastureBox.transform;
					}
				}
				else if (item == ItemList.PIGPEN)
				{
					DomesticAnimalManager domesticAnimalManager = item_Prefab.GetComponent<DomesticAnimalManager>();
					if (domesticAnimalManager != null)
					{
						domesticAnimalManager.m_DomesticAnimalProperId = m_PigPenBox.transform.childCount;
						domesticAnimalManager.transform.parent = m_PigPenBox.transform;
					}
				}
				else if (item == ItemList.BANANATREE ||
				        item == ItemList.APPLETREE ||
				        item == ItemList.CACAOTREE ||
				        item == ItemList.COCONUTTREE ||
				        item == ItemList.PEARTREE)
				{
					item_Prefab.transform.parent = m_ValuableTreeBox.transform;
				}
				else if (decoPartConnect != null)
				{
					// Connecting deco parts go under m_ConnectDecoPart, and road pieces under
					// m_UnderConnectDecoPart, which AllDecoPartCheck handles separately.
					item_Prefab.transform.parent = m_ConnectDecoPart.transform;
					if (MapController.IsRoadObject(item))
					{
						item_Prefab.transform.parent = m_UnderConnectDecoPart.transform;
					}
				}
				else if (decoPartTile != null)
				{
					item_Prefab.transform.parent = m_TileBox.transform;
				}
				else if (shopType == ShopType.BUILDING)
				{
					// A building is either a processing facility or an amusement building;
					// PurchaseSet runs before it is parented.
					var facil = item_Prefab.GetComponent<ProcessingFacilityManager>();
					if (facil != null)
					{
						facil.PurchaseSet();
						facil.transform.parent = m_FacilityBox.transform;
					}
					else
					{
						AmuseBuildingManager building = item_Prefab.GetComponent<AmuseBuildingManager>();
						if (building != null)
						{
							building.PurchaseSet();
							building.transform.parent = AmuseBox.transform;
						}
					}
				}
				else
				{
					item_Prefab.transform.parent = m_Game.transform;
				}
				
				int id = -1;
				Vector3 centerMapPoint;
				// With no initMapId, the id is the grid cell whose point equals the nearest point
				// to the camera. The loop keeps the last match, and id stays -1 when nothing
				// matches.
				if(initMapId == -1)
				{
					centerMapPoint = m_TouchController.CheckNearPoint(m_MainCamera.transform.position);

					for (int j = 0; j < MapController.m_MapGrid.Length; j++)
					{
						if (MapController.m_MapGrid[j].m_MapPoint == centerMapPoint)
						{
							id = j;
						}
					}
				}
				else
				{
					id = initMapId;
					
				}
				
				ObjectManager objectManager = item_Prefab.GetComponent<ObjectManager>();
				if (objectManager != null)
				{

					objectManager.SpriteLoad(false);
					objectManager.m_MapId = id;
					objectManager.m_Item = item;
					objectManager.m_ObjectType = (int)item;
					objectManager.m_OldMapId = -1;

					if (hasTurned == true)
					{
						objectManager.ObjectTurn();
					}

					// z is derived from the cell's y as y minus 10 and y is lowered by 1, so a
					// cell at (4, 20) gives (4, 19, 10).
					item_Prefab.transform.localPosition = new Vector3 (
						MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.x,
						MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.y - 1,
						MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.y - 10);
					
					// キューに追加
					if(!m_FieldList.Contains(objectManager))
					{
						m_FieldList.Add(objectManager);
					}
				}
				
				TouchController.sInstance.ItemDisposition(item_Prefab, true, ruby);

				// The first three passes for a FIELD placed before forced disposition ends undo
				// the loop step and count up tempCount. Passes one to three therefore repeat and
				// the fourth returns, giving four fields in total.
				if(item == ItemList.FIELD && tempCount < 3 && ForceDispositionManager.IsEnded == false)
				{
					i--;
					tempCount++;
				}
				else
				{
					return objectManager;
				}
			}
		}
		Debug.LogError("Not found " + prefabName + " prefab in GameController's prefab list.");
		return null;
	}

	/// <summary>
	/// Like ItemPurchase but for an item being re-placed: one instance, marked with
	/// SetBuySelectFlag, parented by name or deco component and passed to ItemDisposition with both
	/// flags false. Returns null when the prefab cannot be loaded.
	/// </summary>
	public ObjectManager ItemReposit(ItemList item, bool hasTurned = false, int initMapId = -1)
	{
		string prefabName = item.ToString();
		GameObject itemPrefab = GetItemPrefab(prefabName);
		if(itemPrefab != null)
		{
			Debug.LogError("ItemPrefabs Exist");
			GameObject item_Prefab = Instantiate(itemPrefab) as GameObject;
			item_Prefab.transform.name = item_Prefab.transform.name.Replace("(Clone)",string.Empty);
			DecoPartConnect decoPartConnect = item_Prefab.GetComponent<DecoPartConnect>();
			DecoPartTile decoPartTile = item_Prefab.GetComponent<DecoPartTile>();
			// ここでどこのグリッドかを算出して挿入している
			// タッチできる場所がどこまででオブジェクトによって違ったりするから
			int id = -1;
			Vector3 centerMapPoint;
			if(initMapId == -1)
			{
				//画面中央と同じ座標を設定
				centerMapPoint = m_TouchController.CheckNearPoint(m_MainCamera.transform.position);

				
				for (int i = 0; i < MapController.m_MapGrid.Length; i++)
				{
					if (MapController.m_MapGrid[i].m_MapPoint == centerMapPoint)
					{
						id = i;
					}
				}
			}
			else
			{
				id = initMapId;
				
			}
			// Default parent; the checks below replace it for fields, flower beds and deco parts.
			item_Prefab.transform.parent = m_Game.transform;

			if (item_Prefab.name == "FIELD")
			{
				item_Prefab.transform.parent = m_FieldBox.transform;
			}
			if (item_Prefab.name == "FLOWERBED")
			{
				item_Prefab.transform.parent = m_FlowerBedBox.transform;
			}
			if(decoPartConnect != null)
			{
				item_Prefab.transform.parent = m_ConnectDecoPart.transform;
				if (MapController.IsRoadObject(item))
				{
					item_Prefab.transform.parent = m_UnderConnectDecoPart.transform;
				}
			}
			else if (decoPartTile != null)
			{
				item_Prefab.transform.parent = m_TileBox.transform;
			}
			ObjectManager objectManager = item_Prefab.GetComponent<ObjectManager>();
			if (objectManager != null)
			{
				//購入選択中の印をセット
				objectManager.SetBuySelectFlag();
				
				objectManager.SpriteLoad(false);
				objectManager.m_MapId = id;
				objectManager.m_Item = item;
				objectManager.m_ObjectType = (int)item;
				objectManager.m_OldMapId = -1;

				if (hasTurned == true)
				{
					objectManager.ObjectTurn();
				}

				// キューに追加
				if(!m_FieldList.Contains(objectManager))
				{
					m_FieldList.Add(objectManager);
				}
				
				item_Prefab.transform.localPosition = new Vector3 (
				MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.x,
				MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.y - 1,
				MapController.m_MapGrid[objectManager.m_MapId].m_MapPoint.y - 10);
			}
			
			TouchController.sInstance.ItemDisposition(item_Prefab, false, false);
			return objectManager;
		}
		return null;
	}

	/// <summary>
	/// Places an accessory at setPos, or just below the screen centre, snapped through
	/// CheckNearPoint. It finds only prefabs already in the cache, matched by prefab name, and it
	/// neither calls ItemDisposition nor adds to m_FieldList.
	/// </summary>
	public void AccessoryReposit(ItemList item, Vector3? setPos = null)
	{
		string itemName = item.ToString();
		GameObject itemPrefab = m_ItemPrefabs.FirstOrDefault(c => c.Value.name == itemName).Value;
		if(itemPrefab != null)
		{
			GameObject item_Prefab = Instantiate(itemPrefab) as GameObject;
			item_Prefab.transform.name = item_Prefab.transform.name.Replace("(Clone)",string.Empty);
			// ここでどこのグリッドかを算出して挿入している
			// タッチできる場所がどこまででオブジェクトによって違ったりするから
			int centerMapID = -1;

			//画面中央を探索
			Vector3 mapCenterPos = m_TouchController.CheckNearPoint(m_MainCamera.transform.position);
			// Map id of the grid entry whose point equals the centre point.
			centerMapID = MapController.m_MapGrid.FirstOrDefault(c => c.m_MapPoint == mapCenterPos).m_MapId;
			
			item_Prefab.transform.parent = m_Game.transform;
			//設定が無ければ画面中央に設定
			// めり込まないように -1
			Vector3 pos = m_TouchController.CheckNearPoint((setPos == null)
			                    ? new Vector3(mapCenterPos.x, mapCenterPos.y - 1, mapCenterPos.y - 5)
			                    : (Vector3)setPos);
			item_Prefab.transform.localPosition = pos;
			
			ObjectManager objectManager = item_Prefab.GetComponent<ObjectManager>();
			if (objectManager != null)
			{
				objectManager.m_MapId = centerMapID;
				objectManager.m_Item = item;
				objectManager.m_ObjectType = (int)item;
				objectManager.m_OldMapId = -1;
			}
		}
	}
	
	/// <summary>
	/// Spawns the balloon cat prefab under m_Game.
	/// </summary>
	public void NyankoPurchase()
	{
		GameObject nyankoPanel = (GameObject)Instantiate(m_BalloonCat);
		nyankoPanel.transform.parent = m_Game.transform;
	}
	
	public void ShopExtendPurchase()
	{
		StartCoroutine(ExtendShopAnimation(TutorialController.sInstance.m_CatHouse.transform));
	}

	/// <summary>
	/// Blocks touches and frames the shop, moves it 300 units along z and starts the drum roll.
	/// After 5 s it sets the extended shop, moves the shop back, waits 2 s and shrinks the level-up
	/// effect. Touch is re-enabled and the effect destroyed only at the end, so stopping this
	/// coroutine early leaves touches off.
	/// </summary>
	private IEnumerator ExtendShopAnimation(Transform shop)
	{
		TouchController.m_TouchableFlag = false;
		TutorialController.sInstance.SetMoveCamera(shop.position + new Vector3(0, 6, 0), 8);
		UIController.sInstance.ShowClackerParticle();
		shop.localPosition += new Vector3(0f, 0f, -300f);

		GameObject effect = GameObject.Instantiate(sInstance.m_OpenEffectsPrefab) as GameObject;
		effect.transform.parent = shop;
		effect.transform.position = shop.position + new Vector3(0.0f, 3.0f, 3.0f);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.DRUMROLL, -1);
		// カメラが幕を通り過ぎても、ちょっと待つ
		// 幕で拡張店を隠しているので、この間に拡張店をロードする
		yield return new WaitForSeconds(5f);
		// 追加された分狭くなるように移動させる
		OrderShopPositionManager.sInstance.SetShop(false);
		shop.localPosition += new Vector3(0f, 0f, 300f);
		UIController.InstantiateParticle(UIController.sInstance.m_ColorfulStarParticle, shop, new Vector3(0f, 0f, 5f), 1.5f);
		yield return new WaitForSeconds(2f);		
		
		// iTween calls ShopLevelEffectOnCompleate on this object by name, so that method must keep
		// its exact name.
		iTween.ScaleTo(m_ShopLevelUpEffect, iTween.Hash(
			"scale", Vector3.zero, 
			"time", 0.5f,
			"easetype", "easeInBack",
			"oncomplete", "ShopLevelEffectOnCompleate", 
			"oncompletetarget", this.gameObject));
		UIController.sInstance.HideClackerParticle();
		ShopDialog.m_BuyExtendShop = false;
		TouchController.m_TouchableFlag = true;
		Destroy(effect);
	}
	
	void ShopLevelEffectOnStart()
	{
		m_ShopLevelUpEffect.transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Hides the effect and leaves it at zero scale when the shrink completes.
	/// </summary>
	void ShopLevelEffectOnCompleate()
	{
		m_ShopLevelUpEffect.SetActive(false);
		m_ShopLevelUpEffect.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Finds a shed of the animal's kind whose proper id lies below the shed count and that is not
	/// full, pans to it, and activates an animal once the pan ends. Only CHICKEN, BEE, COW and PIG
	/// map to a shed container. When several sheds qualify the last one in child order wins,
	/// because the break leaves only the inner loop.
	/// </summary>
	public void ActivateAnimal(ItemList itemList)
	{
		Transform animalBox = null;
		
		switch(itemList)
		{
		case ItemList.CHICKEN:
			animalBox = m_ChickenCoopBox.transform;
			break;
		case ItemList.BEE:
			animalBox = m_ApiaryBox.transform;
			break;
		case ItemList.COW:
			animalBox = m_CowPastureBox.transform;
			break;
		case ItemList.PIG:
			animalBox = m_PigPenBox.transform;
			break;
		}
		Debug.Log("animalBox:" + animalBox);
		foreach(Transform child in animalBox)
		{
			DomesticAnimalManager domesticAnimal = child.GetComponent<DomesticAnimalManager>();
			if (domesticAnimal != null)
            {
                for (int i = 0; i < animalBox.childCount; i++)
                {
                    if (domesticAnimal.m_DomesticAnimalProperId == i &&
                        domesticAnimal.IsActiveAnimalFull() == false)
                    {
                        m_TargetAnimal = domesticAnimal.transform;
						Debug.Log("properId:" + i);
						break;
                    }
                }
			}
		}
		
		if(m_TargetAnimal != null)
		{
			_SetCameraMove(m_TargetAnimal.transform.position + new Vector3(0, 3, 0));
			StartCoroutine(AnimalPurchaseWait());
		}
	}
	
	/// <summary>
	/// Starts a pan to the x and y of to while keeping the camera's own z.
	/// </summary>
	private void _SetCameraMove(Vector3 to, float moveRate = 5)
	{
		//カメラ移動
		m_CameraMoveRate = moveRate;
		
		m_CameraMoveFlag = true;
		m_FromCameraPos = m_MainCamera.transform.position;
		m_ToCameraPos = new Vector3(to.x, to.y, m_FromCameraPos.z);
	}
	
	/// <summary>
	/// Waits until Update clears m_CameraMoveFlag, which happens when the pan reaches its target,
	/// then activates the shed's animal.
	/// </summary>
	private IEnumerator AnimalPurchaseWait()
	{
		while (m_CameraMoveFlag == true)
		{
			yield return null;
		}
		DomesticAnimalManager domesticAnimal = m_TargetAnimal.GetComponent<DomesticAnimalManager>();
		if(domesticAnimal != null)
		{
			domesticAnimal.ActivateAnimal();
		}
	}
	
    //マップ設定をいったん作り直し
	public void MapSet(AnimalShedModel animalShedModel)
	{
		// Rebuilds the island's objects from MapController.m_MapGrid. It first normalises tile
		// types, then creates objects from a snapshot of the object types, then creates tiles.
		// Decorations and tiles are queued for Update, but their cells are claimed now through
		// SetTempMapData and listed in m_lateMapIDs, so the free-cell list already counts them as
		// taken.
		List<int> serverMapGrid = new List<int>();
		List<int> serverTileMapGrid = new List<int>();
		
		//マップの取得->今のままだと仮配置の値が入っているので消す
		for(int i = 0; i < MapController.m_MapGrid.Length; i++)
		{
			// Object types are copied before the loops below rewrite any cell, so creation works
			// from the values as loaded.
			serverMapGrid.Add(MapController.m_MapGrid[i].m_ObjectType);
		}
		//TIle判定用の数字
		List<int> tileIdListDataString = new List<int>();
		// Absolute object-type values that are exempt from the tile reset further down.
		tileIdListDataString.Add(13);
		tileIdListDataString.Add(14);
		tileIdListDataString.Add(15);
		tileIdListDataString.Add(16);
		tileIdListDataString.Add(17);
		tileIdListDataString.Add(38);
		tileIdListDataString.Add(40);
		tileIdListDataString.Add(41);
		tileIdListDataString.Add(42);
		tileIdListDataString.Add((int)ItemList.SLOPE);
		
		// Per-cell tile normalisation; cell 764 and cells 1004, 1033, 1034, 1035 and 1064 get
		// special handling and are never reset below.
		for(int i = 0; i < MapController.m_MapGrid.Length; i++)
		{
			//階段とカゴに入れるだけ排他制御
            if (i == 764 && MapController.m_MapGrid[i].m_TileType == -1)
            {
                // Cell 764 becomes -1100 whenever its tile is -1, whatever the staircase state.
                MapController.m_MapGrid[i].m_TileType = -1100;
            }

            // With the broken staircase opened, -1100 on the five fixed cells goes back to -1;
            // otherwise -1 there becomes -1100.
            if(MapController.sInstance.m_BrokenStaircase.HasOpenedStaircase())
            {
                switch(i)        
                {
                    case 1033:
                    case 1034:
                    case 1035:
                    case 1004:
                    case 1064:
                        if (MapController.m_MapGrid[i].m_TileType == -1100)
                        {
                            MapController.m_MapGrid[i].m_TileType = -1;
                        }
                    break;
                }
            }
            else
            {
                switch(i)        
                {
                    case 1033:
                    case 1034:
                    case 1035:
                    case 1004:
                    case 1064:
                        if (MapController.m_MapGrid[i].m_TileType == -1)
                        {
                            MapController.m_MapGrid[i].m_TileType = -1100;
                        }
                    break;
                }
            }

			// A -1 tile under object types -1000 to -1005 or under a slope becomes -1100, both on
			// the grid and in the tile snapshot.
			if (MapController.m_MapGrid[i].m_TileType == -1 &&
				(MapController.m_MapGrid[i].m_ObjectType == -1000 ||
				MapController.m_MapGrid[i].m_ObjectType == -1001 ||
				MapController.m_MapGrid[i].m_ObjectType == -1002 ||
				MapController.m_MapGrid[i].m_ObjectType == -1003 ||
				MapController.m_MapGrid[i].m_ObjectType == -1004 ||
				MapController.m_MapGrid[i].m_ObjectType == -1005 ||
				MapController.m_MapGrid[i].m_ObjectType == (int)ItemList.SLOPE))
			{
				serverTileMapGrid.Add(-1100);
				MapController.m_MapGrid[i].m_TileType = -1100;
			}
			else
			{
				serverTileMapGrid.Add(MapController.m_MapGrid[i].m_TileType);
			}

			//タイル系列以外でサーバーから上がってきたらデータリセット
			if (!tileIdListDataString.Contains(Math.Abs(MapController.m_MapGrid[i].m_ObjectType))
			    && MapController.m_MapGrid[i].m_TileType == -1100
                && MapController.m_MapGrid[i].m_ObjectType != -1000
                && MapController.m_MapGrid[i].m_ObjectType != -1001
                && MapController.m_MapGrid[i].m_ObjectType != -1002
                && MapController.m_MapGrid[i].m_ObjectType != -1003
                && MapController.m_MapGrid[i].m_ObjectType != -1004
                && MapController.m_MapGrid[i].m_ObjectType != -1005
                && i != 764 // 階段を消してしまわないように削除
                && i != 1004
			    && i != 1033
			    && i != 1035
			    && i != 1064
			    && i != 1034)
			{
				// Resets -1100 to -1 on the grid for all other cells. This happens after the
				// snapshot value was recorded, so serverTileMapGrid keeps -1100 while the grid
				// cell changes.
				MapController.m_MapGrid[i].m_TileType = -1;
			}
		}

		// 重複するアイテムを生成しないためのチェック
		Dictionary<ItemList, bool> overlapItemCheckDic = new Dictionary<ItemList, bool>()
		{
			{ItemList.BAKERY, false},
			{ItemList.DAIRY, false},
			{ItemList.FRYER, false},
			{ItemList.SMOKING, false},
			{ItemList.GRILL, false},
			{ItemList.BLENDER, false},
			{ItemList.POT, false},
			{ItemList.ICECREAMMAKER, false},
			{ItemList.KITCHEN, false},
			{ItemList.CAKEOVEN, false},
			{ItemList.TOFUFACTORY, false},
			{ItemList.STEAMER, false},
			{ItemList.HAMBURGERSHOP, false},
			{ItemList.PANCAKESHOP, false},
			{ItemList.SMOOTHIE, false},
			{ItemList.BREADFACTORY, false},
			{ItemList.BBQGRILL, false},
			{ItemList.SUSHISHOP, false},
			{ItemList.SANDWICHFACTORY, false},
			{ItemList.ODENSTAND, false},
			{ItemList.RYOTEI, false},
		};

		// Each processing facility listed in overlapItemCheckDic is created at most once; a later
		// cell with the same facility, such as a second BAKERY, has its object type set to -1 and
		// is skipped.
		for(int i = 0; i < serverMapGrid.Count; i++)
		{
			// Negative ids and SPACEITEM are skipped, and the upper bound keeps the Param index in
			// range.
			int itemId = serverMapGrid[i];
			// -1001と-1002はつなぎアイテム
			// タイルのためのスペーサーのようなもの
			if(0 <= itemId && itemId < m_ItemList.Param.Length && itemId != (int)ItemList.SPACEITEM)
			{
				// 重複生成回避用のチェック
				// 重複したものは空に書き換え
				if(overlapItemCheckDic.ContainsKey((ItemList)itemId))
				{
					if(overlapItemCheckDic[(ItemList)itemId])
					{
						MapController.m_MapGrid[i].m_ObjectType = -1;
						continue;
					}
					else
					{
						overlapItemCheckDic[(ItemList)itemId] = true;
					}
				}
				
				string prefabName = m_ItemList.Param[itemId].ObjectName.ToString();
				bool tileDecoPart = m_ItemList.Param[itemId].TileDecoPartsFlag;
				GameObject itemObj = GetItemPrefab(prefabName);

                //order120の特別片付けアイテム対策
                if(tileDecoPart && itemObj != null)
                {
                    // A tile deco part found in the object layer moves to the tile snapshot and
                    // its object cell is cleared, so the tile pass below creates it.
                    MapController.m_MapGrid[i].m_ObjectType = -1;
                    serverTileMapGrid[i] = itemId;
                }

				if(!tileDecoPart && itemObj != null)
				{
					// Decorations are deferred to the late queue. i goes in argv because C# shares
					// one for-loop variable across iterations, so a lambda capturing it would see
					// a later value; itemObj, itemId and prefabName are fresh locals on each
					// iteration.
					if (m_ItemList.Param[itemId].ShopType == ShopType.DECORATION
					    || m_ItemList.Param[itemId].ShopType == ShopType.SEASON
					    || m_ItemList.Param[itemId].ShopType == ShopType.NONSEASON)
					{
						m_lateAction.Add(new GameController.LateAction()
						{
							argv = i,
							func = (object o) =>
							{
								int id = (int)o;
								CreateItemObject(itemObj, itemId, id, prefabName);
							}
						});
						SetTempMapData(itemId, i, prefabName);
						m_lateMapIDs.Add(i);
					}
					else
					{
						// Every other shop type is created immediately.
						CreateItemObject(itemObj, itemId, i, prefabName);
					}
				}
            }
		}

		//in case of tile
		for(int i = 0; i < serverTileMapGrid.Count; i++)
		{
			// Every tile deco part is deferred, and its cell is claimed as a tile through
			// SetTempMapData with isTile true.
			int itemId = serverTileMapGrid[i];
			// -1001と-1002はつなぎアイテム
			// タイルのためのスペーサーのようなもの
			if(0 <= itemId && itemId < m_ItemList.Param.Length && itemId != (int)ItemList.SPACEITEM)
			{
				string prefabName = m_ItemList.Param[itemId].ObjectName.ToString();
				GameObject itemPrefab = GetItemPrefab(prefabName);
				bool tileDecoPart = m_ItemList.Param[itemId].TileDecoPartsFlag;

				if(tileDecoPart && itemPrefab != null)
				{
                    m_lateAction.Add(new GameController.LateAction()
                    {
                        argv = i,
                        func = (object o) =>
                        {
							int id = (int)o;
                            CreateTileObject(itemPrefab, itemId, id);
                        }
                    });
					SetTempMapData(itemId, i, prefabName, true);
                    m_lateMapIDs.Add(i);
				}
			}
		}

        // Refreshes the free cells now that both created and reserved objects are on the grid.
        MapController.SetEmptyMapId();
	}

	/// <summary>
	/// Instantiates one object for a grid cell, parents it by prefab name and then by component,
	/// places it with SetOnMap and registers it. Fields and flower beds take their ids from the
	/// container's current child count.
	/// </summary>
	private void CreateItemObject(GameObject itemObj, int itemId, int mapId, string itemName)
	{
		GameObject item = Instantiate(itemObj) as GameObject;
		item.transform.name = item.transform.name.Replace("(Clone)",string.Empty);

		{
			switch (itemName)
			{
				case "FIELD":
				{
					FieldManager field = item.GetComponent<FieldManager>();
					if (field != null)
					{
						field.m_FieldId = m_FieldBox.transform.childCount;
						field.transform.parent = m_FieldBox.transform;
					}
					break;
				}
				case "FLOWERBED":
				{
					FlowerBedManager field = item.GetComponent<FlowerBedManager>();
					if (field != null)
					{
						field.m_FieldId = m_FlowerBedBox.transform.childCount;
						field.transform.parent = m_FlowerBedBox.transform;
					}
					break;
				}
				case "CHICKENCOOP":
				{
					DomesticAnimalManager domesticAnimal = item.GetComponent<DomesticAnimalManager>();
					if (domesticAnimal != null)
					{
						domesticAnimal.transform.parent = m_ChickenCoopBox.transform;
					}
					break;
				}
				case "APIARY":
				{
					DomesticAnimalManager domesticAnimal = item.GetComponent<DomesticAnimalManager>();
					if (domesticAnimal != null)
					{
						domesticAnimal.transform.parent = m_ApiaryBox.transform;
					}
					break;
				}
				case "COWPASTURE":
				{
					DomesticAnimalManager domesticAnimal = item.GetComponent<DomesticAnimalManager>();
					if (domesticAnimal != null)
					{
						domesticAnimal.transform.parent = m_CowPastureBox.transform;
					}
					break;
				}
				case "PIGPEN":
				{
					DomesticAnimalManager domesticAnimal = item.GetComponent<DomesticAnimalManager>();
					if (domesticAnimal != null)
					{
						domesticAnimal.transform.parent = m_PigPenBox.transform;
					}
					break;
				}
				case "BANANATREE":
				case "APPLETREE":
				case "CACAOTREE":
				case "COCONUTTREE":
				case "PEARTREE":
				{
					TreeManager treeManager = item.GetComponent<TreeManager>();
					if (treeManager != null)
					{
						treeManager.transform.parent = m_ValuableTreeBox.transform;
					}
					break;
				}
				case "ROCK":
				{
					item.transform.parent = m_RockBox.transform;
					// The collider is enabled only when the cell's m_IsExtended is true; the cases
					// below follow the same rule.
					item.GetComponent<MeshCollider>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				case "ROCKSTAR":
				{
					item.transform.parent = m_StarRockBox.transform;
					item.GetComponent<MeshCollider>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				case "GODDESSSTATUES":
				{
					item.transform.parent = m_Game.transform;
					item.GetComponent<MeshCollider>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				case "FLOWERPINK":
				{
					item.transform.parent = m_Game.transform;
					item.GetComponent<MeshCollider>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				case "TREE1":
				case "TREE2":
				case "TREE3":
				{
					item.transform.parent = m_TreeBox.transform;
					item.GetComponent<MeshCollider>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				case "SLOPE":
				{
					item.transform.parent = m_Game.transform;
					// For a slope the Slope component, not a collider, follows m_IsExtended.
					item.GetComponent<Slope>().enabled = MapController.m_MapGrid[mapId].m_IsExtended;
					break;
				}
				default:
				{
					item.transform.parent = m_Game.transform;
					break;
				}
			}

			// These component checks run after the name switch, so facilities, amusement buildings
			// and connecting deco parts end up under their own containers whatever the name case
			// chose.
			var facility = item.GetComponent<ProcessingFacilityManager>();
			if (facility != null)
			{
				facility.transform.parent = m_FacilityBox.transform;
			}

			var building = item.GetComponent<AmuseBuildingManager>();
			if (building != null)
			{
				building.transform.parent = AmuseBox.transform;
			}
			
			var decoPartConnect = item.GetComponent<DecoPartConnect>();
			if (decoPartConnect != null)
			{
				item.transform.parent = m_ConnectDecoPart.transform;
				if (MapController.IsRoadObject((ItemList)itemId))
				{
					item.transform.parent = m_UnderConnectDecoPart.transform;
				}
			}

			var objectManager = item.GetComponent<ObjectManager>();
			if (objectManager != null)
			{
				objectManager.SpriteLoad(false);
				objectManager.m_OldMapId = -1;
				objectManager.SetOnMap(mapId, itemId);

				// Objects whose cell is in the saved turn list are turned after placement.
				if (PlayerController.GetTurnObjectMapId().Contains(objectManager.m_MapId))
				{
					objectManager.ObjectTurn();
				}

				// キューに追加
				if(!m_FieldList.Contains(objectManager))
				{
					m_FieldList.Add(objectManager);
				}
			}
		}
	}

	/// <summary>
	/// Instantiates a tile for a grid cell; only instances with DecoPartTile are parented, placed
	/// and registered. Turning uses the separate tile turn list.
	/// </summary>
	private void CreateTileObject(GameObject itemPrefab, int itemId, int mapId)
	{
		GameObject item = Instantiate(itemPrefab) as GameObject;
		DecoPartTile decoPartTile = item.GetComponent<DecoPartTile>();

		if (decoPartTile != null)
		{
			item.transform.name = item.transform.name.Replace("(Clone)",string.Empty);

			item.transform.parent = m_TileBox.transform;

			var objectManager = item.GetComponent<ObjectManager>();
			if (objectManager != null)
			{
				objectManager.SpriteLoad(false);
				objectManager.m_OldMapId = -1;
				objectManager.SetOnMap(mapId, itemId);

				if (PlayerController.GetTurnTileMapId().Contains(objectManager.m_MapId))
				{
					objectManager.ObjectTurn();
				}

				// キューに追加
				if(!m_FieldList.Contains(objectManager))
				{
					m_FieldList.Add(objectManager);
				}
			}
		}
	}
	

	/// <summary>
	/// Claims the cells an object will occupy before it exists. The item's DiamondSide becomes an
	/// edge length (4 gives 2), and MapController.SetObjectType marks the area with the type and
	/// name.
	/// </summary>
	private void SetTempMapData(int objType, int mapId, string objName, bool isTile = false)
    {
        ItemList itemId = (ItemList)objType;
        int objSize = GameController.GetDiamondSide(itemId);
        int edgeLength = EdgeLength(objSize);

        MapController.SetObjectType(mapId, edgeLength, objType, null, objName, itemId, isTile);
    }

	/// <summary>
	/// Returns the smallest i with i*i at least diamondSize: 1 gives 1, 4 gives 2, 9 gives 3, 16
	/// gives 4 and 5 gives 3. Zero or negative input gives 1.
	/// </summary>
	private int EdgeLength(int diamondSize)
	{
		int num = diamondSize;
		int i;
		for (i = 1; i * i < num; i++)
		{
		}
		return i;
	}
	
	/// <summary>
	/// Spawns the cats not assigned to work, all cats minus working cats, so 8 and 5 give 3.
	/// ReductionCharaId runs first.
	/// </summary>
	private void CreateFreeCat()
	{
		CatController.ReductionCharaId();
		int allCatCount = PlayerController.GetAllCatCount();
		int warkingCatCount = PlayerController.GetWarkingCatCount();
		int restCount = allCatCount - warkingCatCount;
		CatController.CreateFreeCats(restCount);
	}
	//ゲーム起動後、最初の1回のみ実行
	public void FirstObjectSet()
	{
		// Builds the default island layout. It preloads the starting prefabs, then for each cached
		// prefab places its instances at fixed grid cells with SetOnMap and registers them in
		// m_FieldList. Finally it recomputes free land and saves. Colliders are enabled from the
		// cell's object type as read before that object is placed.
		int mapId = 0;
		int tureType = 0;

        // 今あるアイテムのプレハブを生成した上で設置
        GetItemPrefab("FIELD");
        GetItemPrefab("CHICKENCOOP");
        GetItemPrefab("ROCK");
        GetItemPrefab("TREE1");
        GetItemPrefab("TREE2");
        GetItemPrefab("TREE3");
        GetItemPrefab("GODDESSSTATUES");
        GetItemPrefab("FLOWERPINK");
        GetItemPrefab("SLOPE");
        GetItemPrefab("ROCKSTAR");
        
        // Iterates a copy because GetItemPrefab below may add to the cache; any other cached
        // prefab matches none of the names and creates nothing.
        List<KeyValuePair<string, GameObject>> itemList = GetItemPrefabList();
        foreach(KeyValuePair<string, GameObject> kv in itemList)
        {
            GameObject value = kv.Value;
            // Looks the prefab up again by its own name, and skips names that fail to load.
            value = GetItemPrefab(value.transform.name);
            if (value == null)
            {
                continue;
            }

            if (value.transform.name == "FIELD")
            {
                tureType = 13;
                // Four fields at fixed cells, with field ids 0 to 3 matching the loop index.
                for(int i = 0 ; i < 4; i++)
                {

                    GameObject panel = (GameObject)Instantiate(value);
                    switch(i)
                    {
                        case 0:
                            mapId = 72;
                            break;
                        case 1:
                            mapId = 73;
                            break;
                        case 2:
                            mapId = 102;
                            break;
                        case 3:
                            mapId = 103;
                            break;
                    }
                    
                    panel.transform.parent = m_FieldBox.transform;
                    panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);
                    
                    ObjectManager objectManager = panel.GetComponent<ObjectManager>();
                    if (objectManager != null)
                    {
                        objectManager.SpriteLoad(false);
                        objectManager.SetOnMap(mapId, tureType);

                        // キューに追加
                        if(!m_FieldList.Contains(objectManager))
                        {
                            m_FieldList.Add(objectManager);
                        }
                    }
                    
                    FieldManager fieldManager = panel.GetComponent<FieldManager>();
                    if (fieldManager != null)
                    {
                        fieldManager.m_FieldId = i;
                        fieldManager.StartSet();
                    }
                }
            }

		    if(value.transform.name == "CHICKENCOOP")
		    {
                tureType = 14;
		        mapId = 252;

                GameObject panel = (GameObject)Instantiate(value);
                panel.transform.parent = m_ChickenCoopBox.transform;
                panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);

                ObjectManager objectManager = panel.GetComponent<ObjectManager>();
                if (objectManager != null)
                {
                    objectManager.SpriteLoad(false);
                    objectManager.SetOnMap(mapId, tureType);

                    // キューに追加
                    if (!m_FieldList.Contains(objectManager))
                    {
                        m_FieldList.Add(objectManager);
                    }
                }

                DomesticAnimalManager domesticAnimal = panel.GetComponent<DomesticAnimalManager>();
                if (domesticAnimal != null)
                {
                    // なんか動物周りの初回設定
                    domesticAnimal.FirstStartSet();
                }
		    }

            if(value.transform.name == "ROCK")
		    {
                tureType = 38;
		        int[] mapIdList = new int[]{26, 28, 62, 64, 90, 123, 145, 156, 173, 177, 181, 212, 215, 247, 266, 298, 354, 450, 455, 474, 477, 483, 492, 498, 517, 535, 541, 550, 553, 589, 605, 617, 621, 638, 652, 655, 665, 678, 710, 716, 722, 730, 732, 736, 747, 756, 773, 780, 798, 817, 822, 838, 844, 849, 856, 862, 963, 969, 991, 994, 1025, 1088, 1116, 1171, 1179, 1266, 1299, 1353, 1380, 1384, 1387, 1471, 1503, 1506, 1530, 1534, 1562, 1599, 1625, 1651, 1658, 1009, 1032, 1124, 1187, 1190, 1211, 1271, 1309, 1362, 1395, 1399, 1451, 1458, 1513, 1575, 1632, 1637, 980, 986, 1014, 1048, 1102, 1135, 1138, 1164, 1227, 1281, 1314, 1348, 1376, 1402, 1434, 1438, 1496, 1522, 1527, 1554, 1585, 1588, 1641, 1644, 1677, 229};
				// Cell 229 is marked extended before the rocks are placed; it is also the last
				// entry in the list.
				MapController.m_MapGrid[229].m_IsExtended = true;
                for(int j = 0; j < mapIdList.Length; j++)
                {
                    GameObject panel = (GameObject)Instantiate(value);
                    panel.transform.parent = m_RockBox.transform;
                    panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);
                    // The collider is enabled when the cell's object type is -1 at this point,
                    // before SetOnMap writes the rock into it.
                    panel.GetComponent<MeshCollider>().enabled = (MapController.m_MapGrid[mapIdList[j]].m_ObjectType == -1);

                    ObjectManager objectManager = panel.GetComponent<ObjectManager>();
                    if (objectManager != null)
                    {
                        objectManager.SpriteLoad(false);
                        objectManager.SetOnMap(mapIdList[j], tureType);

                        // キューに追加
                        if(!m_FieldList.Contains(objectManager))
                        {
                            m_FieldList.Add(objectManager);
                        }
                    }
                }
		    }

		    if(value.transform.name == "TREE1" ||
		       value.transform.name == "TREE2" || 
		       value.transform.name == "TREE3")
		    {
		        // The ItemList value parsed from the prefab name becomes the object type, so TREE2
		        // gives (int)ItemList.TREE2.
		        tureType = Convert.ToInt32(System.Enum.Parse (typeof(ItemList),value.transform.name));
                List<int> mapIdList = new List<int>();

		        //でかいところ用
		        if(value.transform.name == "TREE1")
		        {
		            mapIdList.AddRange(new int[] {2, 37, 91, 213, 268, 324, 337, 451, 456, 475, 488, 514, 538, 549, 575, 596, 618, 691, 713, 757, 776, 784, 818, 850, 865, 226, 984, 999, 1011, 1018, 1038, 1055, 1104, 1108, 1165, 1204, 1206, 1389, 1391, 1397, 1436, 1459, 1462, 1528, 1551, 1569, 1572, 1610, 1634, 1636, 1650, 1661, 1671, 1676});
		        }
		        else if(value.transform.name == "TREE2")
		        {
		            mapIdList.AddRange(new int[] {5, 85, 205, 246, 270, 331, 352, 467, 478, 490, 522, 540, 561, 582, 643, 697, 717, 733, 767, 778, 799, 837, 859, 961, 972, 993, 995, 1016, 1027, 1061, 1110, 1143, 1156, 1160, 1192, 1197, 1249, 1310, 1378, 1382, 1385, 1404, 1424, 1507, 1524, 1535, 1548, 1556, 1617, 1652});
		        }
		        else if(value.transform.name == "TREE3")
		        {
		            mapIdList.AddRange(new int[] {27, 53, 88, 95, 210, 263, 303, 335, 357, 472, 499, 533, 542, 594, 679, 695, 700, 723, 750, 774, 782, 802, 843, 863, 1072, 1082, 1094, 1117, 1149, 1209, 1231, 1245, 1254, 1258, 1272, 1335, 1350, 1357, 1372, 1470, 1473, 1482, 1509, 1515, 1561, 1595, 1614, 1657});
		        }

		        for(int j = 0; j < mapIdList.Count; j++)
		        {
		            GameObject panel = (GameObject)Instantiate(value);
                    panel.transform.parent = m_TreeBox.transform;
                    panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);
                    panel.GetComponent<MeshCollider>().enabled = (MapController.m_MapGrid[mapIdList[j]].m_ObjectType == -1);

                    ObjectManager objectManager = panel.GetComponent<ObjectManager>();
                    if (objectManager != null)
                    {
                        objectManager.SpriteLoad(false);
                        objectManager.SetOnMap(mapIdList[j], tureType);

                        // キューに追加
                        if(!m_FieldList.Contains(objectManager))
                        {
                            m_FieldList.Add(objectManager);
                        }
                    }
		        }
		    }

		    if(value.transform.name == "GODDESSSTATUES")
		    {
				tureType = (int)ItemList.GODDESSSTATUES;
				mapId = GameController.GODDESSSTATUES_MAP_ID;
				GameObject item = (GameObject)Instantiate(value);

		        item.transform.parent = m_Game.transform;
                item.transform.name = item.name.Replace("(Clone)",string.Empty);
                
                //本来日陰などに配置されているため、RockStarGenerator自体は無効にしておく
                item.GetComponent<RockStarGenerator>().enabled = (MapController.m_MapGrid[mapId].m_ObjectType == -1);
                item.GetComponent<MeshCollider>().enabled = (MapController.m_MapGrid[mapId].m_ObjectType == -1);
                
                ObjectManager objectManager = item.GetComponent<ObjectManager>();
                objectManager.SpriteLoad(false);
                objectManager.SetOnMap(mapId, tureType);
                // The statue is always placed turned.
                objectManager.ObjectTurn();

                // キューに追加
                if(!m_FieldList.Contains(objectManager))
                {
                    m_FieldList.Add(objectManager);
                }
		    }

		    if(value.transform.name == "FLOWERPINK")
		    {
                tureType = 223;
		        int[] mapIdList = new int[]{1004, 1033, 1035, 1064};
                for(int j = 0; j < mapIdList.Length; j++)
                {
		            GameObject panel = (GameObject)Instantiate(value);
                    panel.transform.parent = m_Game.transform;
                    panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);
                    panel.GetComponent<MeshCollider>().enabled = (MapController.m_MapGrid[mapIdList[j]].m_ObjectType == -1);

                    panel.GetComponent<ObjectManager>().SpriteLoad(false);
                    panel.GetComponent<ObjectManager>().SetOnMap(mapIdList[j], tureType);

                    // キューに追加
                    if(!m_FieldList.Contains(panel.GetComponent<ObjectManager>()))
                    {
                        m_FieldList.Add(panel.GetComponent<ObjectManager>());
                    }
                }
		    }
		    
		    if(value.transform.name == "SLOPE")
		    {
		        tureType = (int)ItemList.SLOPE;
                // The slope goes at grid coordinate (15, 30), converted to a map id. Its Slope
                // component starts disabled, and it is not added to m_FieldList.
                mapId = MapController.GetMapId(new Vector2Int(15, 30));

                GameObject panel = (GameObject)Instantiate(value);
                panel.transform.parent = m_Game.transform;
                panel.transform.name = panel.name.Replace("(Clone)",string.Empty);
		        panel.GetComponent<Slope>().enabled = false;

                panel.GetComponent<ObjectManager>().SetOnMap(mapId, tureType);
		    }

		    if(value.transform.name == "ROCKSTAR")
		    {
                tureType = 43;

                mapId = 764;
                GameObject panel = (GameObject)Instantiate(value);
                panel.transform.parent = m_StarRockBox.transform;
                panel.transform.name = panel.transform.name.Replace("(Clone)",string.Empty);
                panel.GetComponent<MeshCollider>().enabled = (MapController.m_MapGrid[mapId].m_ObjectType == -1);

                ObjectManager objectManager = panel.GetComponent<ObjectManager>();
                if (objectManager != null)
                {
                    objectManager.SpriteLoad(false);
                    objectManager.SetOnMap(mapId, tureType);

                    // キューに追加
                    if(!m_FieldList.Contains(objectManager))
                    {
                        m_FieldList.Add(objectManager);
                    }
                }

                RockManager rockmanager = panel.GetComponent<RockManager>();
                if (rockmanager != null)
                {
                    // This first star rock takes the current unique id and advances the counter,
                    // as SetUpStarRock does for later ones.
                    rockmanager.m_RockStarId = m_RockStarUniqueId;
                }
                m_RockStarUniqueId++;
		    }
		}
		
		// The open ground left unset (-1 while placing) is free land.
		SaveDataManager.SetFreeGround();
		// 配置終わったので空マップを再度算出する
		MapController.SetEmptyMapId();

		ShopLevelController.Initialize();

		// Saves the new layout at once.
		SaveAll();
	}

	/// <summary>
	/// Saves and logs background time through NativeOnDestroy, then kills the process; sInstance
	/// must exist.
	/// </summary>
	public static void ApplicationTerminate()
	{
		sInstance.NativeOnDestroy();
		Native.ProcessKillCommit();
	}

	/// <summary>
	/// Schedules local notifications when both the instance and its manager exist, and otherwise
	/// does nothing.
	/// </summary>
	public static void AllLocalNotificationSend()
	{
		if(sInstance != null && sInstance.m_LocalNotification != null)
		{
			sInstance.m_LocalNotification.AllLocalNotificationSend();
		}
	}

	/// <summary>
	/// Saves on quit only after the save data has finished loading.
	/// </summary>
	void OnApplicationQuit()
	{
		if (!SaveDataManager.GetLoadFinishFlag())
		{
			return;
		}

		NativeOnDestroy();
	}
	
	/// <summary>
	/// Pause saves, backs up and schedules local notifications; resume refreshes server data and
	/// cancels the notifications. Both are skipped until loading has finished.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!SaveDataManager.GetLoadFinishFlag())
		{
            return;
        }
        
		if(pause)
        {
			//一時停止時はプッシュ通知を生成
            if (!Property.release)
            {
                Debug.Log("UnityPause");
            }
			NativeOnPause();
			AllLocalNotificationSend();
		}
		else
        {
            if (!Property.release)
            {
                Debug.Log("UnityResume");
            }
			NativeOnResume();
			LocalNotificationPlugin.CancelAll();
		}
	}
	
	private void NativeOnStart()
	{
	}

	/// <summary>
	/// Refreshes star rocks, login bonus, presents, server status and the matching poll after
	/// returning from the background, and restarts the session clock in m_ResumeTime.
	/// </summary>
	private void NativeOnResume()
	{
		CreateStarRock();
		OpenLogInBonus(true);
		CheckPresentBox();
		SetServerStatus();
		
		StartCoroutine(CheckLineMatching());

		m_ResumeTime = GetNowTime();
	}

	/// <summary>
	/// Clears WebRequest.m_CheckingRubyFlag, saves, backs up the fresh save, and logs the whole
	/// seconds since the last resume, so 90 s of play sends 90.
	/// </summary>
	private void NativeOnPause()
	{
		
		//FMS:起動時ruby再取得
		WebRequest.m_CheckingRubyFlag = false;
		
		SaveAll();
		SaveDataManager.Backup(SaveDataManager.GetSaveData(), null, true);
		

		long allTime = GetDiffTime(m_ResumeTime);
		WebRequest.sInstance.sendGoBackgroundActionLog((int)allTime);
	}

	/// <summary>
	/// Same save and time log as a pause, without the backup.
	/// </summary>
	private void NativeOnDestroy()
	{
		SaveAll();

		long allTime = GetDiffTime(m_ResumeTime);
		WebRequest.sInstance.sendGoBackgroundActionLog((int)allTime);
	}

	/// <summary>
	/// Settles any object being moved, writes the model through SaveDataManager.Save, flushes
	/// PlayerPrefs and returns the saved model.
	/// </summary>
	public static SaveDataModel SaveAll()
	{
		SavePrepare();
		SaveDataModel saveData = SaveDataManager.Save();
		PlayerPrefs.Save();
		return saveData;
	}
    
    /// <summary>
    /// A far plane only 0.01 beyond the near plane leaves almost no depth range, so practically
    /// nothing renders; CameraFarOn restores a far plane of 2000.
    /// </summary>
    public static void CameraFarOff()
    {
        sInstance.m_MainCamera.farClipPlane = sInstance.m_MainCamera.nearClipPlane + 0.01f;
    }
    
    public static void CameraFarOn()
    {
        sInstance.m_MainCamera.farClipPlane = 2000;
    }

	/// <summary>
	/// Pans the camera just enough to bring a tapped object inside viewport bounds chosen by its
	/// footprint (DiamondSide 1, 4, 9 or 16) and its kind. Animals are redirected to their parent,
	/// objects refused by IsMoveCameraPermitted are ignored, and facilities get a fixed framing.
	/// Each axis is handled on its own; when neither axis is outside its bounds the pan is
	/// cancelled and m_DiffCameraPosition becomes zero.
	/// </summary>
	public static void SetCameraPositionDiff(Vector3 position, Transform hitObject)
	{
		AnimalManager animal = hitObject.GetComponent<AnimalManager>();
		if (animal != null)
		{
			hitObject = animal.m_Parent;
			position = hitObject.position;
		}

		if (!IsMoveCameraPermitted(hitObject))
		{
			return;
		}
		
		sInstance.m_FocusObject = hitObject;

		int diamondSideValue = 0;
		ObjectManager objectManager = hitObject.GetComponent<ObjectManager>();
		if (objectManager != null)
		{
			diamondSideValue = objectManager.m_SideDiamond;
		}
		else
		{
			ExplorerManager explorerManager = hitObject.GetComponent<ExplorerManager>();
			if (explorerManager != null)
			{
				diamondSideValue = explorerManager.GetSideDiamond();
			}
			else
			{
				Debug.LogError("Invalid object specified. " + hitObject.name);
				return;
			}
		}

		// The aim point is raised by footprint, so larger objects aim higher; a footprint of 9
		// adds 6 units.
		float offsetY = 0;
		switch (diamondSideValue)
		{
			case 1:
				offsetY = 2f;
				if (hitObject.name == "TREE1" ||
					hitObject.name == "TREE2" ||
					hitObject.name == "TREE3")
				{
					offsetY = 8;
				}
				else if (hitObject.name == "APPLETREE" ||
					hitObject.name == "BANANATREE" ||
					hitObject.name == "CACAOTREE" ||
					hitObject.name == "COCONUTTREE" ||
					hitObject.name == "PEARTREE")
				{
					offsetY = 5;
				}
				break;
			case 4:
				offsetY = 4f;
				break;
			case 9:
				offsetY = 6f;
				break;
			case 16:
				offsetY = 8f;
				break;
			default:
				Debug.LogError("Invalid diamond side specified.");
				break;
		}
		position = new Vector3(position.x, position.y + offsetY, position.z);

		Vector2 viewportPosition = Vector2.zero;
		viewportPosition = sInstance.m_MainCamera.WorldToViewportPoint(position);

		sInstance.m_CameraMoveRate = 1f;

		sInstance.m_CameraMoveFlag = true;

		bool setFlagX = false;
		bool setFlagY = false;
		
		float viewportX = 0;
		float viewportY = 0;
		float maxViewportX = 0;
		float maxViewportY = 0;
		float minViewportX = 0;
		float minViewportY = 0;
		
		// Bounds are in viewport units from 0 to 1. For footprint 1, fields and flower beds get
		// narrower bounds as more crops or seeds unlock: 6 to 11 unlocked give x 0.5 to 0.9 and y
		// 0.2 to 0.3.
		switch (diamondSideValue)
		{
		    case 1:
                if(hitObject.name == "FIELD")
                {
    	            switch(HarvestActiveCount())
                    {
        		        case 1:
        		        case 2:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.3f;
        					maxViewportY = 0.6f;
    	                    minViewportY = 0.2f;
        					break;
        		        case 3:
        		        case 4:
        		        case 5:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.4f;
        					maxViewportY = 0.4f;
    	                    minViewportY = 0.2f;
        					break;
        		        case 6:
        		        case 7:
        		        case 8:
        		        case 9:
        		        case 10:
        		        case 11:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.5f;
        					maxViewportY = 0.3f;
    	                    minViewportY = 0.2f;
        					break;
        			    default:
        				    Debug.Log("Invalid number specified.");
        			        break;
                    }
                }
                else if(hitObject.name == "FLOWERBED")
                {
    	            switch(GetActiveFlowerBedCount())
                    {
        		        case 1:
        		        case 2:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.3f;
        					maxViewportY = 0.6f;
    	                    minViewportY = 0.2f;
        					break;
        		        case 3:
        		        case 4:
        		        case 5:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.4f;
        					maxViewportY = 0.4f;
    	                    minViewportY = 0.2f;
        					break;
        		        case 6:
        		        case 7:
        		        case 8:
        		        case 9:
        		        case 10:
        		        case 11:
        		            maxViewportX = 0.9f;
        					minViewportX = 0.5f;
        					maxViewportY = 0.3f;
    	                    minViewportY = 0.2f;
        					break;
        			    default:
        				    Debug.Log("Invalid number specified.");
        			        break;
                    }
                }
                else if (hitObject.name == "TREE1" ||
                    hitObject.name == "TREE2" ||
                    hitObject.name == "TREE3" ||
                    hitObject.name == "APPLETREE" ||
                    hitObject.name == "BANANATREE" ||
                    hitObject.name == "CACAOTREE" ||
                    hitObject.name == "COCONUTTREE" ||
                    hitObject.name == "PEARTREE")
                {
                    maxViewportX = 0.8f;
                    minViewportX = 0.3f;
                    maxViewportY = 0.7f;
                    minViewportY = 0.3f;
                }
                else
                {
                    maxViewportX = 0.9f;
					minViewportX = 0.3f;
					maxViewportY = 0.7f;
                    minViewportY = 0.2f;
                }
			    break;
			case 4:
                maxViewportX = 0.9f;
				minViewportX = 0.1f;
				maxViewportY = 0.7f;
                minViewportY = 0.3f;
				break;
			case 9:
                maxViewportX = 0.8f;
				minViewportX = 0.2f;
				maxViewportY = 0.7f;
                minViewportY = 0.4f;
                break;
			case 16:
                maxViewportX = 0.7f;
				minViewportX = 0.3f;
				maxViewportY = 0.7f;
                minViewportY = 0.5f;
                break;
		    default:
			    Debug.LogError("Invalid diamond side specified.");
            break;
		}
        ProcessingFacilityManager facility = hitObject.GetComponent<ProcessingFacilityManager>();
        if (facility != null)
        {
            // Scales with zoom: orthographic size 25 gives 0.2 and 12.5 gives 0.1. The shift below
            // puts the facility at viewport x 0.7 and at y 0.1 plus this adjuster.
            float myAdjuster = sInstance.m_MainCamera.orthographicSize / 25 * 0.2f;
            setFlagX = true;
            setFlagY = true;
            viewportX = viewportPosition.x - 0.7f + 0.5f;
			viewportY = viewportPosition.y - 0.1f - myAdjuster +  0.5f;
        }
        else
        {
			// Outside the bounds the camera centre moves by the overshoot. An object at x 0.95
			// with a max of 0.9 gives viewportX 0.55, and after the pan the object sits exactly on
			// 0.9.
			if (viewportPosition.x < minViewportX)
            {
				viewportX = 0.5f - (minViewportX - viewportPosition.x);
				setFlagX = true;
            }
			else if (viewportPosition.x > maxViewportX)
            {
				viewportX = 0.5f + (viewportPosition.x - maxViewportX);
				setFlagX = true;
            }
            if (viewportPosition.y > maxViewportY)
            {
				viewportY = 0.5f + (viewportPosition.y - maxViewportY);
				setFlagY = true;
            }
            else if (viewportPosition.y < minViewportY)
            {
				viewportY = 0.5f - (minViewportY - viewportPosition.y);
				setFlagY = true;
            }
        }
		// An axis that was not flagged stays 0 here; its world value is discarded below and
		// replaced by the camera's own.
		viewportPosition = new Vector2(viewportX, viewportY);

        sInstance.m_FromCameraPos = sInstance.m_MainCamera.transform.position;
        sInstance.m_ToCameraPos = sInstance.m_MainCamera.ViewportToWorldPoint(viewportPosition);

        if (setFlagX && setFlagY)
        {
            sInstance.m_ToCameraPos = new Vector3(
                    sInstance.m_ToCameraPos.x,
                    sInstance.m_ToCameraPos.y,
                    sInstance.m_MainCamera.transform.position.z );
            sInstance.m_CameraMoveFlag = true;
			// Stores how far the camera will travel, current position minus target.
			m_DiffCameraPosition = sInstance.m_MainCamera.transform.position - sInstance.m_ToCameraPos;
        }
        else if (setFlagX && setFlagY == false)
        {  
            sInstance.m_ToCameraPos = new Vector3(
                    sInstance.m_ToCameraPos.x,
                    sInstance.m_MainCamera.transform.position.y,
                    sInstance.m_MainCamera.transform.position.z);
            sInstance.m_CameraMoveFlag = true;
			m_DiffCameraPosition = sInstance.m_MainCamera.transform.position - sInstance.m_ToCameraPos;
        }
        else if (setFlagX == false && setFlagY)
        {   
            sInstance.m_ToCameraPos = new Vector3(
                    sInstance.m_MainCamera.transform.position.x,
                    sInstance.m_ToCameraPos.y,
                    sInstance.m_MainCamera.transform.position.z);
            sInstance.m_CameraMoveFlag = true;
			m_DiffCameraPosition = sInstance.m_MainCamera.transform.position - sInstance.m_ToCameraPos;
        }
        else if (setFlagX == false && setFlagY == false)
        {
            sInstance.m_CameraMoveFlag = false;
			m_DiffCameraPosition = Vector3.zero;
        }

		sInstance.m_CameraMoveRate = 1f;
	}

	/// <summary>
	/// Decides, rule by rule, whether tapping hitObj may pan the camera, and the first rule that
	/// returns wins. Named backgrounds and covers, field extensions, caution spawners and balloons
	/// never pan. Idle fields, flower beds, explorers, animals and trees can pan, and so can
	/// obstacle trees and rocks; anything else ends in false.
	/// </summary>
	private static bool IsMoveCameraPermitted(Transform hitObj)
	{
		// カメラは当たり判定で動かすオブジェクトはかなり特殊な条件になったので
		// 誰が見ても一目でわかるように分岐を構造化
		string name = hitObj.name;
		switch(name)
		{
		case "OverBridgeFieldCollider":
		case "BushCollider":
		case "Bg_Wavegradetion":
		case "TutorialCover":
			return false;
		}
		
		if (hitObj.GetComponent<ExtendFieldManager>() != null)
		{
			return false;
		}
		
		if (hitObj.GetComponent<FieldCautionSpawner>() != null)
		{
			return false;
		}
		
		if (hitObj.GetComponent<BalloonAnimationManager>() != null)
		{
			return false;
		}

		FieldManager field = hitObj.GetComponent<FieldManager>();
		if (field != null)
		{
			if (field.m_State == FieldManager.FieldState.NONE)
			{
				return true;
			}
		}
		
		FlowerBedManager flowerBed = hitObj.GetComponent<FlowerBedManager>();
		if (flowerBed != null)
		{
			if (flowerBed.m_GrowState == FlowerBedManager.GrowState.NONE)
			{
				return true;
			}
		}
		
		ExplorerManager explorer = hitObj.GetComponent<ExplorerManager>();
		if (explorer != null)
		{
			if (explorer.m_ExplorerState == ExplorerManager.ExplorerState.NONE)
			{
				return true;
			}
		}
		
		ProcessingFacilityManager facilityObj = hitObj.GetComponent<ProcessingFacilityManager>();
		if (facilityObj != null)
		{
			// A facility that is unfinished or has zero completed items is refused; otherwise the
			// later rules decide.
			if (false == facilityObj.CheckBuildingCompletionFlag() ||
                0 == facilityObj.GetCompletionItemCount())
            {
				return false;
			}
		}

		// A shed pans only when it has no completed items and not all of its animals are growing;
		// otherwise the remaining rules decide.
		DomesticAnimalManager domesticAnimal = hitObj.GetComponent<DomesticAnimalManager>();
		if (domesticAnimal != null)
		{
			// 動物が全て生成中の場合の小屋のカメラ移動無効
			if (domesticAnimal.GetCompletionItemCount() == 0
			    && false == domesticAnimal.ActiveAnimalAllGrowing())
			{
				return true;
			}
		}

		AnimalManager animal = hitObj.GetComponent<AnimalManager>();
		if (animal != null)
		{
            if (animal.m_State == AnimalManager.AnimalState.NONE)
            {
                return true;
            }
			else
			{
				return false;
			}
		}
		
		//果物はカメラ移動出来るようにする
		FruitManager fruitObj = hitObj.GetComponent<FruitManager>();
		if (fruitObj != null)
		{
			// The fruit's parent must carry the TreeManager, and fruit on a tree that is idle or
			// waiting pans like the tree itself.
			TreeManager tree = fruitObj.transform.parent.GetComponent<TreeManager>();
			if (tree != null)
			{
				if (tree.m_State == TreeManager.TreeState.NONE ||
				    tree.m_State == TreeManager.TreeState.WAIT)
				{
					return true;
				}
			}
		}

		//木
		TreeManager treeManager = hitObj.GetComponent<TreeManager>();
		if (treeManager != null)
		{
			if (treeManager.m_State == TreeManager.TreeState.NONE ||
			    treeManager.m_State == TreeManager.TreeState.WAIT)
			{
				return true;
			}
		}

		ObstacleTreeManager obstacleTreeManager = hitObj.GetComponent<ObstacleTreeManager>();
		if (obstacleTreeManager != null)
		{
			return true;
		}
		
		RockManager rockObj = hitObj.GetComponent<RockManager>();
		if (rockObj != null)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Computes a pan target by reflecting the object's viewport offset from (0.8, 0.2) about its
	/// own position, rounded to one decimal: an object at viewport (0.6, 0.5) gives a target centre
	/// at (0.4, 0.8). It sets only the zoom flag, and Update starts the pan once the zoom finishes.
	/// </summary>
	public static void SetCameraMoveOrder(Vector3 position, Transform hitObject)
    {
        sInstance.m_FocusObject = hitObject;

        Vector2 viewportPosition = Vector2.zero;
        viewportPosition = sInstance.m_MainCamera.WorldToViewportPoint(position);

        bool setFlag = false;
        bool setFlagY = false;

        float maxViewportX = 0.8f;
        float maxViewportY = 0.2f;
        float viewportX = viewportPosition.x - maxViewportX;
        float viewportY = viewportPosition.y - maxViewportY;
        float reversViewportX = viewportPosition.x + viewportX;
        float reversViewportY = viewportPosition.y + viewportY;

        reversViewportX = Mathf.Round(reversViewportX * 10);
        reversViewportX = reversViewportX / 10;

        reversViewportY = Mathf.Round(reversViewportY * 10);
        reversViewportY = reversViewportY / 10;

		viewportPosition = new Vector2(reversViewportX, reversViewportY);

        sInstance.m_FromCameraPos = sInstance.m_MainCamera.transform.position;
        sInstance.m_ToCameraPos = sInstance.m_MainCamera.ViewportToWorldPoint(viewportPosition);
        
        sInstance.m_CameraSizeFlag = true;
    }
    
    /// <summary>
    /// Lerps from the current position with m_CameraMoveDeltaTime as the factor; a factor of 1
    /// snaps to m_ToCameraPos.
    /// </summary>
    private void CameraMove()
    {
        m_MainCamera.transform.position = Vector3.Lerp(m_MainCamera.transform.position, m_ToCameraPos, m_CameraMoveDeltaTime);
    }
    
    /// <summary>
    /// Eases both the main camera and TouchController's assist camera toward the same size.
    /// </summary>
    private void CameraSize()
    {
        m_MainCamera.orthographicSize = Mathf.Lerp(m_MainCamera.orthographicSize, m_ApproachCameraSize, m_CameraSizeDeltaTime);
		m_TouchController.m_TouchAssistCamera.orthographicSize = Mathf.Lerp(m_TouchController.m_TouchAssistCamera.orthographicSize, m_ApproachCameraSize, m_CameraSizeDeltaTime);
    }
    
    /// <summary>
    /// Starts a pan to an exact world position, z included, keeping whatever lerp factor is
    /// current; unlike the static overload it checks no bounds.
    /// </summary>
    public void SetCameraPositionDiff(Vector3 toPosition)
    {
        m_CameraMoveFlag = true;
        m_ToCameraPos = toPosition;
    }
    
    /// <summary>
    /// Starts a zoom to toSize; when it ends, Update begins a pan to whatever m_ToCameraPos holds.
    /// </summary>
    public void SetCameraSize(float toSize)
    {
        m_CameraSizeFlag = true;
        m_ApproachCameraSize = toSize;
    }

	/// <summary>
	/// Stops both eases and zeroes their factors, so a later ease starts from the beginning.
	/// </summary>
	public static void TouchCameraMoveReset()
	{
		sInstance.m_CameraSizeFlag = false;
		sInstance.m_CameraSizeDeltaTime = 0;

		sInstance.m_CameraMoveFlag = false;
		sInstance.m_CameraMoveDeltaTime = 0;
	}

	/// <summary>
	/// Raises the player by level levels for debugging, granting the unlock items of each level
	/// crossed and adding non-field shop items to the shop lists. The loop covers levels current+1
	/// to current+level-1. m_Level is then set to current+level-1 and AddLevel is called, so from
	/// level 5 with level 3 the loop handles 6 and 7 and m_Level is 7 before AddLevel runs.
	/// </summary>
	public static void DeBugAddLevel(int level)
	{
		LevelController levelParam = sInstance.m_LevelController;
		ItemListParam itemParam = sInstance.m_ItemList;

		int shopLevel = 0;
		List<ItemList> preItemList = new List<ItemList>();

		// レベルが２になったらショップを渡すチュートリアルの関係
		if (PlayerController.GetLevel() + level >= 2) {
			TutorialController.sInstance.ActiveShopButton ();
		}

		// レベルが５になったらショップを渡すチュートリアルの関係
		if (PlayerController.GetLevel() + level >= 5) {
			TutorialController.sInstance.ActiveOrderLineButton ();
		}
		
		// Each level row has six unlock slots handled the same way; a slot counts only when it is
		// set and its function is unlocked.
		for(int i = PlayerController.GetLevel() + 1; i < PlayerController.GetLevel() + level; i++)
		{
			if (levelParam.Param[i].LevelUnLockItem_0 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_0].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_0);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_0)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_0, levelParam.Param[i].LevelUnLockItemCount_0);
				}
				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_0].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_0].ShopType != ShopType.FIELD)
					{
						shopLevel++;
						
						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_0);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_0);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_0);
					}
				}
			}
			if (levelParam.Param[i].LevelUnLockItem_1 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_1].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_1);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_1)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_1, levelParam.Param[i].LevelUnLockItemCount_1);
				}
				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_1].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_1].ShopType != ShopType.FIELD)
					{
						shopLevel++;

						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_1);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_1);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_1);
					}
				}
			}
			if (levelParam.Param[i].LevelUnLockItem_2 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_2].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_2);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_2)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_2, levelParam.Param[i].LevelUnLockItemCount_2);
				}

				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_2].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_2].ShopType != ShopType.FIELD)
					{
						shopLevel++;

						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_2);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_2);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_2);
					}
				}
			}
			if (levelParam.Param[i].LevelUnLockItem_3 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_3].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_3);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_3)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_3, levelParam.Param[i].LevelUnLockItemCount_3);
				}

				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_3].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_3].ShopType != ShopType.FIELD)
					{
						shopLevel++;

						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_3);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_3);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_3);
					}
				}
			}
			if (levelParam.Param[i].LevelUnLockItem_4 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_4].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_4);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_4)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_4, levelParam.Param[i].LevelUnLockItemCount_4);
				}

				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_4].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_4].ShopType != ShopType.FIELD)
					{
						shopLevel++;

						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_4);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_4);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_4);
					}
				}
			}
			if (levelParam.Param[i].LevelUnLockItem_5 != ItemList.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_5].FunctionType))
			{
				preItemList.Add(levelParam.Param[i].LevelUnLockItem_5);
				if (0 < levelParam.Param[i].LevelUnLockItemCount_5)
				{
					PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_5, levelParam.Param[i].LevelUnLockItemCount_5);
				}

				if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_5].ShopType != ShopType.NONE)
				{
					if(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_5].ShopType != ShopType.FIELD)
					{
						shopLevel++;

						PlayerController.AddNewShopItemList(levelParam.Param[i].LevelUnLockItem_5);
						PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_5);
						PlayerController.ColorVariationDecoAdd(levelParam.Param[i].LevelUnLockItem_5);
					}
				}
			}
		}
		
		PlayerController.sInstance.m_Level = PlayerController.GetLevel() + level - 1;
		PlayerController.sInstance.m_DummyLevel = PlayerController.GetDummyLevel() + level - 1;

		PlayerController.AddLevel();
		PlayerController.AddDummyLevel();
		UIController.SetLevel();
	}

	/// <summary>
	/// Counts what is currently producing item: fields growing it in any state other than NONE,
	/// valuable trees growing the fruit that are neither DIE nor NONE, and active animals inside
	/// the matching shed container.
	/// </summary>
	public static int GetFieldItemCount(ItemList item)
	{
		ItemListParam paramList = sInstance.m_ItemList;

		int cnt = 0;

		var tempItem = paramList.Param.ElementAtOrDefault((int)item);
		if (tempItem == null)
		{
			Debug.LogError(item + " int:" + (int)item + " length:" + paramList.Param.Length);
		}

		if (paramList.Param[(int)item].ShopType == ShopType.FIELD)
		{
			foreach (Transform childObj in sInstance.m_FieldBox.transform)
			{
				FieldManager field = childObj.GetComponent<FieldManager>();
				if (field != null)
				{
					if (field.m_State != FieldManager.FieldState.NONE &&
						field.m_GrowItem == item)
					{
						cnt++;
					}
				}
			}
		}

		if (item == ItemList.BANANA || item == ItemList.APPLE || item == ItemList.CACAO || item == ItemList.COCONUT || item == ItemList.PEAR)
		{
			// Found by child name under m_Game, not through m_ValuableTreeBox.
			Transform valuableTreeBox = sInstance.m_Game.transform.FindChild("ValuableTreeBox");
			if (valuableTreeBox != null)
			{
				foreach (Transform child in valuableTreeBox)
				{
					TreeManager tree = (TreeManager)child.GetComponent<TreeManager>();
					if (tree != null)
					{
						if (tree.m_State != TreeManager.TreeState.DIE &&
						    tree.m_State != TreeManager.TreeState.NONE &&
							(ItemList)tree.m_GrowItem == item)
						{
							cnt++;
						}
					}
				} 
			}
		}
		
		if (item == ItemList.CHICKEN ||
			item == ItemList.BEE ||
			item == ItemList.COW ||
			item == ItemList.PIG)
		{
			string boxName = string.Empty;
			string rootName = string.Empty;
			switch(item)
			{
			case ItemList.CHICKEN:
				boxName = "ChickenCoopBox";
				rootName = "CHICKENCOOP/GameObject";
				break;
			case ItemList.BEE:
				boxName = "ApiaryBox";
				rootName = "APIARY/GameObject";
				break;
			case ItemList.COW:
				boxName = "CowPastureBox";
				rootName = "COWPASTURE/GameObject";
				break;
			case ItemList.PIG:
				boxName = "PigPenBox";
				rootName = "PIGPEN/GameObject";
				break;
			}
			
			// Counts the active children under the shed path found inside the container with the
			// matching name.
			foreach(Transform child in sInstance.m_Game.transform)
			{
				if(child.name == boxName)
				{
					Transform target = child.FindChild(rootName);
					if(target != null)
					{
						foreach(Transform target_child in target)
						{
							if(target_child.gameObject.activeSelf)
							{
								cnt++;
							}
						}
					}
				}
			}
		}
		
		return cnt;
	}
	
	public static ItemListParam.InnerClass GetItemParam(ItemList item)
	{
		// ItemList.NONEはメンテナンスアイテムのデータが存在する
		if (item == ItemList.NONE)
		{
			return null;
		}

		return sInstance.m_ItemList.Param[(int)item];
	}

	/// <summary>
	/// Item rows by enum name and by ObjectId, filled once in Awake; the keys must be unique.
	/// </summary>
	private Dictionary<string, ItemListParam.InnerClass> name2item = new Dictionary<string, ItemListParam.InnerClass>();
	private Dictionary<int, ItemListParam.InnerClass> objectId2item = new Dictionary<int, ItemListParam.InnerClass>();

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown id, here and in
	/// GetEnumCountByObjectId.
	/// </summary>
	public static ItemListParam.InnerClass GetItemParamByObjectId(int id)
	{
		return sInstance.objectId2item[id];
	}

	/// <summary>
	/// Returns the enum value of the item with this ObjectId.
	/// </summary>
	public static int GetEnumCountByObjectId(int id)
	{
		return (int)sInstance.objectId2item[id].ObjectName;
	}

	/// <summary>
	/// Builds both lookups from m_ItemList.Param; Dictionary.Add throws on a repeated name or
	/// ObjectId.
	/// </summary>
	private void _InitializeItemTable()
	{
		foreach (var item in m_ItemList.Param)
		{
			name2item.Add(((ItemList)item.ObjectName).ToString(), item );
			objectId2item.Add(item.ObjectId, item);
		}
	}

	public static bool IsExistItem(string name)
	{
		return sInstance.name2item.ContainsKey(name);
	}

	/// <summary>
	/// Lookup by enum name that does not throw; item is null when the name is absent.
	/// </summary>
	public static bool TryGetItemByName(string name, out ItemListParam.InnerClass item)
	{
		return sInstance.name2item.TryGetValue(name, out item);
	}
	
	/// <summary>
	/// Throws when name is unknown; check IsExistItem or use TryGetItemByName first.
	/// </summary>
	public static ItemList GetItemNameByName(string name)
	{
		return sInstance.name2item[name].ObjectName;
	}
	
	/// <summary>
	/// Walks every row through the name table; the result follows the dictionary's enumeration
	/// order.
	/// </summary>
	public static List<ItemListParam.InnerClass> GetItemsByShopType(ShopType type)
	{
		return sInstance.name2item
			.Where(c => c.Value.ShopType == type)
			.Select(c => c.Value)
			.ToList();
	}
	
	/// <summary>
	/// Current local time in DateTime ticks of 100 ns each, shifted by m_DeltaTime only when the
	/// debug menu is on, so a debug shift moves every timer built on this.
	/// </summary>
	public static long GetNowTime()
	{
		long currentTime = DateTime.Now.Ticks;
		
		if (Property.debugMenu)
		{
			currentTime += sInstance.m_DeltaTime;
		}
		
		return currentTime;
	}
	
	/// <summary>
	/// Whole seconds from time to now, at 10,000,000 ticks per second and truncated toward zero, so
	/// 25,000,000 ticks ago gives 2.
	/// </summary>
	public static long GetDiffTime(long time)
	{
		long currentTime = GameController.GetNowTime();
		long diffTime = (currentTime - time) / 10000000;

		return diffTime;
	}

	/// <summary>
	/// Now plus time seconds in ticks; 1000*1000*10 is 10,000,000 ticks per second, so 60 adds
	/// 600,000,000.
	/// </summary>
	public static long GetAfterTime(long time)
	{
		long currentTime = GameController.GetNowTime();
		long afterTime = currentTime + (time * 1000 * 1000 * 10);
		
		return afterTime;
	}

	/// <summary>
	/// Float seconds allow fractions: 1.5 adds 15,000,000 ticks.
	/// </summary>
	public static long GetAfterTime(float time)
	{
		long currentTime = GetNowTime();
		long afterTime = currentTime + (long)(time * 10000000);

		return afterTime;
	}
	
	/// <summary>
	/// A time of 60 or less costs 1. Above that, m = time / 60 in integer division feeds
	/// round(sqrt(5m + 20) / 5); for 3600, m is 60, sqrt(320) is about 17.9, divided by 5 is about
	/// 3.58, which rounds to 4.
	/// </summary>
	public static int getShortageRubyCount(long time)
	{
		return (time <= 60 ? 1 : (int)Math.Round(Mathf.Sqrt(5 * (time / 60) + 20) / 5));
	}

	/// <summary>
	/// Formats seconds as mm:ss under an hour and as hh:mm:ss from an hour up, each part
	/// zero-padded to two digits: 59 gives 00:59, 125 gives 02:05 and 3725 gives 01:02:05.
	/// </summary>
	public string ConvertTimer(int second)
	{
		Converter<int, string> f = (int num) => num >= 10 ? num.ToString() : ("0" + num.ToString());

		int m = second / 60;

		if (second < 60)
		{
			return "00:" + f(second);
		}
		else if (second < 3600)
		{
			return f(m) + ":" + f((second - 60 * m));
		}
		else
		{
			int h = m / 60;
			m = m - 60 * h;
			return f(h) + ":" + f(m) + ":" + f((second - 3600 * h - 60 * m));
		}
	}

	//============================
	//FriendIsland固有関数
	//===========================
	
	private void CreateCatFood()
	{
		// Drops one cat food on a random free cell under m_StarRockBox and refreshes the free-cell
		// list; nothing happens when no cell is free.
		List<int> emptyMapID = MapController.GetEmptyMapId();
		if(emptyMapID.Count <= 0)
		{
			return;
		}
		
		// Random.Range with int arguments excludes the maximum, so any index in the list can be
		// picked.
		int rand = emptyMapID[UnityEngine.Random.Range(0, emptyMapID.Count)];
		GameObject catFood = (GameObject)Instantiate(m_CatFood);
		catFood.transform.parent = m_StarRockBox.transform;
		catFood.transform.name = catFood.transform.name.Replace("(Clone)",string.Empty);
		ObjectManager objectManager = catFood.GetComponent<ObjectManager>();

		objectManager.SetOnMap(rand, (int)ItemList.CATFOOD);

		MapController.SetEmptyMapId();
	}
	
	/// <summary>
	/// A butterfly appears only when GetLevelFromMyIsland reaches
	/// FlowerBedSettings.FLOWERBED_UNLOCK_LV and the grid has at least one FLOWERPOINT cell.
	/// </summary>
	private void CreateFlowerSeed()
	{
        if(FriendIslandController.GetLevelFromMyIsland() < FlowerBedSettings.FLOWERBED_UNLOCK_LV)
        {
            return;
        }

		List<MapGridController> list = MapController.m_MapGrid.Where(c => c.m_ObjectType == (int)ItemList.FLOWERPOINT).ToList();
		int count = list.Count;
		if(count == 0)
		{
			return;
		}
		
		ButterflyAnimationManager butterfly = AnimalController.sInstance.AppearButterflyInFriendIsland();
	}
	
	/// <summary>
	/// On the player's own island, asks the server for star-rock settings and spawns one rock per
	/// full respawn interval since the last spawn, capped by free slots. With 30 h elapsed and an
	/// interval of 12 that gives 2, and with a max of 3 and 2 present only 1 is made. The timestamp
	/// is then set to now, so the remaining 6 h do not carry over. Request failures are ignored.
	/// </summary>
	public void CreateStarRock()
	{
		if(FriendIslandController.In() == true)
		{
			return;
		}
		
		WebRequest.sInstance.GetRockstarParam(
		result =>
		{
			ROCKSTAR_MAX_COUNT = result.maxStarNum;
			ROCKSTAR_RESPAWN_TIME = result.interval;
			
			int childCount = m_StarRockBox.transform.childCount;
            if (childCount >= ROCKSTAR_MAX_COUNT)
            {
                return;
            }

            List<int> emptyMapID = MapController.GetEmptyMapId();
            if (emptyMapID.Count == 0)
            {
                return;
            }

            long starRockTime = GetStarRockTime();
           	// A zero timestamp means no spawn time is recorded yet, and nothing spawns.
           	if(starRockTime == 0)
           	{
				return;
			}
			
			long diffTime = GetDiffTime(starRockTime);
			int hour = (int)(diffTime / 3600);
			int createCount = hour / ROCKSTAR_RESPAWN_TIME;
			
			int max = ROCKSTAR_MAX_COUNT - childCount;
			// ★みたいなものが設置できる数をひとまとめにした
			createCount = max <= createCount ? max : createCount;
			
			if(createCount <= 0)
			{
				return;
			}
			Debug.Log("ROCKSTAR_RESPAWN_TIME:" + ROCKSTAR_RESPAWN_TIME);

			SetUpStarRock(emptyMapID, createCount, result);

			SetStarRockTime(GetNowTime());
		},
		() =>
		{
			// 実は何もしていない
		}
		);
	}

	/// <summary>
	/// Spawns count star rocks on distinct random cells from emptyMapIDs and removes each chosen
	/// cell from the caller's list, so count must not exceed the list's length. Each rock gets the
	/// next unique id, and the chosen cells are returned.
	/// </summary>
	public List<int> SetUpStarRock(List<int> emptyMapIDs, int count, RockstarMasterModel model)
    {
		List<int> createMapID = new List<int>();

        for (int i = 0; i < count; i++)
        {
            int index = UnityEngine.Random.Range(0, emptyMapIDs.Count);
            int mapID = emptyMapIDs[index];
            createMapID.Add(mapID);
            emptyMapIDs.RemoveAt(index);


            GameObject rockStar = (GameObject)Instantiate(m_RockStar);
            rockStar.transform.parent = m_StarRockBox.transform;
            rockStar.transform.name = rockStar.transform.name.Replace("(Clone)", string.Empty);
            ObjectManager objectManager = rockStar.GetComponent<ObjectManager>();

            if (objectManager != null)
            {
                objectManager.SetOnMap(mapID, (int)ItemList.ROCKSTAR);
            }

            RockManager rockmanager = rockStar.GetComponent<RockManager>();
            if (rockmanager != null)
            {
                rockmanager.SetItem(model, m_RockStarUniqueId);
            }
            
            m_RockStarUniqueId++;
        }
		
		return createMapID;
    }

	/// <summary>
	/// True once the star-rock container holds at least ROCKSTAR_MAX_COUNT children, cat food
	/// included.
	/// </summary>
	public static bool IsStarRockMax()
	{
		return (sInstance.ROCKSTAR_MAX_COUNT <= sInstance.m_StarRockBox.transform.childCount);
	}

	/// <summary>
	/// True while no spawn time is stored, that is while m_CreateStarRockTime is 0.
	/// </summary>
	public static bool IsFirstStarRockExisting()
	{
		return (sInstance.m_CreateStarRockTime == 0);
	}

	public static void SetStarRockTime(long time)
	{
		sInstance.m_CreateStarRockTime = time;
	}
	
	public static long GetStarRockTime()
	{
		return sInstance.m_CreateStarRockTime;
	}
	
	/// <summary>
	/// Spawns an experience star under parentObj, plays one of the four animations ExpStar_0 to
	/// ExpStar_3 at random, and grants experience. Mole, big mole and butterfly clones give 1,
	/// crabs give 2 and fish give 3; any other parent gives the grow item's ExperiencePoint.
	/// </summary>
	public static void CreateExpStar(GameObject parentObj, ItemList growItem = ItemList.WHEAT)
	{
		GameObject star = (GameObject)Instantiate(sInstance.m_ExpStar);
		star.transform.parent = parentObj.transform;
		star.transform.localPosition = Vector3.zero;
		star.GetComponent<Animation>().Play(string.Concat(new object[] { "ExpStar_", UnityEngine.Random.Range(0, 4) }));
		star.GetComponent<ExperienceStar>().m_GrowItem = (ItemListProperty)growItem;
		star.GetComponent<ExperienceStar>().m_DestroySelfFlag = true;

		bool isBonus = false;
		int bonus = 0;

		if(parentObj != null)
		{
			string parentName = parentObj.name;
			switch (parentName)
			{
				case "Mole(Clone)":
				case "BigMole(Clone)":
				case "Butterfly(Clone)":
					isBonus = true;
					bonus = 1;
				break;

				case "Crab(Clone)":
				case "BigCrab(Clone)":
					isBonus = true;
					bonus = 2;
				break;

				case "Fish(Clone)":
				case "BigFish(Clone)":
					isBonus = true;
					bonus = 3;
				break;
			}
		}
		
		if (isBonus)
		{
			PlayerController.AddExperience(bonus);
		}
		else
		{
			PlayerController.AddExperience(sInstance.m_ItemList.Param[(int)growItem].ExperiencePoint);
		}
	}
	
	/// <summary>
	/// lv*50 plus a random share of lv squared; at level 10 this is 500 plus 0 to 100.
	/// </summary>
	public static int PresentCoinCount()
	{
		int count = 0;
		int lv = PlayerController.GetLevel();
		
		float rand = UnityEngine.Random.value;
		count = lv * 50 + (int)(Mathf.Pow(lv, 2) * rand);
		
		return count;
	}
	
	public static int PresentExpCount()
	{
		int count = 0;
		//経験値は現在固定
		float rand = UnityEngine.Random.value;
		
		count = 100;
		
		return count;
	}

	/// <summary>
	/// Picks a random item among the ten highest-selling unlocked barn or silo items, falling back
	/// to WHEAT when none qualify. Fewer than ten candidates shrink the range, so 4 items give
	/// indexes 0 to 3.
	/// </summary>
	public static ItemList PresentProductItem()
	{
		ItemListParam.InnerClass[] paramList = sInstance.m_ItemList.Param;
		List<ItemList> list = new List<ItemList>();
		for (int i = 0; i < paramList.Length; i++)
		{
			if(paramList[i].IsUnlockedLevel)
			{
				if (paramList[i].IsBarnItem ||
					paramList[i].IsSiloItem)
				{
					list.Add(paramList[i].ObjectName);
				}
			}
		}
		
		list.Sort(new ProductItemCompare());

		//在庫が無ければ小麦
		if(list.Count == 0)
		{
			list.Add(ItemList.WHEAT);
		}
		
		int selectNum = UnityEngine.Random.Range(0, Math.Min(10, list.Count));
		
		return list[selectNum];
	}

	/// <summary>
	/// Weighted draw over unlocked ROCKSTAR deco items. GachaPercent values are summed in
	/// enumeration order until the sum exceeds Random.value, which lies between 0 and 1, so weights
	/// of 0.3 and 0.7 give the first item for a draw of 0.25. When nothing is unlocked or the
	/// weights sum below the draw, PINKTILE is returned. Repeated ObjectNames make Dictionary.Add
	/// throw.
	/// </summary>
	public static ItemList PresentDecoPart()
	{
		ItemListParam paramList = sInstance.m_ItemList;
		List<ItemList> list = new List<ItemList>();
		Dictionary<ItemList, float> purchasableItems = new Dictionary<ItemList, float>();
		int lv = PlayerController.GetLevel();

		for (int i = 0; i < paramList.Param.Length; i++)
		{
			if (paramList.Param[i].UnLockLevel <= lv &&
				paramList.Param[i].DecoType == DecoType.ROCKSTAR)
			{
				purchasableItems.Add(paramList.Param[i].ObjectName, paramList.Param[i].GachaPercent);
			}
		}

		if (purchasableItems.Count == 0)
		{
			purchasableItems.Add(ItemList.PINKTILE, 100.0f);
		}

		float percent_all = UnityEngine.Random.value;
		float percent_range = 0.0f;
		ItemList ret = ItemList.NONE;

		foreach (var element in purchasableItems.Select(c => c))
		{
			percent_range += element.Value;
			if (percent_all < percent_range)
			{
				ret = element.Key;
				break;
			}
		}

		if (ret == ItemList.NONE)
		{
			ret = ItemList.PINKTILE;
		}

		return ret;
	}

	/// <summary>
	/// Number of unlocked FIELD shop entries, which sets the viewport bounds for fields in
	/// SetCameraPositionDiff.
	/// </summary>
	public static int HarvestActiveCount()
	{
		int cnt = 0;

		int lv = PlayerController.GetLevel();
		ItemListParam paramList = sInstance.m_ItemList;
		for (int i = 0; i < paramList.Param.Length; i++)
		{
			if (paramList.Param[i].UnLockLevel <= lv &&
				paramList.Param[i].ShopType == ShopType.FIELD)
			{
				cnt++;
			}
		}
		return cnt;
	}
	
	/// <summary>
	/// Same count for FLOWERSEED entries, used for flower beds.
	/// </summary>
	public static int GetActiveFlowerBedCount()
	{
		int cnt = 0;

		int lv = PlayerController.GetLevel();
		ItemListParam paramList = sInstance.m_ItemList;
		for (int i = 0; i < paramList.Param.Length; i++)
		{
			if (paramList.Param[i].UnLockLevel <= lv &&
				paramList.Param[i].ShopType == ShopType.FLOWERSEED)
			{
				cnt++;
			}
		}
		return cnt;
	}

	public static List<ItemList> NotTurnObjectList()
	{
		List<ItemList> list =  new List<ItemList>();
		
		list.Add(ItemList.WOODFENCE);
		list.Add(ItemList.HEDGE);
		list.Add(ItemList.SMALLHEDGE);
		
		return list;
	}

	/// <summary>
	/// Resolves any move in progress so the save sees settled positions: an object with a previous
	/// cell goes back to it, and a new one is destroyed and move mode is closed.
	/// </summary>
	public static void SavePrepare()
	{
		//  移動モード中のゴミ掃除
		if(TouchController.GetMovingModeFlag() == true)
		{
			if(TouchController.sInstance.GetPurchaseFlag() == true)
			{
				TouchController.sInstance.SetPurchaseFlag(false);
				TouchController.SetRubyRubyPurchaseFlag(false);
			}
		}

		//移動中のオブジェクトが存在するなら強制追い出しパッチ
		if (ObjectManager.m_MovingObject != null)
		{
			if (ObjectManager.m_MovingObject.m_OldMapId != -1)
			{
				TouchController.sInstance.ReturnOldPosithin(ObjectManager.m_MovingObject);
			}
			else
			{
				ObjectManager.m_MovingObject.Destroy();
				TouchController.sInstance.CloseObjectMoveAssist();
				TouchController.sInstance.SetMovingObject(null);
				TouchController.SetMovingModeFlag(false);
			}
		}
	}
	
	/// <summary>
	/// Returns 0 for an item outside the table, otherwise its DiamondSide.
	/// </summary>
	public static int GetDiamondSide(ItemList item)
	{
		ItemListParam.InnerClass[] paramList = sInstance.m_ItemList.Param;
		if (item < 0 || paramList.Length <= (int)item)
		{
			return 0;
		}

		return paramList[(int)item].DiamondSide;
	}

	/// <summary>
	/// Same search as EdgeLength, applied to the item's DiamondSide; an item outside the table
	/// gives 1.
	/// </summary>
	public static int GetSidesLength(ItemList item)
	{
		int num = GetDiamondSide(item);

		// 平方根をとる 1x1=2 2x2=5 3x3=10 4x4=17

		int i;
		for (i = 1; i * i < num; i++)
		{
		}
		return i;
	}

	/// <summary>
	/// Works in two passes. The first switches the sprite to the shared base of a colour family, so
	/// every stool variant uses the WHITESTOOL sprite. The second tints it with the colour of the
	/// exact variant. Items in neither switch keep both their sprite and their colour.
	/// </summary>
	public static void ColorVariationDeco(ItemList item, exSprite sprite)
	{
		switch (item)
		{
		    // These keep their own sprite, since the bare break leaves them unchanged.
		    case ItemList.BAMBOOGRASS:
		    case ItemList.GOLDFISHBOWL:
		    case ItemList.MORNINGGLORY:
		    case ItemList.FOOTBALLBLUE:
		    case ItemList.FOOTBALLYELLOW:
		    case ItemList.GOALPOST:
		    case ItemList.WINCUP:
		    case ItemList.SNAILSEAT:
		        break;

		    case ItemList.WHITESTOOL:
		    case ItemList.BLACKSTOOL:
		    case ItemList.BROWNSTOOL:
		    case ItemList.REDSTOOL:
		    case ItemList.YELLOWSTOOL:
		    case ItemList.BLUESTOOL:
			    SpriteUtility.SetItemSprite(sprite, ItemList.WHITESTOOL, ItemMaterialType.Default);
				break;
		    case ItemList.WHITETILE:
		    case ItemList.PINKTILE:
		    case ItemList.SAKURATILE:
		    case ItemList.REDTILE:
		    case ItemList.BROWNTILE:
		    case ItemList.YELLOWTILE:
		    case ItemList.ORANGETILE:
		    case ItemList.BLUETILE:
		    case ItemList.PURPLETILE:
		    case ItemList.LIGHTBLUETILE:
		    case ItemList.MINTTILE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.WHITETILE, ItemMaterialType.Default);
				break;
			case ItemList.BLACKFENCE:
			case ItemList.BROWNFENCE:
			case ItemList.REDFENCE:
			case ItemList.YELLOWFENCE:
			case ItemList.BLUEFENCE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.WOODFENCE, ItemMaterialType.Default);
				break;
			case ItemList.BLACKBENCH:
			case ItemList.BROWNBENCH:
			case ItemList.REDBENCH:
			case ItemList.YELLOWBENCH:
			case ItemList.BLUEBENCH:
			    SpriteUtility.SetItemSprite(sprite, ItemList.WHITEBENCH, ItemMaterialType.Default);
				break;
			case ItemList.CHAIRBLACK:
			case ItemList.CHAIRBROWN:
			case ItemList.CHAIRRED:
			case ItemList.CHAIRYELLOW:
			case ItemList.CHAIRBLUE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.CHAIRWHITE, ItemMaterialType.Default);
				break;
			case ItemList.PINWHEELYELLOW:
			case ItemList.PINWHEELORANGE:
			case ItemList.PINWHEELRED:
			case ItemList.PINWHEELPINK:
			case ItemList.PINWHEELLIGHTPINK:
			case ItemList.PINWHEELPURPLE:
			case ItemList.PINWHEELBLUE:
			case ItemList.PINWHEELLIGHTBLUE:
			case ItemList.PINWHEELGREEN:
			case ItemList.PINWHEELWHITE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.PINWHEELYELLOW, ItemMaterialType.Default);
				break;
			case ItemList.TABLEWHITE:
			case ItemList.TABLEDARKBROWN:
			case ItemList.TABLERED:
			case ItemList.TABLEYELLOW:
			case ItemList.TABLELIGHTBLUE:
			case ItemList.TABLEBROWN:
			    SpriteUtility.SetItemSprite(sprite, ItemList.TABLEBROWN, ItemMaterialType.Default);
				break;
			case ItemList.PARKFENCEPINK:
			case ItemList.PARKFENCERED:
			case ItemList.PARKFENCEPURPLE:
			case ItemList.PARKFENCEBLUE:
			case ItemList.PARKFENCEGREEN:
			case ItemList.PARKFENCEWHITE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.PARKFENCEPINK, ItemMaterialType.Default);
				break;
			case ItemList.HEARTFENCE:
			case ItemList.HEARTFENCEHOTPINK:
			case ItemList.HEARTFENCEDEEPPINK:
			case ItemList.HEARTFENCEORANGE:
			case ItemList.HEARTFENCEBROWN:
			case ItemList.HEARTFENCEDARKBROWN:
			    SpriteUtility.SetItemSprite(sprite, ItemList.HEARTFENCE, ItemMaterialType.Default);
				break;
			case ItemList.SNOOPYSNOWMANBLUE:
			case ItemList.SNOOPYSNOWMANPURPLE:
			    SpriteUtility.SetItemSprite(sprite, ItemList.SNOOPYSNOWMANPINK, ItemMaterialType.Default);
				break;
			case ItemList.PINKFENCE:
			case ItemList.PURPLEFENCE:
			case ItemList.DARKBLUEFENCE:
			case ItemList.GREENFENCE:
			case ItemList.ORANGEFENCE:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.WOODFENCE, ItemMaterialType.Default);
			}
				break;
			case ItemList.IRONFENCEPINK:
			case ItemList.IRONFENCEBLACK:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.IRONFENCEWHITE, ItemMaterialType.Default);
			}
				break;
			case ItemList.GOTHICFENCEWHITE:
			case ItemList.GOTHICFENCEPINK:
			case ItemList.GOTHICFENCEBROWN:
			case ItemList.GOTHICFENCEDDARKBROWN:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.GOTHICFENCEWHITE, ItemMaterialType.Default);
			}
				break;
			case ItemList.MOSAICTILE2:
			case ItemList.MOSAICTILE3:
			case ItemList.MOSAICTILE4:
			case ItemList.MOSAICTILE5:
			case ItemList.MOSAICTILE6:
			case ItemList.MOSAICTILE7:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.MOSAICTILE1, ItemMaterialType.Default);
			}
				break;
			case ItemList.STUFFEDNYANKOPINK:
			case ItemList.STUFFEDNYANKOBLUE:
			case ItemList.STUFFEDNYANKOPURPLE:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.STUFFEDNYANKORED, ItemMaterialType.Default);
				break;
			}
			case ItemList.TIRERED:
			case ItemList.TIREYELLOW:
			case ItemList.TIREBLUE:
			case ItemList.TIREPINK:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.TIREPINK, ItemMaterialType.Default);
			}
				break;
			case ItemList.JAPANESETILEGRAY:
			case ItemList.JAPANESETILEBEIGE:
			case ItemList.JAPANESETILEGREEN:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.JAPANESETILE, ItemMaterialType.Default);
			}
				break;
			case ItemList.BALLTOSSGAMEYELLOW:
			case ItemList.BALLTOSSGAMEBLUE:
			case ItemList.BALLTOSSGAMERED:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.BALLTOSSGAMEWHITE, ItemMaterialType.Default);
			}
				break;
			case ItemList.WHITETILE2:
			case ItemList.BLACKTILE:
			{
				SpriteUtility.SetItemSprite(sprite, ItemList.WHITETILE, ItemMaterialType.Default);
			}
				break;
		}

		// Tints taken from arrays index the serialized colour tables, so each table needs every
		// entry used here, for example PINWHEELCOLOR up to index 9.
		switch (item)
		{
			case ItemList.WHITESTOOL:
			case ItemList.WHITEBENCH:
			case ItemList.TABLEWHITE:
			case ItemList.WHITETILE:
			case ItemList.WHITETILE2:
				sprite.color = sInstance.WHITETILE;
				break;
			case ItemList.BLACKSTOOL:
			case ItemList.BLACKTILE:
			case ItemList.BLACKFENCE:
			case ItemList.BLACKBENCH:
			case ItemList.CHAIRBLACK:
			case ItemList.TABLEDARKBROWN:
				sprite.color = sInstance.BLACK;              
				break;
			case ItemList.IRONFENCEBLACK:
				sprite.color = sInstance.BLACK2;
				break;
			case ItemList.BLUESTOOL:
			case ItemList.BLUEFENCE:
			case ItemList.BLUEBENCH:
			case ItemList.CHAIRBLUE:
			case ItemList.TABLELIGHTBLUE:
				sprite.color = sInstance.BLUE; 
				break;
			case ItemList.BROWNSTOOL:
			case ItemList.BROWNFENCE:
			case ItemList.BROWNBENCH:
			case ItemList.CHAIRBROWN:
			case ItemList.TABLEBROWN:
				sprite.color = sInstance.BROWN; 
				break;
			case ItemList.REDSTOOL:
			case ItemList.REDFENCE:
			case ItemList.REDBENCH:
			case ItemList.CHAIRRED:
			case ItemList.TABLERED:
				sprite.color = sInstance.RED; 
				break;
			case ItemList.YELLOWSTOOL:
			case ItemList.YELLOWFENCE:
			case ItemList.YELLOWBENCH:
			case ItemList.CHAIRYELLOW:
			case ItemList.TABLEYELLOW:
				sprite.color = sInstance.YELLOW; 
				break;
			case ItemList.PINWHEELYELLOW:
				sprite.color = sInstance.PINWHEELCOLOR[0];
				break;
			case ItemList.PINWHEELORANGE:
				sprite.color = sInstance.PINWHEELCOLOR[1];
				break;
			case ItemList.PINWHEELRED:
				sprite.color = sInstance.PINWHEELCOLOR[2];
				break;
			case ItemList.PINWHEELPINK:
				sprite.color = sInstance.PINWHEELCOLOR[3];
				break;
			case ItemList.PINWHEELLIGHTPINK:
				sprite.color = sInstance.PINWHEELCOLOR[4];
				break;
			case ItemList.PINWHEELPURPLE:
				sprite.color = sInstance.PINWHEELCOLOR[5];
				break;
			case ItemList.PINWHEELBLUE:
				sprite.color = sInstance.PINWHEELCOLOR[6];
				break;
			case ItemList.PINWHEELLIGHTBLUE:
				sprite.color = sInstance.PINWHEELCOLOR[7];
				break;
			case ItemList.PINWHEELGREEN:
				sprite.color = sInstance.PINWHEELCOLOR[8];
				break;
			case ItemList.PINWHEELWHITE:
				sprite.color = sInstance.PINWHEELCOLOR[9];
				break;
			case ItemList.GOTHICFENCEWHITE:
				sprite.color = sInstance.GOTHICFENCECOLOR[0];
				break;
			case ItemList.GOTHICFENCEPINK:
				sprite.color = sInstance.GOTHICFENCECOLOR[1];
				break;
			case ItemList.GOTHICFENCEBROWN:
				sprite.color = sInstance.GOTHICFENCECOLOR[2];
				break;
			case ItemList.GOTHICFENCEDDARKBROWN:
				sprite.color = sInstance.GOTHICFENCECOLOR[3];
				break;
			case ItemList.PARKFENCEPINK:
				sprite.color = sInstance.PARKFENCECOLOR[0];
				break;
			case ItemList.PARKFENCERED:
				sprite.color = sInstance.PARKFENCECOLOR[1];
				break;
			case ItemList.PARKFENCEPURPLE:
				sprite.color = sInstance.PARKFENCECOLOR[2];
				break;
			case ItemList.PARKFENCEBLUE:
				sprite.color = sInstance.PARKFENCECOLOR[3];
				break;
			case ItemList.PARKFENCEGREEN:
				sprite.color = sInstance.PARKFENCECOLOR[4];
				break;
			case ItemList.PARKFENCEWHITE:
				sprite.color = sInstance.PARKFENCECOLOR[5];
				break;
			case ItemList.BALLTOSSGAMEWHITE:
				sprite.color = sInstance.BALLTOSSGAMECOLOR[0];
				break;
			case ItemList.BALLTOSSGAMERED:
				sprite.color = sInstance.BALLTOSSGAMECOLOR[1];
				break;
			case ItemList.BALLTOSSGAMEYELLOW:
				sprite.color = sInstance.BALLTOSSGAMECOLOR[2];
				break;
			case ItemList.BALLTOSSGAMEBLUE:
				sprite.color = sInstance.BALLTOSSGAMECOLOR[3];
				break;
			case ItemList.HEARTFENCE:
				sprite.color = sInstance.HEARTFENCECOLOR[0];
				break;
			case ItemList.HEARTFENCEHOTPINK:
				sprite.color = sInstance.HEARTFENCECOLOR[1];
				break;
			case ItemList.HEARTFENCEDEEPPINK:
				sprite.color = sInstance.HEARTFENCECOLOR[2];
				break;
			case ItemList.HEARTFENCEORANGE:
				sprite.color = sInstance.HEARTFENCECOLOR[3];
				break;
			case ItemList.HEARTFENCEBROWN:
				sprite.color = sInstance.HEARTFENCECOLOR[4];
				break;
			case ItemList.HEARTFENCEDARKBROWN:
				sprite.color = sInstance.HEARTFENCECOLOR[5];
				break;
			case ItemList.JAPANESETILEBEIGE:
				sprite.color = sInstance.JAPANESETILE[0];
				break;
			case ItemList.JAPANESETILEGREEN:
				sprite.color = sInstance.JAPANESETILE[1];
				break;
			case ItemList.JAPANESETILEGRAY:
				sprite.color = sInstance.JAPANESETILE[2];
				break;
			case ItemList.JAPANESETILE:
				sprite.color = sInstance.JAPANESETILE[3];
				break;
			case ItemList.MOSAICTILE1:
				sprite.color = sInstance.MOSAICTILE[0];
				break;
			case ItemList.MOSAICTILE2:
				sprite.color = sInstance.MOSAICTILE[1];
				break;
			case ItemList.MOSAICTILE3:
				sprite.color = sInstance.MOSAICTILE[2];
				break;
			case ItemList.MOSAICTILE4:
				sprite.color = sInstance.MOSAICTILE[3];
				break;
			case ItemList.MOSAICTILE5:
				sprite.color = sInstance.MOSAICTILE[4];
				break;
			case ItemList.MOSAICTILE6:
				sprite.color = sInstance.MOSAICTILE[5];
				break;
			case ItemList.MOSAICTILE7:
				sprite.color = sInstance.MOSAICTILE[6];
				break;
			case ItemList.IRONFENCEPINK:
			case ItemList.PINKFENCE:
				sprite.color = sInstance.PINK;
				break;
			case ItemList.PURPLEFENCE:
				sprite.color = sInstance.PURPLE;
				break;
			case ItemList.DARKBLUEFENCE:
				sprite.color = sInstance.DARKBLUE;
				break;
			case ItemList.GREENFENCE:
				sprite.color = sInstance.GREEN;
				break; 
			case ItemList.ORANGEFENCE:
				sprite.color = sInstance.ORANGEFENCE;
				break; 
		    case ItemList.SAKURATILE:
				sprite.color = sInstance.SAKURATILE;
				break;
		    case ItemList.PINKTILE:
				sprite.color = sInstance.PINKTILE;
				break;
		    case ItemList.REDTILE:
				sprite.color = sInstance.REDTILE;
				break;
		    case ItemList.BROWNTILE:
				sprite.color = sInstance.BROWNTILE;
				break;
		    case ItemList.YELLOWTILE:
				sprite.color = sInstance.YELLOWTILE;
				break;
		    case ItemList.ORANGETILE:
				sprite.color = sInstance.ORANGETILE;
				break;
		    case ItemList.BLUETILE:
				sprite.color = sInstance.BLUETILE;
				break;
		    case ItemList.PURPLETILE:
				sprite.color = sInstance.PURPLETILE;
				break;
		    case ItemList.LIGHTBLUETILE:
				sprite.color = sInstance.LIGHTBLUETILE;
				break;
		    case ItemList.MINTTILE:
				sprite.color = sInstance.MINTTILE;
				break;
		    case ItemList.TIREPINK:
		        sprite.color = sInstance.TIRECOLOR[0];
		        break;
		    case ItemList.TIRERED:
		        sprite.color = sInstance.TIRECOLOR[1];
		        break;
		    case ItemList.TIREYELLOW:
		        sprite.color = sInstance.TIRECOLOR[2];
		        break;
		    case ItemList.TIREBLUE:
		        sprite.color = sInstance.TIRECOLOR[3];
		        break;
		}
	}

	/// <summary>
	/// True when no touch is in progress, touches are allowed and no dialog is in front.
	/// </summary>
	public bool IsTouchFree()
	{
        return !TouchController.GetTouchingFlag() && TouchController.m_TouchableFlag
            && Singleton<DialogManager>.I.ForefrontPanel == null;
	}

	//ゲームシーンにいるかの確認
	public static bool IsInGameScene()
	{
		// インスタンスがない=複数生成ありえないことからゲームシーンにいることは確定している
		if (sInstance != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts from the table's BuyMoney, with overrides: FIELD costs four times as much while
	/// ForceDispositionManager.IsEnded is false, animals and sheds are priced by how many already
	/// exist, and NYANKO and EXTENDSHOP use their own price steps.
	/// </summary>
	public static int GetCoinPrice(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		int price = param.BuyMoney;
		
		if(!ForceDispositionManager.IsEnded && item == ItemList.FIELD)
        {
			// 狭い土地の倍率がかかっている
			price *= 2 * 2;
		}
		else if (item == ItemList.CHICKEN ||
			item == ItemList.BEE ||
			item == ItemList.COW ||
			item == ItemList.PIG)
		{
			price = GetAnimalCoinPrice(item);
		}
		else if (item == ItemList.CHICKENCOOP ||
			item == ItemList.APIARY ||
			item == ItemList.COWPASTURE ||
			item == ItemList.PIGPEN)
		{
			price = GetAnimalShedCoinPrice(item);
		}
		else if (item == ItemList.NYANKO)
		{
			price = NyankoPrice();
		}
		else if (item == ItemList.EXTENDSHOP)
		{
			price = ShopPrice();
		}

		return price;
	}

	/// <summary>
	/// Same as GetCoinPrice, except that animals and sheds are priced with the count lowered by
	/// one: with 2 chickens active this reads Coin[1] instead of Coin[2].
	/// </summary>
	public static int GetCoinPriceAfterFixed(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		int price = param.BuyMoney;
		
		if(!ForceDispositionManager.IsEnded && item == ItemList.FIELD)
        {
			// 狭い土地の倍率がかかっている
			price *= 2 * 2;
		}
		else if (item == ItemList.CHICKEN ||
			item == ItemList.BEE ||
			item == ItemList.COW ||
			item == ItemList.PIG)
		{
			price = GetAnimalCoinPrice(item, -1);
		}
		else if (item == ItemList.CHICKENCOOP ||
			item == ItemList.APIARY ||
			item == ItemList.COWPASTURE ||
			item == ItemList.PIGPEN)
		{
			price = GetAnimalShedCoinPrice(item, -1);
		}
		else if (item == ItemList.NYANKO)
		{
			price = NyankoPrice();
		}
		else if (item == ItemList.EXTENDSHOP)
		{
			price = ShopPrice();
		}

		return price;
	}

	/// <summary>
	/// Ruby price from the table, with animals and sheds priced by how many already exist.
	/// </summary>
	public static int GetRubyPrice(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		int price = param.Ruby;

		if (item == ItemList.CHICKEN ||
			item == ItemList.BEE ||
			item == ItemList.COW ||
			item == ItemList.PIG)
		{
			price = GetAnimalRubyPrice(item);
		}
		else if (item == ItemList.CHICKENCOOP ||
			item == ItemList.APIARY ||
			item == ItemList.COWPASTURE ||
			item == ItemList.PIGPEN)
		{
			price = GetAnimalShedRubyPrice(item);
		}

		return price;
	}
	
	public static int GetRubyPriceAfterFixed(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		int price = param.Ruby;
		
		if (item == ItemList.CHICKEN ||
			item == ItemList.BEE ||
			item == ItemList.COW ||
			item == ItemList.PIG)
		{
			price = GetAnimalRubyPrice(item, -1);
		}
		else if (item == ItemList.CHICKENCOOP ||
			item == ItemList.APIARY ||
			item == ItemList.COWPASTURE ||
			item == ItemList.PIGPEN)
		{
			price = GetAnimalShedRubyPrice(item, -1);
		}

		return price;
	}
	
	public static int GetEventId(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		return param.EventId;
	}

	public static int GetEventCurrencyPrice(ItemList item)
	{
		ItemListParam.InnerClass param = sInstance.m_ItemList.Param[(int)item];
		return param.EventCurrency;
	}
	
	/// <summary>
	/// Sums the active animals over every shed of the kind, adds countOffset, and uses the total as
	/// an index into the item's Coin array, where an index past the end gives 0. With 3 active cows
	/// and an offset of -1 it reads Coin[2].
	/// </summary>
	private static int GetAnimalCoinPrice(ItemList item, int countOffset = 0)
	{
		Transform box = null;
		switch(item)
		{
		case ItemList.CHICKEN:
			box = sInstance.m_ChickenCoopBox.transform;
			break;
		case ItemList.BEE:
			box = sInstance.m_ApiaryBox.transform;
			break;
		case ItemList.COW:
			box = sInstance.m_CowPastureBox.transform;
			break;
		case ItemList.PIG:
			box = sInstance.m_PigPenBox.transform;
			break;
		}
		int count = countOffset;
		foreach(Transform child in box)
		{
			DomesticAnimalManager d = child.GetComponent<DomesticAnimalManager>();
			if(d != null)
			{
				count += d.GetActiveAnimalCount();
			}
		}
		{
			int price = 0;
			if(count < m_ItemPriceList[item].Coin.Length)
			{
				price = m_ItemPriceList[item].Coin[count];
			}
			return price;
		}
	}
		
	/// <summary>
	/// Ruby twin of GetAnimalCoinPrice, indexing the Ruby array.
	/// </summary>
	private static int GetAnimalRubyPrice(ItemList item, int countOffset = 0)
	{
		Transform box = null;
		switch(item)
		{
		case ItemList.CHICKEN:
			box = sInstance.m_ChickenCoopBox.transform;
			break;
		case ItemList.BEE:
			box = sInstance.m_ApiaryBox.transform;
			break;
		case ItemList.COW:
			box = sInstance.m_CowPastureBox.transform;
			break;
		case ItemList.PIG:
			box = sInstance.m_PigPenBox.transform;
			break;
		}
		int count = countOffset;
		foreach(Transform child in box)
		{
			DomesticAnimalManager d = child.GetComponent<DomesticAnimalManager>();
			if(d != null)
			{
				count += d.GetActiveAnimalCount();
			}
		}
		{
			int price = 0;
			if(count < m_ItemPriceList[item].Ruby.Length)
			{
				price = m_ItemPriceList[item].Ruby[count];
			}
			return price;
		}
	}
	
	/// <summary>
	/// Indexes by the number of sheds of that kind plus countOffset, so with 2 coops it reads
	/// Coin[2]; past the array end the price is 0.
	/// </summary>
	private static int GetAnimalShedCoinPrice(ItemList item, int countOffset = 0)
	{
		int count = countOffset;
		switch(item)
		{
		case ItemList.CHICKENCOOP:
			count += sInstance.m_ChickenCoopBox.transform.childCount;
			break;
		case ItemList.APIARY:
			count += sInstance.m_ApiaryBox.transform.childCount;
			break;
		case ItemList.COWPASTURE:
			count += sInstance.m_CowPastureBox.transform.childCount;
			break;
		case ItemList.PIGPEN:
			count += sInstance.m_PigPenBox.transform.childCount;
			break;
		}

		{
			int price = 0;
			if(count < m_ItemPriceList[item].Coin.Length)
			{
				price = m_ItemPriceList[item].Coin[count];
			}
			return price;
		}
		
	}

	/// <summary>
	/// Ruby twin of GetAnimalShedCoinPrice.
	/// </summary>
	private static int GetAnimalShedRubyPrice(ItemList item, int countOffset = 0)
	{
		int count = countOffset;
		switch(item)
		{
		case ItemList.CHICKENCOOP:
			count += sInstance.m_ChickenCoopBox.transform.childCount;
			break;
		case ItemList.APIARY:
			count += sInstance.m_ApiaryBox.transform.childCount;
			break;
		case ItemList.COWPASTURE:
			count += sInstance.m_CowPastureBox.transform.childCount;
			break;
		case ItemList.PIGPEN:
			count += sInstance.m_PigPenBox.transform.childCount;
			break;
		}
		
		{
			int price = 0;
			if(count < m_ItemPriceList[item].Ruby.Length)
			{
				price = m_ItemPriceList[item].Ruby[count];
			}
			return price;
		}
	}

	/// <summary>
	/// Price of the next shop extension, by the level it would reach. Level 1 costs 1000 when
	/// Property.LanguageIndex is 0 and 500 otherwise, then come 100000, 500000 and 1000000, and any
	/// later level gives 0.
	/// </summary>
	public static int ShopPrice()
	{
		//ショップはオーダー機能と関連するショップ数で決定
		int shopLevel = ShopLevelController.GetShopLevel() + 1;

		int price = 0;
		switch(shopLevel)
		{
		case 1:
			if((int)Property.LanguageIndex != 0){
				price = 500;
			}else{
				price = 1000;
			}
			break;
		case 2:
			price = 100000;
			break;
		case 3:
			price = 500000;
			break;
		case 4:
			price = 1000000;
			break;
		}
		return price;
	}

	/// <summary>
	/// Price by current cat count: fixed steps from 3 cats (100) up to 12 (100000), two of them
	/// cheaper when LanguageIndex is not 0, and above that (count - 11) * 100000, so 13 cats cost
	/// 200000 and 15 cost 400000.
	/// </summary>
	public static int NyankoPrice()
	{
		// 総猫数 - 11で個数カウント
		// 最初に2匹いて、2匹ずつ増えていくのでカウント数は端数合わせの10くらい
		int catCount = PlayerController.GetAllCatCount();
		int price = 0;
		switch(catCount)
		{
		case 3:
			// 3匹目から100に設定
			price = 100;
			break;
		case 4:
			if((int)Property.LanguageIndex != 0){
				price = 200;
			}else{
				price = 300;
			}
			break;
		case 5:
			if((int)Property.LanguageIndex != 0){
				price = 400;
			}else{
				price = 500;
			}
			break;
		case 6:
			price = 1000;
			break;
		case 7:
			price = 2000;
			break;
		case 8:
			price = 3000;
			break;
		case 9:
			price = 5000;
			break;
		case 10:
			price = 10000;
			break;
		case 11:
			price = 50000;
			break;
		case 12:
			price = 100000;
			break;
		default:
			price = (catCount - 11) * 100000;
			break;
		}
		return price;
	}

	/// <summary>
	/// True when str contains an at sign.
	/// </summary>
	public static bool isAtMarkCheck(string str)
	{
		if(str.IndexOf("@") >= 0)
		{
			return true;
		}
		return false;
	}

	// LINEが復活したように見せられれば良い。
	public static void FriendQuickPermitSuccessInGameScene(FriendQuickPermitModel result)
	{
		// Closes whatever dialog is in front; if the move-to-friend-island dialog was not the open
		// one, it is opened once the close finishes. The partner token is cleared either way, and
		// ForefrontPanel must not be null here.
		var moveFriendIslandDialog = UIController.GetDialog<MoveFriendIslandDialog>("DialogMoveFriendIsland");
		var lineMatchingDialog = UIController.GetDialog<LineMatchingMenuDialog>("DialogLineMatchingMenu");
		
		// フレンド島に移動確認のダイアログが開いていない場合のみ自分の島ボタンを表示する
		if(Singleton<DialogManager>.I.HasOpenedDialog(moveFriendIslandDialog) == true)
		{
			UIController.CloseDialog(Singleton<DialogManager>.I.ForefrontPanel.name);
			LINEMatching.ClearPartnerLineToken();
			Debug.Log("InFriendDialog");
		}
		else
		{
			UIController.CloseDialog(Singleton<DialogManager>.I.ForefrontPanel.name, () =>
			{
				UIController.OpenDialog("DialogMoveFriendIsland", false);
			});
			LINEMatching.ClearPartnerLineToken();
			Debug.Log("InOtherDialog");
		}
	}
	
	//ツルハシsellになったり引っかかるので、ここで回避
	public static void AXandPICKAXSell()
	{
		// Below level 6 nothing is added; from level 6, AX, AX10, PICKAX and PICKAX10 join the
		// shop line.
		if(PlayerController.GetLevel() < 6)
		{
			return;
		}
		
		PlayerController.AddShopLineItemList(ItemList.AX);
		PlayerController.AddShopLineItemList(ItemList.AX10);
		PlayerController.AddShopLineItemList(ItemList.PICKAX);
		PlayerController.AddShopLineItemList(ItemList.PICKAX10);
	}
	
	//バージョンアップ時更新処理
	private void VersionUpCheck()
	{
		// 現状のレベルに沿って足りていないshopのアイテムを交換可能リストに入れる
		LevelController levelParam = m_LevelController;
		// Brings the shop lists up to date with the current save: first the level-gated extras,
		// then every level's unlock slots from 0 through the current level. Because &&
		// short-circuits, AddShopLineItemList runs only for slots that pass the earlier checks,
		// and the item count is granted only when it returns true.
		ItemListParam itemParam = m_ItemList;
        // touchControllerがアイテム配置用に移動画面に遷移する挙動が意図しないタイミングで発生しないように配置しています
		if(PlayerController.GetLevel() >= 6)
		{
			AXandPICKAXSell();
		}
		if (PlayerController.GetLevel() >= 10)
		{
            PlayerController.sInstance.SeasenDecoAdd();
		}
		if(FishingController.sInstance.m_FishingLevel >= 7)
		{
			PlayerController.AddShopLineItemList(ItemList.SUSHISHOP);
		}
		
		PlayerController.sInstance.AddRequiredFishingLvAndPlayerLvItems(false);
		PlayerController.ColorVariationDecoAddUpDate();
		
		for(int i = 0; i <= PlayerController.GetLevel(); i++)
		{
			if (levelParam.Param[i].LevelUnLockItem_0 != ItemList.NONE &&
			    itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_0].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_0].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_0))
			{
				// if not exist
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_0, levelParam.Param[i].LevelUnLockItemCount_0);
			}
			if (levelParam.Param[i].LevelUnLockItem_1 != ItemList.NONE &&
				itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_1].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_1].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_1))
			{
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_1, levelParam.Param[i].LevelUnLockItemCount_1);
			}
			if (levelParam.Param[i].LevelUnLockItem_2 != ItemList.NONE &&
				itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_2].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_2].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_2))
			{
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_2, levelParam.Param[i].LevelUnLockItemCount_2);
			}
			if (levelParam.Param[i].LevelUnLockItem_3 != ItemList.NONE &&
				itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_3].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_3].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_3))
			{
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_3, levelParam.Param[i].LevelUnLockItemCount_3);
			}
			if (levelParam.Param[i].LevelUnLockItem_4 != ItemList.NONE &&
				itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_4].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_4].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_4))
			{
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_4, levelParam.Param[i].LevelUnLockItemCount_4);
			}
			if (levelParam.Param[i].LevelUnLockItem_5 != ItemList.NONE &&
				itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_5].ShopType != ShopType.NONE &&
				FunctionController.I.IsFunctionUnlocked(itemParam.Param[(int)levelParam.Param[i].LevelUnLockItem_5].FunctionType) &&
				PlayerController.AddShopLineItemList(levelParam.Param[i].LevelUnLockItem_5))
			{
				PlayerController.AddItemCount(levelParam.Param[i].LevelUnLockItem_5, levelParam.Param[i].LevelUnLockItemCount_5);
			}
		}
	}

	/// <summary>
	/// Static, so it remembers across scene loads whether the previous island was a friend's; it
	/// starts false.
	/// </summary>
	private static bool beforeIslandIsFriend;
	[SerializeField] private Material friendIslandAtlas;
	
	/// <summary>
	/// Retains the friend island atlas on entering a friend island and releases it on leaving; when
	/// the island type is unchanged, neither is called.
	/// </summary>
	private void _ManageFriendAtlas()
	{
		bool isFriend = FriendIslandController.In();

		if (beforeIslandIsFriend != isFriend)
		{
			if (isFriend == true)
			{
				TextureManager.Retain(friendIslandAtlas);
			}
			else
			{
				TextureManager.Release(friendIslandAtlas);
			}
		}
		
		beforeIslandIsFriend = isFriend;
	}

	/// <summary>
	/// Finds an amusement building by child name; AmuseBox is created if needed.
	/// </summary>
	public static Transform GetAmuseTransform(string name)
	{
		return sInstance.AmuseBox.transform.FindChild(name);
	}

	/// <summary>
	/// The bait and scoop factories live under their own controllers, so those two names are routed
	/// there.
	/// </summary>
	public static Transform GetFacilityTransform(string name)
	{
		if(name == "FISHBAITFACTORY")
		{
			return FishingController.GetBaitFactory();
		}
		else if(name == "SCOOPFACTORY")
		{
			return ExplorerController.GetScoopFactory();
		}
		else
		{
			return sInstance.m_FacilityBox.transform.FindChild(name);
		}
	}

	public static IEnumerable<Transform> GetAmuseTransforms()
	{
		foreach (Transform child in sInstance.AmuseBox.transform)
		{
			yield return child;
		}
	}
	
	/// <summary>
	/// Yields every facility child, then the bait factory, then the scoop factory. It runs lazily,
	/// so each enumeration reads the current children.
	/// </summary>
	public static IEnumerable<Transform> GetFacilityTransforms()
	{
		foreach (Transform child in sInstance.m_FacilityBox.transform)
		{
			yield return child;
		}
		
		yield return FishingController.GetBaitFactory();
		yield return ExplorerController.GetScoopFactory();
	}

	/// <summary>
	/// Keeps a single label: existing texts under m_GameTextBox are destroyed, and the new one is
	/// placed 100 units toward negative z from hitObj.
	/// </summary>
	public void CreateFieldText(Transform hitObj, string text, UnityEngine.Color color, FieldText.IconType iconType)
	{
		//他の名前テキストを削除
		foreach (Transform child in sInstance.m_GameTextBox.transform)
		{
			Destroy(child.gameObject);
		}

		GameObject fieldText = (GameObject)Instantiate(m_FieldText);
		fieldText.transform.parent = sInstance.m_GameTextBox.transform;
		fieldText.transform.position = hitObj.position + new Vector3(0, 0f, -100);
		fieldText.GetComponent<FieldText>().SetParam(text, color, iconType, fieldText.transform.position);
	}

	/// <summary>
	/// Calls SpriteLoad(cancel, area) on every registered object and counts the true results in
	/// count; returns false only when nothing is registered.
	/// </summary>
	public bool FieldLoad(bool cancel, out int count, MapController.AREA area = MapController.AREA.NONE)
	{
		count = 0;
		if (m_FieldList.Count <= 0)
		{
			return false;
		}

		foreach (ObjectManager objectManager in m_FieldList)
		{
			if (objectManager.SpriteLoad(cancel, area) == true)
			{
				++count;
			}
		}
		return true;
	}

	/// <summary>
	/// Reports loading progress over loadMax + 1 steps: progress starts at 1 and grows with each
	/// ready object until the first one not ready for area. With loadMax 9 and three ready objects
	/// before a waiting one, prog is 4/10 = 0.4 and the result is false. When every object is
	/// ready, the result is true and prog is the object count plus 1, over 10.
	/// </summary>
	public bool IsFieldComplete(MapController.AREA area, int loadMax, out float prog)
	{
		int progress = 1;
		++loadMax;
		foreach (ObjectManager objectManager in m_FieldList)
		{
			if (!objectManager.IsReady(area))
			{
				prog = (float)progress / loadMax;
				return false;
			}
			++progress;
		}
		prog = (float)progress / loadMax;
		return true;
	}
}
