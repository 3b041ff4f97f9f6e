/*
 * Runs a paid, timed extension of a broken map area. StartExtend charges Price, logs the spend,
 * records the start time and spawns worker cats; SetSaveData restores the same state from saved
 * data and resumes the cats. Each frame Update compares elapsed time with BuildTime and, once it
 * is exceeded, runs a finish routine chosen by the object's name. That routine plays one-shot
 * particles at fixed map IDs, clears the timer, sets the extended flag and unlocks fishing,
 * exploring or the fishery. Nothing is checked while FriendIslandController.In() is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExtendBuildingObject : MonoBehaviour
{
    public enum ExtendBuildingType
    {
        NORMAL,
        FISHERY
    }


    [SerializeField]    // キャラクタプレハブ
    private GameObject m_GateNyan_Prefab = null;

    [SerializeField]    // 拡張時のエフェクトプレハブ
    private GameObject m_ExtendParticle_Prefab = null;

    [SerializeField]    // 移動時のチェックポイント
    private Vector3[] m_ToCheckPoints;

    [SerializeField]    // 作業時の座標
    private Vector3[] m_WorkPoints;

    [SerializeField]    // 戻り時のチェックポイント
    private Vector3[] m_BackCheckPoints;

    [SerializeField]    // 拡張にかかるルビーのテキストキー
    private string m_UseRubyTextKey;

    [SerializeField]    // 拡張に必要なルビー数
    private int m_Price;

    [SerializeField]    // 建築に必要な時間(秒)
    private int m_BuildTime;

    [SerializeField]    // 拡張箇所の種類
    private ExtendBuildingType m_BuildingType;


    /// <summary>
    /// Start time from GameController.GetNowTime; zero means no extension is running, which Start,
    /// SetSaveData and the finish routines rely on.
    /// </summary>
    private long    m_ExtendStartTime   = 0;
    private bool    m_IsExtending       = false;
	/// <summary>
	/// Cleared by StartExtend, set by the finish routines, and restored from saved data by
	/// SetSaveData.
	/// </summary>
	private bool    m_HasExtended = false;
    [SerializeField]
    Vector3 m_GateNyanCreatePoint = new Vector3(-67, -3, -3);               // ゲートニャンが生成される場所

    [SerializeField]
    Vector3 m_GateNyanDestroyPoint = new Vector3(5, -40, -40);               // ゲートニャンが破棄される場所

    /// <summary>
    /// Number of cats spawned per routine, one per second on a fresh start.
    /// </summary>
    [SerializeField] int m_GateNyanCount = 4;                        // 生成するゲートニャンの数

    
    /// <summary>
    /// Palette for worker cats; each cat takes one random entry and applies it to its body and
    /// every listed child sprite.
    /// </summary>
    Color[] m_CatColor =
    {
        new Color(1f,    0.91f, 0f),
        new Color(1f,    0.54f, 0.99f),
        new Color(0f,    0.78f, 1f),
        new Color(0.62f, 0.53f, 0.3f),
        new Color(0.9f,  0.82f, 0.24f),
        new Color(0.96f, 0.83f, 0.47f),
        new Color(1f,    0.51f, 0.73f),
        new Color(1f,    0.68f, 0.09f),
        new Color(0.84f, 1f,    0f),
        new Color(0.73f, 0.91f, 1f),
        new Color(0.69f, 0.63f, 0.95f),
        new Color(1f,    0.68f, 0.8f),
        new Color(0.95f, 1f,    0.09f),
        new Color(0.99f, 0.76f, 0.87f),
        new Color(0.71f, 0.93f, 1f),
        new Color(0.66f, 0.46f, 0.94f),
        new Color(1f,    0.92f, 0f)
    };

    public string UseRubyTextKey
    {
        get { return m_UseRubyTextKey; }
    }

    public int Price
    {
        get { return m_Price; }
    }

    public int BuildTime
    {
        get { return m_BuildTime; }
    }

    public ExtendBuildingType BuildingType
    {
        get { return m_BuildingType; }
    }

    void Start()
    {
        // A start time set before Start, for example by SetSaveData, marks the extension as
        // running.
        if(m_ExtendStartTime != 0)
        {
            m_IsExtending = true;
        }
    }

    void Update()
    {
        // While this holds the timer is not checked, so no extension can finish then.
        if (FriendIslandController.In())
        {
            return;
        }

        if (m_IsExtending == true)
        {
            // Finishes only when elapsed time strictly exceeds BuildTime; with BuildTime 60, an
            // elapsed value of exactly 60 does not finish yet.
            if (GameController.GetDiffTime(m_ExtendStartTime) > GetExtendTime())
            {
                // The name picks the routine: BrokenCave unlocks exploring, BrokenFisheryHarbor
                // unlocks the fishery, any other name unlocks fishing; SkipTime uses the same
                // mapping.
                switch(this.transform.name)
                {
                    case "BrokenCave" : FinishExtendExplorerCave(); break;
                    case "BrokenFisheryHarbor" : FinishExtendFisheryHarbor(); break;
                    default:
                        FinishExtend();
                        break;
                }
            }
        }
    }

    void OnEnable()
    {
        // Reactivating the object mid-extension respawns the cats in resume mode, so they appear
        // without the one-second spacing.
        if (m_IsExtending == true &&
            this.transform.gameObject.activeSelf == true)
        {
            CreateCatRoutine(true);
        }
    }

    /// <summary>
    /// Deducts Price from both real and dummy money and logs it before starting; no balance check
    /// is made here (the dialog makes it), and the result is always true.
    /// </summary>
    public bool StartExtend()
    {
        PlayerController.AddMoney(-m_Price, false);
        PlayerController.AddDummyMoney(-m_Price, true);
        SendLog(m_Price);

        m_ExtendStartTime = GameController.GetNowTime();
        m_IsExtending = true;
        m_HasExtended = false;

        CreateCatRoutine();

        return true;
    }

    public void SetSaveData(long startTime, bool hasExtended)
    {
        m_ExtendStartTime = startTime;
        m_HasExtended = hasExtended;

        // A saved start time of zero means idle; any other value resumes from that time, so time
        // spent away counts toward BuildTime.
        if (startTime == 0)
        {
            m_IsExtending = false;
        }
        else
        {
            m_IsExtending = true;
        }

        if (m_IsExtending == true &&
            this.transform.gameObject.activeSelf == true)
        {
            CreateCatRoutine(true);
        }
    }

    /// <summary>
    /// Price is cast to int for the coin log, the money action log and a page-view track, all
    /// tagged ExtendField.
    /// </summary>
    private void SendLog(long price)
    {
        LogController.I.SendCoinLogData(0, (int)price, "ExtendField");
        WebRequest.sInstance.sendUseMoneyActionLog((int)price, "ExtendField");
        Native.TrackPageView("/USECOIN/ExtendField");
    }

    void CreateCatRoutine(bool resume = false)
    {
        int n = m_GateNyanCount;

        // Nothing is spawned while the object is inactive; OnEnable spawns the cats once it is
        // activated, if an extension is running.
        if(this.transform.gameObject.activeSelf == true)
        {
            StartCoroutine(_CreateCatRoutine(n, m_ToCheckPoints, m_WorkPoints, m_BackCheckPoints, resume));
        }
    }

    IEnumerator _CreateCatRoutine(int catCount, Vector3[] toCheckPoints, Vector3[] workPoints, Vector3[] backCheckPoints, bool resume)
    {
        for (int charaId = 0; charaId < catCount; ++charaId)
        {
            // A fresh start spaces cats one second apart; a resume yields nothing, so all cats
            // spawn within the StartCoroutine call.
            if(resume == false)
            {
                yield return new WaitForSeconds(1);
            }

            CharacterState_GateNyan.ei param = new CharacterState_GateNyan.ei();

            param.extendCharacterId = charaId;
            param.extendBuildingObject = this;

            param.toCheckPoints = toCheckPoints;
            param.workPoints = workPoints;
            // Facing alternates by index, giving 0, 1, 0, 1 for four cats before the cast to
            // Character.DIRECTION.
            param.lookDirection = (Character.DIRECTION)(charaId % 2);
            param.backCheckPoints = backCheckPoints;
            param.charaAnime = CharaAnime.Hammer;

            GameObject obj = Object.Instantiate(m_GateNyan_Prefab) as GameObject;
            Character chara = obj.GetComponent<Character>();

            if (chara != null)
            {
                // Cats are parented under the game root and placed at m_GateNyanCreatePoint in its
                // local space.
                chara.transform.parent = GameController.sInstance.m_Game.transform;
                chara.RandomMoveSpped = false;
                chara.transform.localPosition = new Vector3(m_GateNyanCreatePoint.x, m_GateNyanCreatePoint.y, m_GateNyanCreatePoint.z);

                exSprite sprite = chara.GetComponent<exSprite>();
                if (sprite != null)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to Length-1.
                    int random = Random.Range(0, m_CatColor.Length);
                    Transform catTransform = chara.GetComponent<Transform>();
  
                    //オブジェクトの持ち色を指定
                    sprite.color = m_CatColor[random];
                    catTransform.FindChild("FoodHand").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("LegMask").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HandMask").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HeadBack").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("Head").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("Body").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("Tail").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("LegBackRight").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("LegBackLeft").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("LegFrontRight").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("LegFrontLeft").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HandBackRight").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HandBackLeft").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HandFrontRight").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("HandFrontLeft").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("DestroyHandRight").GetComponent<exSprite>().color = m_CatColor[random];
                    catTransform.FindChild("DestroyHandLeft").GetComponent<exSprite>().color = m_CatColor[random];

                }

                if(resume == false)
                {
                    chara.SetStartState(CharacterState.GateNyan, param);
                }
                else
                {
                    // A restored extension passes the same parameters through Resume instead of
                    // SetStartState.
                    chara.Resume(CharacterState.GateNyan, param);
                }
            }
        }
    }

    public bool IsExtending()
    {
        return m_IsExtending;
    }

	public bool HasExtended()
	{
		return m_HasExtended;
	}

    public int GetExtendTime()
    {
        return m_BuildTime;
    }

    public long GetExtendStartTime()
    {
        return m_ExtendStartTime;
    }


    //有効な拡張時間(秒)を取得する
    //(保存データの操作で値がおかしくなるのを防ぐ)
    public int GetExtendLimit()
    {
        // A start time in the future is reset to now, so the result never exceeds BuildTime; with
        // BuildTime 60 it would then return 60.
        if(GameController.GetDiffTime(m_ExtendStartTime) < 0)
        {
            m_ExtendStartTime = GameController.GetNowTime();
        }

        // The result goes negative once the build time has passed and Update has not yet finished
        // the extension.
        return (int)(GetExtendTime() - GameController.GetDiffTime(m_ExtendStartTime));
    }

    public int GetDiffTime()
    {
        // Same remaining-time formula as GetExtendLimit but without the reset; -1 is returned when
        // no extension is running.
        if (m_IsExtending == true)
        {
            return (int)(GetExtendTime() - GameController.GetDiffTime(m_ExtendStartTime));
        }

        return -1;
    }

    /// <summary>
    /// Finishes at once regardless of elapsed time, using the same name mapping as Update.
    /// </summary>
    public void SkipTime()
    {
        switch (this.transform.name)
        {
            case "BrokenCave": FinishExtendExplorerCave(); break;
            case "BrokenFisheryHarbor": FinishExtendFisheryHarbor(); break;
            default:
                FinishExtend();
                break;
        }
    }

	public void FinishExtend()
	{
		//エフェクト出力：釣りスポットの指定番号
		int[] effects = new int[]{
			270,271,272,
			300,301,302
		};

        //エフェクトの表示位置補正値
        Vector3 offset = new Vector3(-7.0f,5.0f,6.0f);

		// Each map ID gets its own particle, placed at GetPositionByMapID plus the offset and
		// limited with SetOneShot(1.8f).
		for(int i = 0; i < effects.Length; i ++)
		{
			GameObject particleObj = UnityEngine.Object.Instantiate(m_ExtendParticle_Prefab) as GameObject;
            particleObj.transform.position = MapController.GetPositionByMapID(effects[i]) + offset;

			OneShot oneShot = particleObj.GetComponent<OneShot>();
			if(oneShot != null)
			{
				oneShot.SetOneShot(1.8f);
			}
		}
		// Zeroing the start time and clearing the running flag stop Update from finishing the
		// extension again.
		m_ExtendStartTime = 0;
		m_IsExtending = false;
		m_HasExtended = true;

		FishingController.sInstance.UnlockFishing();
	}

	public void FinishExtendExplorerCave()
	{
		//エフェクト出力：洞窟の指定番号
		int[] effects = new int[]{
            880,881,882,
            910,911,912
		};

        //エフェクトの表示位置補正値
        Vector3 offset = new Vector3(0f, 0f, 0f);

		for(int i = 0; i < effects.Length; i ++)
		{
			GameObject particleObj = UnityEngine.Object.Instantiate(m_ExtendParticle_Prefab) as GameObject;
            particleObj.transform.position = MapController.GetPositionByMapID(effects[i]) + offset; 

			OneShot oneShot = particleObj.GetComponent<OneShot>();
			if(oneShot != null)
			{
				oneShot.SetOneShot(1.8f);
			}
		}

		m_ExtendStartTime = 0;
		m_IsExtending = false;
		m_HasExtended = true;

		ExplorerController.sInstance.UnlockExploring();
	}

	/// <summary>
	/// Same steps as FinishExtend with a different offset, but the unlock goes to FisheryController
	/// with true.
	/// </summary>
	public void FinishExtendFisheryHarbor()
	{
		//エフェクト出力：釣りスポットの指定番号
		int[] effects = new int[]{
			270,271,272,
			300,301,302
		};

        //エフェクトの表示位置補正値
        Vector3 offset = new Vector3(-12.0f, 8.5f, 6.0f);

		for(int i = 0; i < effects.Length; i ++)
		{
			GameObject particleObj = UnityEngine.Object.Instantiate(m_ExtendParticle_Prefab) as GameObject;
            particleObj.transform.position = MapController.GetPositionByMapID(effects[i]) + offset;

			OneShot oneShot = particleObj.GetComponent<OneShot>();
			if(oneShot != null)
			{
				oneShot.SetOneShot(1.8f);
			}
		}

		m_ExtendStartTime = 0;
		m_IsExtending = false;
		m_HasExtended = true;

		FisheryController.sInstance.UnlockFishing(true);
	}
}
