/*
 * Runs timed land extensions for one signboard, which owns five consecutive field ids in a static
 * list of finished ids that every instance shares. StartExtend charges the price for the id from
 * GetNextExtendId, stamps a start time and spawns worker cats through a coroutine, while
 * SetExtendStartTime restores a running extension and respawns the cats without delays. Update
 * polls the elapsed time and calls FinishExtend once it passes the duration for that id, and
 * SkipTime finishes at once. FinishExtend shows particles, records the id, then ResetExtendField
 * opens map areas and refreshes bushes and the signboard. Order matters: GetNextExtendId is
 * derived from the shared list, so steps before the id is recorded see the finishing field and
 * steps after it see the following one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class ExtendFieldManager : MonoBehaviour
{
    /// <summary>
    /// Highest bush name suffix SetVisibleBush checks; its loop runs from 0 through 35 inclusive.
    /// </summary>
    private const int EXTEND_MAX_ID = 35;
    /// <summary>
    /// Ids per signboard: signboard n owns field ids n*5 to n*5+4, e.g. signboard 3 owns 15 to 19.
    /// </summary>
    private const int EXTEND_MAX_NUM = 5;
    /// <summary>
    /// Bush lines for signboards 0, 2 and 5; SetVisibleKanban hides the signboard once that many of
    /// its ids are recorded.
    /// </summary>
    private const int BUSH_LEFT_LINE_NUM = 5;
    /// <summary>
    /// Bush lines for every other signboard.
    /// </summary>
    private const int BUSH_RIGHT_LINE_NUM = 4;
    private const int HEIGHT_RIVER_LAND = 3;
    /// <summary>
    /// Walk point counts for signboards 0–1, 2–3 and 5–6, returned by GetLandHeight.
    /// </summary>
    private const int HEIGHT_1ST_LAND = 12;
    private const int HEIGHT_2ND_LAND = 15;
    private const int HEIGHT_3RD_LAND = 24;
    /// <summary>
    /// Fixed ids in signboard 4's block (20 to 24); GetUnlockLevel reads these entries directly and
    /// SetVisibleKanban treats a structure as built once the next id has passed its index.
    /// </summary>
    private const int BRIDGE_INDEX = 20;
    private const int STAIRCASE_INDEX = 21;
    /// <summary>
    /// Cost per field id, read through GetNextExtendId; like the other per-id tables here it has 35
    /// entries, one for each id 0 to 34.
    /// </summary>
    int[] m_PriceList = { 
            1000,10000,50000,200000,400000,5000,30000,100000,300000,500000,
            600000, 800000,1000000, 2000000, 3000000, 700000, 900000, 1500000, 2500000, 3000000, 
            500000, 3000000, 1, 1, 1,
            1000000, 2000000, 3000000, 4000000, 5000000,
            1500000, 2500000, 3500000, 4500000, 1
        };
    /// <summary>
    /// Duration per field id; LoopExtend finishes only once elapsed time is strictly greater than
    /// this value.
    /// </summary>
    long[] m_TimeList = { 
            60,600,3600,21600,64800,120,1800,10800,43200,86400,
            93600, 108000, 122400, 136800, 151200, 100800, 115200, 129600, 144000, 158400,
            86400, 151200, 60,60,60,
            122400, 136800, 151200, 165600, 180000, 129600, 144000, 158400, 172800, 187200
    };
    // 開放に必要なレベル
    int[] m_LevelList = { 
            10, 10, 10, 10, 10, 10, 10, 10, 10, 10,
            30,30,30,30,30,30,30,30,30,30,
            20,40,999,999,999,
            40,40,40,40,40,40,40,40,40,40
    };
    // 歩き開始地点
    int[] m_WalkStartPointList = {
            8,6,4,2,0,
            21,23,25,27,29,
            398,396,394,392,390,
            411,413,415,417,419,
            3350,3350,3350,3350,3350,
            938,936,934,932,930,
            951,953,955,957,959
        };

    /// <summary>
    /// Only reset to zero, in FinishExtend.
    /// </summary>
    public int m_CreateCount = 0;

    // 看板Index
    public int m_SignboardId = 0;

    // ==== public ====
    public bool m_IsExtending = false;

    /// <summary>
    /// Its world position is copied when a cat routine starts; if unassigned, the cats get
    /// Vector3.zero.
    /// </summary>
    public Transform m_TurnPoint;

    /// <summary>
    /// Prefab created once per worker cat; it needs a Character and every child part named in
    /// _GatenyanRoutine with an exSprite for the recoloring to run.
    /// </summary>
    public GameObject m_ExtendCharacter;
    /// <summary>
    /// Particle prefab spawned at each walk point, or at each bridge map id, when an extension
    /// finishes.
    /// </summary>
    public GameObject m_ExtendParticle;

    // ブリッジ用オブジェクト
    public GameObject m_BrokenBridge;
    /// <summary>
    /// Zero means no extension is running; otherwise it holds a GameController.GetNowTime value.
    /// </summary>
    public GameObject m_CompleteBridge;

    // -- private --
    long m_ExtendStartTime = 0;

    // fieldを載せた時にずらす用
    Vector3 m_ThisDefaultPosition;

    // 拡張したフィールドのID
    public static List<int> m_ExtendedFieldIds = new List<int>();

    /// <summary>
    /// Local spawn positions under the game root; the bridge and staircase points are used only for
    /// cats from index 2 on.
    /// </summary>
    public static readonly Vector3 m_ExtendCharaCreatePoint = new Vector3(5f, -40f, -40f);
    public static readonly Vector3 m_BridgeCharaCreatePoint = new Vector3(30f, -16f, -16f);
    public static readonly Vector3 m_StaircaseCharaCreatePoint = new Vector3(64f, 1f, 1f);

    public int m_CliffTopCount = 0;
    /// <summary>
    /// Field ids counted by GetExtendedCliffTop.
    /// </summary>
    private static int[] m_CliffTopExtendID = { 21, 25, 26, 27, 28, 29, 30, 31, 32, 33 };

    /// <summary>
    /// The default is saved before any SetVisibleKanban call, so signboard offsets are always
    /// computed from it and never pile up.
    /// </summary>
    void Awake()
    {
        // 初期値を保存
        m_ThisDefaultPosition = transform.localPosition;
    }

    void Start()
    {
        // Picks up a start time that was set before Start ran, so the update loop carries on with
        // it.
        if (m_ExtendStartTime != 0)
        {
            m_IsExtending = true;
        }
    }

    void Update()
    {
        // While FriendIslandController.In() is true, no finish check runs; the finish is only
        // deferred, since elapsed time is measured from the stored start.
        if (FriendIslandController.In()) return;

        if (m_IsExtending)
        {
            LoopExtend();
        }
    }

    public void SetExtendParam()
    {
        if (GetNextExtendId() >= 0)
        {
            UIController.OpenExtendFieldDialog(this);
        }
        else
        {
            Debug.Log(("allOpen"));
        }
    }

    public bool HasAllExtended()
    {
        bool result = true;

        for( int i = 0; i < EXTEND_MAX_NUM; i++)
        {
            // Any missing id of the five makes the result false; unlike GetNextExtendId, the order
            // of recording does not matter here.
            if( m_ExtendedFieldIds.Contains(m_SignboardId * EXTEND_MAX_NUM + i) ) continue;

            result = false;
            break;
        }

        return result;
    }

    public long GetExtendStartTime()
    {
        return m_ExtendStartTime;
    }

    public void SetExtendStartTime(long val)
    {
        // A non-zero value counts as a running extension and immediately respawns its cats in
        // resume mode, with no one-second gaps; zero only clears the flag.
        m_ExtendStartTime = val;

        //拡張している状況がセットされたら
        if (val == 0)
        {
            //値が空なら飛ばす
            m_IsExtending = false;
        }
        else
        {
            //強引に描画してもらおう
            m_IsExtending = true;
            StartGatenyanRoutine( true );
        }
    }

    public int GetPrice()
    {
        // Indexed by the next id, so the price changes as soon as FinishExtend records the current
        // one.
        return m_PriceList[GetNextExtendId()];
    }

    // ==== 拡張にかかる時間(秒) ====
    public long GetExtendTime()
    {
        return m_TimeList[GetNextExtendId()];
    }

    // ==== 拡張の時間制限(秒) ====
    public int GetExtendLimit()
    {
        // 自分が出来る前の値が入っている場合は補正
        if (GameController.GetDiffTime(m_ExtendStartTime) < 0)
        {
            // A start time in the future would give negative elapsed time; it is moved to now,
            // which restarts the countdown from the full duration.
            m_ExtendStartTime = GameController.GetNowTime();
        }
        
        // Remaining time: a 600-second field started 100 seconds ago gives 500; after the time
        // runs out the result goes negative rather than stopping at zero.
        return (int)(GetExtendTime() - GameController.GetDiffTime(m_ExtendStartTime));
    }

    public int GetUnlockLevel()
    {
        int result = 0;
        // Bridge and staircase use fixed entries whatever the next id is: the bridge reads
        // m_LevelList[20] = 20, the staircase m_LevelList[21] = 40.
        if (IsBridge())
        {
            result = m_LevelList[BRIDGE_INDEX];
        }
        else if (IsStaircase())
        {
            result = m_LevelList[STAIRCASE_INDEX];
        }
        else
        {
            result = m_LevelList[GetNextExtendId()];
        }
        return result;
    }

    public List<int> GetGatenyanWalkPointList()
    {
        List<int> result = new List<int>();

        // One point per land row, each 30 map ids past the field's start: signboard 0 with next id
        // 0 starts at 8 and yields 38, 68, … up to 8 + 12*30 = 368.
        for (int i = 1; i <= GetLandHeight(); i++)
        {
            result.Add( m_WalkStartPointList[GetNextExtendId()] + i * 30 );
        }

        return result;
    }

    /// <summary>
    /// 陸地がどこまで高さを持っているか
    /// </summary>
	int GetLandHeight()
    {
        switch( m_SignboardId )
        {
            case 0:
            case 1:
                return HEIGHT_1ST_LAND;

            case 2:
            case 3:
                return HEIGHT_2ND_LAND;

            case 5:
            case 6:
                return HEIGHT_3RD_LAND;

            // Signboard 4 and unknown ids land here, so their walk point list is empty.
            default:
                return 0;
        }
    }

    /// <summary>
    /// 次の拡張対象IDを取得する
    /// </summary>
	public int GetNextExtendId()
    {
        // Starts at the block's first id, then takes the last id in list order that belongs to
        // this block, plus one, which relies on ids being recorded in order. Signboard 2 with 10
        // and 11 recorded returns 12; with all five recorded it returns 15, the first id of the
        // next block.
        int result = m_SignboardId * 5;        

        foreach( int fieldId in m_ExtendedFieldIds )
        {
            if (m_SignboardId == fieldId / 5)
            {
                result = fieldId + 1;
            }
        }

        return result;
    }

    /// <summary>
    /// 橋を建設済みか
    /// </summary>
	public bool HasOpenedBridge()
    {
        return (HasExtended(BRIDGE_INDEX));
    }

    /// <summary>
    /// 階段を建設済みか
    /// </summary>
	public bool HasOpenedStaircase()
    {
        return (HasExtended(STAIRCASE_INDEX));
    }

    /// <summary>
    /// 拡張済みのフィールドに存在するか
    /// </summary>
    /// <param name="num">対象のフィールドのID</param>
    /// <returns>true : 拡張したことがある false: 拡張したことがない</returns>
	public static bool IsExtendNum(int num)
    {
        return m_ExtendedFieldIds.Any(c => c == num);
    }

    /// <summary>
    /// 崖の上を拡張した数
    /// </summary>
	public static int GetExtendedCliffTop()
    {
        // Intersect yields distinct values, so each cliff-top id counts once even if it is
        // recorded twice.
        return m_ExtendedFieldIds.Intersect(m_CliffTopExtendID).Count();
    }

    /// <summary>
    /// 拡張開始
    /// </summary>
	public bool StartExtend()
    {
        // When money is short, the caution dialog receives the shortfall as LostMoney, e.g. price
        // 10000 with 3000 on hand sends 7000, and nothing starts.
        if (PlayerController.GetMoney() < GetPrice())
        {
            var param = new Dictionary<string, int> { { "LostMoney", GetPrice() - PlayerController.GetMoney() } };
            UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, param, null);
            return false;
        }

        // ==== お金減らす ====
        if (PlayerController.AddMoney(-GetPrice(), false))
        {
            // The dummy balance is reduced only after the real deduction succeeds; if AddMoney
            // returns false, no timer or cats start and the method returns false.
            PlayerController.AddDummyMoney(-GetPrice(), true);

            // A price of zero sends no usage log.
            if (GetPrice() != 0)
            {
                // 購入ログ送信
                WebRequest.sInstance.sendUseMoneyActionLog(GetPrice(), "ExtendField");
            }

            // ==== 拡張開始 ====
            m_ExtendStartTime = GameController.GetNowTime();
            m_IsExtending = true;
            // The start time and flag are set first; the cats spawned here are not in resume mode,
            // so they appear one per second.
            StartGatenyanRoutine(false);
            return true;
        }

        return false;
    }

	int GetGatenyanCount()
    {
        // 橋にゃんの処理
        if( m_SignboardId == 4 )
        {
            // Signboard 4 has no walk points, so it uses a fixed count instead.
            return 4;
        }
        // Half the walk points, rounded down: 12 points give 6 cats, 15 give 7, 24 give 12.
        return GetGatenyanWalkPointList().Count / 2;
    }

	Vector3 _GetBeginPosition( int charaIndex )
    {
        // 橋だったら別算出
        if (IsBridge() && 2 <= charaIndex)
        {
            return m_BridgeCharaCreatePoint;
        }

        // 階段だったら別算出
        if (IsStaircase() && 2 <= charaIndex)
        {
            return m_StaircaseCharaCreatePoint;
        }

        return m_ExtendCharaCreatePoint;
    }

    void StartGatenyanRoutine(bool resume)
    {
        List<int> walks = GetGatenyanWalkPointList();
        Vector3 turnPoint = m_TurnPoint == null ? Vector3.zero : m_TurnPoint.position;

        // Values are captured here and passed in, so the coroutine keeps this field's id and walk
        // points even after FinishExtend changes what GetNextExtendId returns.
        StartCoroutine(_GatenyanRoutine(GetGatenyanCount(), GetNextExtendId(), m_SignboardId, turnPoint, walks, resume));
    }

    /// <summary>
    /// 拡張するネコを生成する
    /// </summary>
    private IEnumerator _GatenyanRoutine(int catCount, int fieldId, int signboardId, Vector3 turnPosition, List<int> walkPointList, bool resume)
    {
        for (int charaId = 0; charaId < catCount; charaId++)
        {
            // リジュームの時には最初に待たない
            if (! resume)
            {
                // In resume mode the loop never yields, so every cat is created in the same frame
                // as the call.
                yield return new WaitForSeconds(1); //1秒毎に増える
            }
            
            Vector3 pos = _GetBeginPosition(charaId);

            var param = new CharacterState_ExtendCat.dm();
            param.extendFieldManager = this;
            param.fieldId = fieldId;
            param.signboardId = signboardId;
            param.extendCharacterId = charaId;
            param.walkPointList = walkPointList;

            param.turnPoint = turnPosition;

            //にゃんにゃんしているネコを産み出す
            GameObject ins = Instantiate(m_ExtendCharacter) as GameObject;
            Character character = ins.GetComponent<Character>();

            // An instance without a Character is still created, but it gets no parent, position,
            // color or state.
            if (character != null)
            {
                // Parenting under the game root makes pos a position local to it.
                character.transform.parent = GameController.sInstance.m_Game.transform;
                character.RandomMoveSpped = false;
                character.transform.localPosition = pos;

                // 色からだ
                exSprite sprite = character.GetComponent<exSprite>();
                if (sprite != null)
                {
                    // One random color per cat goes to the body and every named part so they all
                    // match; the int Range excludes its upper bound, so any of the 17 entries can
                    // be picked.
                    int random = UnityEngine.Random.Range(0, m_CatColor.Length);
                    Transform catTransform = character.GetComponent<Transform>();
                    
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

                // ステートを設定
                if (! resume)
                {
                    // The resume flag picks Resume over SetStartState, with the same parameter
                    // block.
                    character.SetStartState(CharacterState.ExtendCat, param);
                }
                else
                {
                    character.Resume(CharacterState.ExtendCat, param);
                }
            }
        }
    }
    
    /// <summary>
    /// 橋かどうか
    /// </summary>
    public bool IsBridge()
    {
        // Both the signboard id and the GameObject name must match; a signboard-4 manager with any
        // other name is neither bridge nor staircase and takes the general branches.
        return m_SignboardId == 4 && name == "BrokenBridgeBase";
    }

    /// <summary>
    /// 階段かどうか
    /// </summary>
    public bool IsStaircase()
    {
        return m_SignboardId == 4 && name == "BrokenStaircaseBase";
    }

    /// <summary>
    /// 差分時間を取得
    /// </summary>
    public int GetDiffTime()
    {
        if( m_IsExtending )
        {
            // Same formula as GetExtendLimit, but a future start time is not moved; returns -1
            // whenever nothing is extending.
            return (int)(GetExtendTime() - GameController.GetDiffTime(m_ExtendStartTime));
        }
        return -1;
    }

    // スキップした
    public void SkipTime()
    {
        // Finishes without checking the clock; FinishExtend clears the start time and flag, so the
        // update loop stops.
        FinishExtend();
    }

    public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
    {
		int amount = 1; //なぜか個数が異なるため、無理矢理数値をデフォルトにして送信
        
        // The id sent is whatever GetNextExtendId returns now; after SkipTime it would already be
        // the following id.
        int nextExtendFiledID = GetNextExtendId();

        WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_extendfield.ToString(), nextExtendFiledID.ToString(), string.Empty, amount, useRuby);

    }

    // 拡張中のループ
    private void LoopExtend()
    {
        // Finishes on the first frame where elapsed time exceeds the duration.
        if (GameController.GetDiffTime(m_ExtendStartTime) > GetExtendTime())
        {
            FinishExtend();
        }
    }

    // 拡張終了
    public void FinishExtend()
    {
        // Particles come first, while GetNextExtendId still names the finishing field, so they
        // appear at that field's walk points.
        ShowFinishParticle();
        // Recording the id advances GetNextExtendId for every later step, so ResetExtendField and
        // the bush refresh see the following field.
        m_ExtendedFieldIds.Add(GetNextExtendId());
        // The first count covers recorded ids of all signboards, not just this one.
        AchievementController.sInstance.Overwrite("EXTEND_ISLAND_GROUND", m_ExtendedFieldIds.Count);
        AchievementController.sInstance.Overwrite("EXTEND_CLIFF_TOP", GetExtendedCliffTop());
        
        // フィールドを開放する
        ResetExtendField();

        m_ExtendStartTime = 0;
        m_IsExtending = false;
        m_CreateCount = 0;

        // 看板を消すと復活した時に拡張できる状態になるため
        BoxCollider parentCollider = transform.parent.GetComponent<BoxCollider>();
        // The manager must have a parent; a parent without a BoxCollider is skipped.
        if (parentCollider != null)
        {
            // m_IsExtending was just set to false, so the parent's collider is always disabled
            // here.
            parentCollider.enabled = m_IsExtending;
        }
    }

    /// <summary>
    /// 開放時の演出
    /// </summary>
	void ShowFinishParticle()
    {
        // 橋階段
        if ( IsBridge() || IsStaircase() )
        { 
            // 橋用ドカンドカン発生
            for (int i = 0; i < m_BridgeMapId.Length; i++)
            {
                // One particle per entry of m_BridgeMapId, six in all; each is given 1.8 through
                // SetOneShot when it has a OneShot.
                GameObject ins = Instantiate(m_ExtendParticle) as GameObject;
                ins.transform.position = MapController.GetPositionByMapID(m_BridgeMapId[i]);
                OneShot oneshot = ins.GetComponent<OneShot>();
                if (oneshot != null)
                {
                    oneshot.SetOneShot(1.8f);
                }
            }
        }
        else
        { 
            // ドカドカン発生
            for (int i = 0; i < GetGatenyanWalkPointList().Count; i++)
            {
                // One particle per walk point; the list is rebuilt on each read but stays the
                // same, since nothing in this loop changes the shared list.
                GameObject ins = Instantiate(m_ExtendParticle) as GameObject;
                ins.transform.position = MapController.GetPositionByMapID(GetGatenyanWalkPointList()[i]);
                OneShot oneshot = ins.GetComponent<OneShot>();
                if (oneshot != null)
                {
                    oneshot.SetOneShot(1.8f);
                }
            }
        }
    }

    /// <summary>
    /// 拡張済みフィールドを元にフィールドを解放
    /// </summary>
	public void ResetExtendField()
    {
        // Computed after the id is recorded: signboard 2 finishing 12 gives next id 13, and 13 %
        // 10 = 3; signboard 0 uses the next id directly, avoiding a modulo by zero.
        int resetAreaId = m_SignboardId != 0
            ? (GetNextExtendId() % (m_SignboardId * EXTEND_MAX_NUM))
            : GetNextExtendId();
        
        Debug.Log("[" + m_SignboardId + "] ResetExtendField:" + resetAreaId);
        // Signboards outside 0 to 6 open no area, but bushes and signboard are still refreshed.
        switch (m_SignboardId)
        {
            case 0:
                MapController.OpenArea0(resetAreaId);
                break;

            case 1:
                MapController.OpenArea1(resetAreaId);
                break;

            case 2:
                MapController.OpenArea2(resetAreaId);
                break;

            case 3:
                MapController.OpenArea3(resetAreaId);
                break;

            case 4:
                // Value 1 follows id 20 and opens area 4; value 2 follows id 21 and opens areas 4
                // and 5; any other value opens nothing.
                if (resetAreaId == 1)
                {
                    MapController.OpenArea4();
                }
                else if( resetAreaId == 2 )
                {
                    // 橋を拡張したら階段ができるように
                    MapController.OpenArea4();
                    MapController.OpenArea5();
                }
                break;

            case 5:
                MapController.OpenArea9(resetAreaId);
                break;

            case 6:
                MapController.OpenArea10(resetAreaId);
                break;
        }

        // くさを増やす
        SetVisibleBush();

        // 看板リセット
        SetVisibleKanban();
    }

    public bool HasExtended( int fieldId )
    {
        return m_ExtendedFieldIds.Contains(fieldId);
    }

    /// <summary>
    /// 草原を開放する
    /// </summary>
	void SetVisibleBush()
    {
        // Children are copied once so each of the 36 name lookups can query the same list.
        List<Transform> tempList = new List<Transform>();

        foreach (Transform child in GameController.sInstance.m_BushBox.transform)
        {
            tempList.Add(child);
        }

        for (int i = 0; i <= EXTEND_MAX_ID; i++)
        {
            // Several children may share a name; each match is handled.
            var targetObj = tempList.Where( c => c.name == "BushList" + i );
            foreach (GameObject tmp in targetObj.Select(c => c.gameObject))
            {
                // Bushes of unrecorded ids are shown and those of recorded ids destroyed; the bush
                // of the current next id is also turned white.
                if (HasExtended(i) == false)
                {
                    tmp.SetActive(true);
                    if (tmp.transform.name == "BushList" + GetNextExtendId())
                    {
                        SetBushWhiteColor(tmp.transform);
                    }
                }
                else
                {
                    Destroy(tmp);
                }
            }
        }
    }

    /// <summary>
    /// 看板を開放（or拡張）する
    /// </summary>
	void SetVisibleKanban()
    {
        if (IsBridge())
        {
            // Built once the next id has moved past 20; the broken and complete objects are always
            // toggled opposite each other.
            bool hasBuilded = GetNextExtendId() > BRIDGE_INDEX;
            MapController.sInstance.m_BrokenBridge.gameObject.SetActive(!hasBuilded);
            MapController.sInstance.m_CompleteBridge.gameObject.SetActive(hasBuilded);
        }
        else if (IsStaircase())
        {
            bool hasBuilded = GetNextExtendId() > STAIRCASE_INDEX;
            MapController.sInstance.m_BrokenStaircase.gameObject.SetActive(!hasBuilded);
            MapController.sInstance.m_CompleteStaircase.gameObject.SetActive(hasBuilded);
        }
        else
        {
            // くさを何本生やしているか
            int bushLineNum = m_SignboardId == 0 || m_SignboardId == 2 || m_SignboardId == 5
                ? BUSH_LEFT_LINE_NUM
                : BUSH_RIGHT_LINE_NUM;

            // Counts recorded ids among this block's first bushLineNum ids, e.g. signboard 1 (ids
            // 5 to 9) with 5 and 6 recorded gives 2; id 9 is never counted.
            int result = m_ExtendedFieldIds.Count(c => c >= m_SignboardId * EXTEND_MAX_NUM && c < (m_SignboardId * EXTEND_MAX_NUM + bushLineNum));

            // HeightRiverから見てなので
            if (m_SignboardId == 0 || m_SignboardId == 2 || m_SignboardId == 5)
            {
                // Each counted id shifts the signboard by (-4, 2, 2) from its saved default, so 3
                // give default + (-12, 6, 6).
                transform.localPosition = m_ThisDefaultPosition + new Vector3(result * -4f, result * 2f, result * 2f);
            }
            else if (m_SignboardId == 1 || m_SignboardId == 3 || m_SignboardId == 6)
            {
                // Mirror shift for signboards 1, 3 and 6; other ids keep their position.
                transform.localPosition = m_ThisDefaultPosition + new Vector3(result * 4f, result * -2f, result * -2f);
            }

            // Hidden once every bush line is recorded, e.g. at 4 for signboard 1; an inactive
            // object no longer gets Update.
            gameObject.SetActive(result < bushLineNum);
        }
    }

    /// <summary>
    /// Walks every descendant depth first and whitens each exSprite it finds; the object passed in
    /// is not recolored itself.
    /// </summary>
    void SetBushWhiteColor(Transform obj)
    {
        foreach (Transform child in obj)
        {
            exSprite sprite = child.GetComponent<exSprite>();
            if(sprite != null )
            {
                sprite.color = Color.white;
            }
            SetBushWhiteColor(child);
        }
    }

    /// <summary>
    /// 橋階段の開放演出を出すマップID
    /// </summary>
	int[] m_BridgeMapId = { 
            374, 375,
            404, 405,
            434, 435
    };

    /// <summary>
    /// ネコ色
    /// </summary>
    Color [] m_CatColor = {
        new Color( 255f / 255f, 232f / 255f, 0 / 255f, 255f / 255f),
        new Color( 255f / 255f, 138f / 255f, 253f / 255f, 255f / 255f),
        new Color(   0 / 255f, 199f / 255f, 255f / 255f, 255f / 255f),
        new Color( 159f / 255f, 136f / 255f,  78f / 255f, 255f / 255f),
        new Color( 230f / 255f, 211f / 255f,  62f / 255f, 255f / 255f),

        new Color( 245f / 255f, 212f / 255f, 120f / 255f, 255f / 255f),
        new Color( 255f / 255f, 131f / 255f, 188f / 255f, 255f / 255f),
        new Color( 255f / 255f, 174f / 255f,  23f / 255f, 255f / 255f),
        new Color( 214f / 255f, 255f / 255f,   0 / 255f, 255f / 255f),
        new Color( 188f / 255f, 233f / 255f, 255f / 255f, 255f / 255f),

        new Color( 177f / 255f, 162f / 255f, 242f / 255f, 255f / 255f),
        new Color( 255f / 255f, 175f / 255f, 206f / 255f, 255f / 255f),
        new Color( 241f / 255f, 255f / 255f,  23f / 255f, 255f / 255f),
        new Color( 254f / 255f, 196f / 255f, 221f / 255f, 255f / 255f),
        new Color( 181f / 255f, 237f / 255f, 255f / 255f, 255f / 255f),

        new Color( 170f / 255f, 118f / 255f, 241f / 255f, 255f / 255f),
        new Color( 255f / 255f, 235f / 255f,   0 / 255f, 255f / 255f),
    };
}
