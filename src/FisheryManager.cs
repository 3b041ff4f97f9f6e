/*
 * Runs one fishing boat's trip from departure to payout, and its repair cycle, through the shared
 * FisheryController, which supplies the boat, the route and the result tables. StartFishing
 * records a tick start time and a rich level. While the trip flag is set, Update calls Fishing
 * every frame, and once the elapsed seconds reach the route duration the haul is rolled by
 * SelectDeliverableItems and FinishFishing sails the boat home. A tap in FINISH credits the haul
 * through GetDeliverables and moves the stage to RESULT. Repairs follow the same timer pattern
 * through StartRepairBoat, SetRepairParam and RepairingUsingBoat, and the static members reach the
 * instance through sInstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FisheryManager : MonoBehaviour
{
	#region "const"
	/// <summary>
	/// Caps how many draws may use the full route table, so that in SelectDeliverableItems at most
	/// this many distinct item kinds can appear in one haul.
	/// </summary>
	private const int MAX_RESULT_TYPE_COUNT = 6;
	#endregion

	#region "Transition state data"
	/// <summary>
	/// Trip stages: Update shows the buoy only in FISHING and OUTFISHING and shows the rope in
	/// NONE, RIDING, FINISH, RESULT and END, while IsDisplayTime covers RIDING through LANDING.
	/// </summary>
	public enum FisheryState
	{
		NONE = -1,
		RIDING,
		FISHING,
		OUTFISHING,		// 釣りに出ている
		LANDING,
		FINISH,
		RESULT,
		END,
	};
	public FisheryState m_FisheryState = FisheryState.NONE;
	#endregion

	#region "Deliverable fish"
	/// <summary>
	/// Largest rolled size for each item in the current haul, rebuilt by SelectDeliverableItems and
	/// read by GetDeliverables to save size records.
	/// </summary>
	public Dictionary<ItemList, float> m_DeliverableData = new Dictionary<ItemList, float>();
	#endregion

	#region "sprite"
	static FisheryManager _sInstance;

	/// <summary>
	/// Item counts of the current haul; GetDeliverables and GetDeverabelsCount iterate it, so
	/// Fishing must fill it before a tap in FINISH.
	/// </summary>
	public Dictionary<ItemList, int> m_DeliverableItems;

	public exSprite[] m_Deliverables;
	#endregion

	#region "time settings"
	/// <summary>
	/// Trip duration in seconds for the chosen route, compared against the elapsed seconds in
	/// Fishing.
	/// </summary>
	public float m_FisheryTime;

	/// <summary>
	/// Departure time in ticks, as SkipTime's TimeSpan.TicksPerSecond conversion shows; 0 means no
	/// trip, and Start uses that to decide whether to resume one.
	/// </summary>
	public long m_StartFisheryTime;

	public float m_ElapsedTime;

	public long m_FinishFisheryTime;
	#endregion

	#region "RichLevel settings"
	/// <summary>
	/// 0 gives a random haul size between the boat's minimum and maximum, while 1 to 3 pick the
	/// fixed Rich1 to Rich3 counts.
	/// </summary>
	public int m_richLevel;
	#endregion

	#region "FisheryBoat settings"
	public GameObject m_BuoyParent;

	public GameObject m_RepairCover;

	public GameObject m_Bollard;

	public GameObject m_BollardNotRope;

	public int m_EntryGrid = 330;

	#region "Routes called when fishing starts"
	[SerializeField]
	public RouteParam m_BoatRouteParam;
	/// <summary>
	/// Path handed to each watching cat in _SetWatcher; only entryPoint, middlePoint and offset are
	/// copied from it.
	/// </summary>
	[System.Serializable]
	public class RouteParam
	{
		public Vector3 entryPoint;
		public List<Vector3> middlePoint;
		public Vector3 lastPoint;
		public Vector3 offset;
	}
	#endregion

	#region cats
	[HideInInspector]
	public List<Character> m_Cats = new List<Character>();
	[SerializeField]
	public List<Vector3> m_WatchPoint;
	[SerializeField]
	public List<Vector3> m_WaitPoint;

	public List<string> fishDataDebug = new List<string>();

	HashSet<CharacterState_WatchFishing> watchers = new HashSet<CharacterState_WatchFishing>();
	#endregion
	#endregion

	#region "Fishery flag settings"
	private bool m_FisheryFlag;

	private bool m_IsWorkingCat;

	public bool FisheryFlag
	{
		get { return m_FisheryFlag; }
		set { m_FisheryFlag = value; }
	}

	/// <summary>
	/// Set false in Start and true once StartFishing has assigned cats to the boat.
	/// </summary>
	public bool IsWorkingCat
	{
		get;
		set;
	}

	#endregion
	#region "Fishery time setting"
	private float m_DeltaTime;
	#endregion

    #region "PropertyAccessor"
    /// <summary>
    /// Looks up the manager in three steps: first the cached instance set in Awake, then
    /// FisheryController's reference (not cached), then a scene search for an object named
    /// FisheryBoat whose component is cached; returns null if that object is not found.
    /// </summary>
    public static FisheryManager sInstance
    {
        get
        {

            if ( null != _sInstance )
            {
                return _sInstance;
            }

            if(FisheryController.sInstance.m_FisheryManager != null)
            {
                return FisheryController.sInstance.m_FisheryManager;
            }

            GameObject obj = GameObject.Find("FisheryBoat");

            if ( null == obj )
            {
                return null;
            }

            _sInstance = (FisheryManager)obj.GetComponent<FisheryManager>();

            return _sInstance;
        }
    }
    #endregion
	#region "Repair boat"
	/// <summary>
	/// True while a repair is running; SetRepairParam sets it and RepairUsingBoat clears it.
	/// </summary>
	public bool m_IsReparBoat = false;

	/// <summary>
	/// Repair start time in ticks, 0 when no repair is recorded.
	/// </summary>
	public long m_RepairStartTime = 0;

	public float m_RepairTime = 0;

	public float m_ElapsedRepairTime = 0;

	private float m_DeltaRepairTime = 0;

	[SerializeField]
	private GameObject m_RepairBoatParticle;
	#endregion

	#region "MonoBehaviourPlus"

    /** @brief  初期化 */
    void Awake()
    {
        _sInstance = this;
    }

    /** @brief  初期化 */
    void Start()
    {
        IsWorkingCat = false;

        // A nonzero start time means a trip was in progress when this object loaded. If the trip
        // flag is still set, the boat is placed outside and the stage resumes at OUTFISHING;
        // otherwise the trip had already ended and the tap-to-collect stage FINISH is restored.
        if ( 0 != m_StartFisheryTime )
        {
            // 出漁途中に漁船が爆破した場合の処理
            FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();
            if ( null != boat )
            {
                if ( m_FisheryFlag )
                {
                    SetState(FisheryState.OUTFISHING);
                    boat.SetPositionOutSide();
                }
                else
                {
                    SetState(FisheryState.FINISH);
                }
            }
        }
    }

    /** @brief  毎フレーム更新 */
    void Update()
    {
		// Advances the trip timer every frame while a trip runs; Fishing clears the flag through
		// FinishFishing once time is up, so the haul is rolled only once.
		if( m_FisheryFlag )
        {
			Fishing();
        }

		if(FisheryController.sInstance.GetUsingBoatObject() != null)
        {
			// During a trip the buoy appears when the boat is at least 10 units from it and hides
			// when the boat comes within 10, so it marks the boat's spot while the boat is away.
			if( m_FisheryState == FisheryState.FISHING || m_FisheryState == FisheryState.OUTFISHING )
            {
				if( m_BuoyParent.activeSelf )
                {
					if( Vector3.Distance(m_BuoyParent.transform.position, FisheryController.sInstance.GetUsingBoatObject().transform.position) <= 10f )
                    {
						SetActiveBuoy(false);
                    }
                }
                else
                {
					if( Vector3.Distance(m_BuoyParent.transform.position, FisheryController.sInstance.GetUsingBoatObject().transform.position) >= 10f )
                    {
						SetActiveBuoy(true);
                    }
                }
            }
            else
            {
				SetActiveBuoy(false);
            }
        }
        else
        {
            SetActiveBuoy(false);
        }

		// A running repair overrides the buoy choice above and drives the repair timer each frame.
		if(IsUsingBoatRepairing())  // 修理中
        {
			SetActiveBuoy(false);

            RepairingUsingBoat();
        }

		// The boat is tied to the bollard with its rope in every stage except FISHING, OUTFISHING
		// and LANDING.
		SetActiveRope( m_FisheryState == FisheryState.NONE
					|| m_FisheryState == FisheryState.RIDING
					|| m_FisheryState == FisheryState.FINISH
					|| m_FisheryState == FisheryState.RESULT
					|| m_FisheryState == FisheryState.END );
    }
	#endregion

	#region "Area ​​State Operation"
	public int GetSideDiamond()
    {
        return GameController.GetDiamondSide(FisheryController.sInstance.m_UsingBoat);
    }
	/// <summary>
	/// The haul can be collected only in FINISH. The tutorial skip runs before the payout and the
	/// sandbag tap hook runs after it, and each collected trip uses up one use of the boat.
	/// </summary>
	public void OnTap()
	{
		if( m_FisheryState == FisheryState.FINISH )
        {
			if(!TutorialController.IsTutorialEnd("LetsFishery"))
			{
				if(Tutorial_LetsFishery.IsTapSandbag())
					Tutorial_LetsFishery.OnTutorialSkip();
			}

			StartCoroutine( GetDeliverables() );
            FisheryController.UseUsingBoat();
			if(!TutorialController.IsTutorialEnd("LetsFishery"))
				Tutorial_LetsFishery.OnTapSandbag();
		}
	}

	/// <summary>
	/// Every stage change goes through here so the tutorial is told of FINISH while it is still
	/// running.
	/// </summary>
	public void SetState( FisheryState state )
	{
		m_FisheryState = state;
		if(state == FisheryState.FINISH)
		{
			if(!TutorialController.IsTutorialEnd("LetsFishery"))
				Tutorial_LetsFishery.OnFinishFishing();
		}
	}

	public bool IsDisplayTime()
	{
		return
			(m_FisheryState == FisheryState.RIDING
			|| m_FisheryState == FisheryState.FISHING
			|| m_FisheryState == FisheryState.OUTFISHING
			|| m_FisheryState == FisheryState.LANDING);
	}

	// When the expedition time is skipped.
	public void SkipTime()
	{
		// Moves the relevant start time back by the full duration so the next Update finds it
		// complete; for example, a 600 second trip sets the start to now minus 600 × 10,000,000
		// ticks. A running repair takes precedence over the trip, and nothing changes if the
		// matching flag is off. The cast applies to the seconds value before multiplying, so
		// fractional seconds are dropped.
		if(IsUsingBoatRepairing())
        {
            if(!m_IsReparBoat) return;
            m_RepairStartTime = GameController.GetNowTime() - (long)m_RepairTime * TimeSpan.TicksPerSecond;
        }
        else
        {
            if(!m_FisheryFlag) return;
            m_StartFisheryTime = GameController.GetNowTime() - (long)m_FisheryTime * TimeSpan.TicksPerSecond;
        }
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, UseRubyType useRubyType)
	{
		// Logs a skip for the boat in use, with the same repair-first choice and flag guards as
		// SkipTime; both cases log a count of 1.
		if(IsUsingBoatRepairing())
        {
			if(!m_IsReparBoat) return;
			SendLog(FisheryController.sInstance.m_UsingBoat, useRuby, 1 ,useRubyType);
        }
        else
        {
			if(!m_FisheryFlag) return;
			SendLog(FisheryController.sInstance.m_UsingBoat, useRuby, 1, useRubyType);
        }
	}
	/// <summary>
	/// Sends the skip log. A real item is reported by its enum name, with the parent object's name
	/// as its type; NONE falls back to this object's name and an empty type.
	/// </summary>
	private void SendLog(ItemList itemList,  string useRuby ,int count, UseRubyType useRubyType)
	{
		UseRubyType useRubyTypeSave = useRubyType;
		string itemName = string.Empty;
		string itemType = string.Empty;
		if(itemList != ItemList.NONE)
		{
			itemName = itemList.ToString();
			itemType = transform.parent.name.ToString();
		}
		else
		{
			itemName = this.name;
		}
		WebRequest.sInstance.sendSkiptimeActionLog(useRubyTypeSave.ToString(),itemName, itemType, count, useRuby);
	}
	/// <summary>
	/// Rolls the haul, fills m_DeliverableData with each kind's largest size and returns item
	/// counts, or null when the boat has no parameters. Each draw is a weighted pick from the
	/// route's result table using running sums: weights 50, 30 and 20 give bounds 50, 80 and 100,
	/// and a dice of 65 picks the second entry. Up to MAX_RESULT_TYPE_COUNT draws use the whole
	/// table; later draws pick only among kinds already drawn.
	/// </summary>
	public Dictionary<ItemList, int> SelectDeliverableItems()
	{
		fishDataDebug.Clear();

		m_DeliverableData.Clear();

        Dictionary<ItemList, int> retItems = new Dictionary<ItemList, int>();

        FisheryBoatParam.Param param = FisheryController.sInstance.GetUsingBoatParamByName();

		if( param == null )
        {
			return null;
        }

        int resultCount = 0;
		int maxResultCount;
		int minResultCount;

		switch(m_richLevel)
		{
			case 0:
				maxResultCount = param.MaxResultCount;
				minResultCount = param.MinResultCount;
				resultCount = UnityEngine.Random.Range(minResultCount, maxResultCount + 1);
				break;
			case 1:
				resultCount = param.Rich1;
				break;
			case 2:
				resultCount = param.Rich2;
				break;
			case 3:
				resultCount = param.Rich3;
				break;
		}

		// Example: a haul of 9 gives 6 open draws and 3 repeat draws, while a haul of 4 gives 4
		// open draws and none after.
		int keyCount = MAX_RESULT_TYPE_COUNT > resultCount ? resultCount : MAX_RESULT_TYPE_COUNT;

		float randomWeightSum = 0;
		Dictionary<ItemList, float> probabilityTable = new Dictionary<ItemList, float> ();

		Dictionary<ItemList, float> resultTable = FisheryController.sInstance.GetResultItemListByUsingRoute();

		foreach (KeyValuePair<ItemList, float> item in resultTable) {
			randomWeightSum += item.Value;
			probabilityTable.Add (item.Key, randomWeightSum);
		}

		for (int i = 0; i < keyCount; i++)
        {
			// A dice that no bound exceeds leaves item as NONE, and that draw adds nothing, so the
			// total can fall short of resultCount.
			float dice = UnityEngine.Random.Range (0, randomWeightSum);
			ItemList item =  ItemList.NONE;
			foreach (KeyValuePair<ItemList, float> pair in probabilityTable) {
				if (pair.Value > dice) {
					item = pair.Key;
					break;
				}
			}	

			if (item != ItemList.NONE) {
				// Size is drawn around the midpoint of the fish's size range, with half the range
				// as the spread; for example, sizes 10 to 30 give centre 20 and spread 10.
				FishListParam.InnerClass fp = FishingController.GetFishParam (item);
				// massでない場合 => 適当な大きさ
				float totalMass = GetFishSize((fp.MaxSize + fp.MinSize) / 2, (fp.MaxSize - fp.MinSize) / 2);

				// 選定アイテムが既にリストにある場合
				// => 数のプラス と 最大サイズ記録更新
				if (retItems.ContainsKey (item)) {
					// A repeat draw only raises the count and keeps the larger of the stored and
					// new sizes.
					retItems [item]++;

					if( m_DeliverableData[ item ] < totalMass )  m_DeliverableData[ item ] = totalMass;
				}
				// 既にリストにない場合 => リストに追加
				else
				{
					retItems.Add (item, 1);

					m_DeliverableData.Add( item, totalMass );
				}
			}
		}

		if (resultCount > keyCount) {
			// Rebuilds the running sums over only the kinds already in the haul, reusing their
			// route weights, so later draws repeat existing kinds; a haul of 9 therefore has at
			// most 6 kinds.
			probabilityTable =  new Dictionary<ItemList, float>();
			randomWeightSum = 0;
			foreach (KeyValuePair<ItemList, int> pair in retItems) {
				randomWeightSum += resultTable [pair.Key];
				probabilityTable.Add (pair.Key, randomWeightSum);
			}

			for (int i = keyCount; i < resultCount; i++)
			{
				float dice = UnityEngine.Random.Range (0, randomWeightSum);
				ItemList item =  ItemList.NONE;
				foreach (KeyValuePair<ItemList, float> pair in probabilityTable) {
					if (pair.Value > dice) {
						item = pair.Key;
						break;
					}
				}	

				if (item != ItemList.NONE) {
					FishListParam.InnerClass fp = FishingController.GetFishParam (item);
					// massでない場合 => 適当な大きさ
					float totalMass = GetFishSize((fp.MaxSize + fp.MinSize) / 2, (fp.MaxSize - fp.MinSize) / 2);

					// 選定アイテムが既にリストにある場合
					// => 数のプラス と 最大サイズ記録更新
					if (retItems.ContainsKey (item)) {
						retItems [item]++;

						if( m_DeliverableData[ item ] < totalMass )  m_DeliverableData[ item ] = totalMass;
					}
					// 既にリストにない場合 => リストに追加
					else
					{
						retItems.Add (item, 1);

						m_DeliverableData.Add( item, totalMass );
					}
				}
			}
		}

		return retItems;
	}

	/// <summary>
	/// Returns a size from a normal distribution centred on def with standard deviation rnd / 3,
	/// built with the Box–Muller transform from two uniform values and clamped to def ± rnd.
	/// Example: def 20, rnd 10 and a normal value of 1.5 give 20 + 10 × 1.5 / 3 = 25, while a
	/// normal value of 4 would give 33, which is clamped to 30.
	/// </summary>
	public int GetFishSize (float def, float rnd)
	{
		float rand1 = UnityEngine.Random.value;
		float rand2 = UnityEngine.Random.value;

		float stdNorm = Mathf.Sqrt(-2.0f * Mathf.Log(rand1)) * Mathf.Sin(2.0f * Mathf.PI * rand2);

		int position = (int)(def + rnd * stdNorm / 3);
		if( position > def + rnd )  return (int)( def + rnd );
		if( position < def - rnd )  return (int)( def - rnd );

		return position;
	}

	/// <summary>
	/// Picks a level from 0 to 3 by comparing one uniform roll against cumulative thresholds:
	/// FISHERY_RICH_RATE is the whole range and the three richer rates are carved off its top.
	/// Example: total 100 with rates 5, 3 and 2 gives thresholds 90, 95, 98 and 100, so a roll of
	/// 93 gives level 1 and a roll of 99 gives level 3.
	/// </summary>
	public int SelectRichLevel()
    {
		List<float> FISHERY_RICH_RATES = new List<float>();

		float FISHERY_NORMAL_RATE	= FisherySettings.FISHERY_RICH_RATE;
		float FISHERY_RICH_RATE_1	= FisherySettings.FISHERY_RICH_RATE_1;
		float FISHERY_RICH_RATE_2	= FisherySettings.FISHERY_RICH_RATE_2;
		float FISHERY_RICH_RATE_3	= FisherySettings.FISHERY_RICH_RATE_3;

		FISHERY_RICH_RATES.Add(FISHERY_NORMAL_RATE - (FISHERY_RICH_RATE_1 + FISHERY_RICH_RATE_2 + FISHERY_RICH_RATE_3));
		FISHERY_RICH_RATES.Add(FISHERY_RICH_RATES[0] + FISHERY_RICH_RATE_1);
		FISHERY_RICH_RATES.Add(FISHERY_RICH_RATES[1] + FISHERY_RICH_RATE_2);
		FISHERY_RICH_RATES.Add(FISHERY_RICH_RATES[2] + FISHERY_RICH_RATE_3);

		float rnd = UnityEngine.Random.Range(0.0f, FISHERY_NORMAL_RATE);
		int richLevel = 0;
        for(int i = 0; i < 4; i++)
        {
			if( rnd <= FISHERY_RICH_RATES[i] )
            {
				richLevel = i;
				break;
            }
        }

		return richLevel;
	}
	#endregion

	#region "Start Fishing"
    /// <summary>
    /// Begins a trip only from NONE and only while no repair runs. The stage, duration, tick start
    /// time, trip flag, rich level and route are all set before the boat is checked, so the timer
    /// runs even if the boat component is missing. Cats are then loaded in the number the route
    /// requires, and nearby free cats are sent to watch.
    /// </summary>
    public void StartFishing(ItemList route)
    {
        if (m_FisheryState != FisheryState.NONE) return;
        if ( IsUsingBoatRepairing() ) return;

        SetState(FisheryState.RIDING);
        m_FisheryTime = FisheryController.sInstance.GetTimeByName(route);

        m_StartFisheryTime = GameController.GetNowTime();
        m_FinishFisheryTime = 0;

        m_FisheryFlag = true;

        m_richLevel = SelectRichLevel();
        FisheryController.sInstance.m_UsingRoute = route;

        // Set to fishing boat.
        FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();

        if(boat == null)
        {
            return;
        }

        boat.ResetRidingCat();
        boat.ResetWaitCatCount();

        m_Cats = boat.AddCatController(FisheryController.sInstance.GetRouteParamByRouteName(route).NeedPeople);

		IsWorkingCat = true;

		StartWatchFishery ();
    }
	#endregion

	#region "Fishing management"
	public void Fishing()
    {
		if( !m_FisheryFlag )
        {
            m_FisheryFlag = true;
        }

		// Elapsed seconds since departure; a negative value means the clock is earlier than the
		// recorded start, and the trip is then restarted from now.
		m_DeltaTime = GameController.GetDiffTime(m_StartFisheryTime);
        m_ElapsedTime = GameController.GetDiffTime(m_StartFisheryTime);

		if( m_DeltaTime < 0 )
        {
			m_StartFisheryTime = GameController.GetNowTime();
        }

		// While the fishing tutorial has not finished, its first trip is forced to the richest
		// haul before the haul is rolled.
		if( m_DeltaTime >= m_FisheryTime )
        {
			if(!TutorialController.IsTutorialEnd("LetsFishery"))
			{
				if(!Tutorial_LetsFishery.IsFinishFishing())
					m_richLevel = 3;
			}

			m_DeliverableItems = SelectDeliverableItems();

			FinishFishing();
        }
	}
	#endregion

	#region "Completion of fishing (Set sandbag)"
	/// <summary>
	/// Ends the trip. It hides the sandbag sprites and sets the sandbag and rich flag from the
	/// haul, clears the trip flag so Fishing stops running, enters LANDING, and restarts the boat's
	/// coroutines with a move back to its origin that carries FINISH as the arrival stage. The
	/// finish time is then recorded and the cat list emptied.
	/// </summary>
	public void FinishFishing()
    {
		SetDeliverables();

		m_FisheryFlag = false;
        
		SetState(FisheryState.LANDING);//館入り口に戻る処理

		FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();

        boat.StopAllCoroutines();

        StartCoroutine( boat.MoveBoat(boat.m_OriginPosition, boat.m_MoveSpeed, FisheryManager.FisheryState.FINISH, false));

		m_DeltaTime = 0;

		m_FinishFisheryTime = GameController.GetNowTime();
		m_Cats.Clear();
	}

	/// <summary>
	/// Pays out the haul when the player taps in FINISH; clearing the start time first keeps Start
	/// from resuming this trip. Decoration and seasonal items go to the box, and fish go to the
	/// inventory with their largest size saved as a record; achievements count fish only when
	/// adding them succeeds, and other shop types are skipped. The result dialog then opens and the
	/// stage becomes RESULT.
	/// </summary>
	public IEnumerator GetDeliverables()
    {
		m_StartFisheryTime = 0;
		m_DeltaTime = 0;


		foreach(KeyValuePair<ItemList, int> getItem in m_DeliverableItems)
        {
			ItemListParam.InnerClass itemParam = GameController.sInstance.m_ItemList.Param[(int)getItem.Key];

			switch(itemParam.ShopType)
            {
				case ShopType.DECORATION:
				case ShopType.SEASON:
				case ShopType.NONSEASON:
                    {
                        PlayerController.AddBoxItemList(getItem.Key, getItem.Value);
                    }
					break;

				case ShopType.FISH:
					{
						FishListParam.InnerClass fishParam = FishingController.GetFishParam(getItem.Key);
						// m_DeliverableData is keyed by item, so the fish's Name value serves as
						// that key here.
						if( fishParam!=null
						    && m_DeliverableData.ContainsKey( fishParam.Name )
						) {
							// Magnitude記録保存
							FishingController.sInstance.SetFisheryFishRecord( fishParam, m_DeliverableData[ fishParam.Name ] );
						}
						if(PlayerController.AddItemCount(getItem.Key, getItem.Value))
						{
							AchievementController.sInstance.CountUpFacility(gameObject.name, getItem.Value);
						}
					}
					break;
            }
        }

		UIController.FisheryResultDialogOpen();

		SetState(FisheryState.RESULT);

		yield return null;
		yield return null;
	}

	/// <summary>
	/// An empty haul hides the sandbag and sets the boat's rich flag, while any catch shows the
	/// sandbag and clears the flag; nothing further happens if the boat has no FisheryBoat
	/// component.
	/// </summary>
	public void SetDeliverables()
    {
		foreach (exSprite deliverable in m_Deliverables)
			deliverable.gameObject.SetActive(false);

		if(GetDeverabelsCount() == 0)
        {
            FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();
			if( boat == null )  return;

            boat.SetActiveSandbag(false);
            boat.SetRichFlag(true);
        }
        else
        {
            FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();
			if( boat == null )  return;

            boat.SetActiveSandbag(true);
            boat.SetRichFlag(false);
        }
	}

	/// <summary>
	/// Totals item quantities, not kinds: 3 of one fish and 2 of another give 5.
	/// </summary>
	public int GetDeverabelsCount()
    {
		int DeverabelsTotal = 0;

		foreach (KeyValuePair<ItemList, int> getItem in m_DeliverableItems)
			DeverabelsTotal += getItem.Value;

		return DeverabelsTotal;
	}
	#endregion

	#region "UI Operation at the site (search)"
	/// <summary>
	/// The boat choice dialog opens only while the boat has uses left.
	/// </summary>
	public void OnTapSelectBoatButton()
	{
        if(!IsBrokenUsingBoat())
        {
            FisheryBoatDialog.sInstance.SetDialog(true);
        }
	}
	public void SetActiveBuoy(bool isActive)
    {
		if( m_BuoyParent != null )
        {
			if( isActive )
            {
				m_BuoyParent.GetComponent<Buoy>().Show();
            }
            else
            {
				m_BuoyParent.GetComponent<Buoy>().Hide();
            }
        }
	}
	public void SetActiveRepairCover(bool isActive)
    {
		if( m_RepairCover != null )
        {
			m_RepairCover.SetActive(isActive);
        }
	}
	/// <summary>
	/// The roped bollard and the no-rope bollard are kept opposite, and the boat's own rope matches
	/// the roped one; nothing changes unless both bollard objects and a boat are present.
	/// </summary>
	public void SetActiveRope(bool isActive)
    {
        GameObject IUsingBoatObj = FisheryController.sInstance.GetUsingBoatObject();
        FisheryBoat boat = null;
        if (IUsingBoatObj != null)
        {
            boat = IUsingBoatObj.GetComponent<FisheryBoat>();
        }
		if( m_Bollard != null && m_BollardNotRope != null && boat != null)
        {
			m_Bollard.SetActive(isActive);
			m_BollardNotRope.SetActive(!isActive);
            boat.m_Rope.SetActive(isActive);
        }
	}
	#endregion
	#region "Repair boat"
	/// <summary>
	/// Static entry for the repair button. The tutorial hook runs first, then the repair needs at
	/// least one free cat and all materials in hand. Up to three material slots are checked, and
	/// each shortage is reported as an Item_n and ShortageCountItem_n pair (needing 5 with 3 owned
	/// reports 2). Any shortage opens a caution dialog without spending anything; otherwise a cat
	/// is assigned, the materials are subtracted and the repair timer starts.
	/// </summary>
	public static void StartRepairBoat()
	{
		if(!TutorialController.IsTutorialEnd("RepairFishery"))
		{
			Tutorial_RepairFishery.OnTapRepairButton();
		}

		// if not have free cat...
		if(PlayerController.GetFreeCatCount() < 1)
		{
			UIController.OpenCatEmptyDialog();
			return;
		}

		Dictionary<ItemList, int> spendItems = new Dictionary<ItemList, int>();
		Dictionary<ItemList, int> shortageItems = new Dictionary<ItemList, int>();
		FisheryBoatParam.Param boat = FisheryController.sInstance.GetUsingBoatParamByName();
		ItemListParam.InnerClass param = GameController.GetItemParam(boat.Name);

		if(param.Material_0 != ItemList.NONE)
		{
			spendItems.Add(param.Material_0, param.MaterialCount_0);
			if(PlayerController.GetItemCount(param.Material_0) < param.MaterialCount_0)
			{
				int shortageCount_0 = param.MaterialCount_0 - PlayerController.GetItemCount(param.Material_0);
				shortageItems.Add(param.Material_0, shortageCount_0);
			}
		}

		if(param.Material_1 != ItemList.NONE)
		{
			spendItems.Add(param.Material_1, param.MaterialCount_1);
			if(PlayerController.GetItemCount(param.Material_1) < param.MaterialCount_1)
			{
				int shortageCount_1 = param.MaterialCount_1 - PlayerController.GetItemCount(param.Material_1);
				shortageItems.Add(param.Material_1, shortageCount_1);
			}
		}

		if(param.Material_2 != ItemList.NONE)
		{
			spendItems.Add(param.Material_2, param.MaterialCount_2);
			if(PlayerController.GetItemCount(param.Material_2) < param.MaterialCount_2)
			{
				int shortageCount_2 = param.MaterialCount_2 - PlayerController.GetItemCount(param.Material_2);
				shortageItems.Add(param.Material_2, shortageCount_2);
			}
		}

		var data = new Dictionary<string, int>();
		int index = 0;
		foreach(ItemList item in shortageItems.Keys)
		{
			data.Add("Item_" + index, (int)item);
			data.Add("ShortageCountItem_" + index, shortageItems[item]);
			++index;
		}

		if(data.Count > 0)
		{
			UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_BOAT_FACILITY_ITEM, data);
			return;
		}

		CatController.BoatRepair(sInstance);

		foreach(KeyValuePair<ItemList, int> item in spendItems)
		{
			PlayerController.AddItemCount(item.Key, -item.Value);
		}

		SetRepairParam();
	}

	/// <summary>
	/// Starts the repair timer on the shared instance, taking the duration in seconds from the
	/// boat's parameters.
	/// </summary>
	public static void SetRepairParam()
    {
		sInstance.m_RepairStartTime = GameController.GetNowTime();
		sInstance.m_RepairTime = FisheryController.sInstance.GetUsingBoatParamByName().RepairTime;
        sInstance.m_IsReparBoat = true;
	}

	/// <summary>
	/// Runs each frame during a repair and mirrors Fishing's timer: a negative elapsed time
	/// restarts the repair from now. Once the elapsed seconds reach the repair duration, a one-shot
	/// particle lasting 1.8 seconds is placed at each listed map position plus a fixed offset, and
	/// then the boat is restored.
	/// </summary>
	public static  void RepairingUsingBoat()
    {
        if(IsUsingBoatRepairing())
        {
            sInstance.m_IsReparBoat = true;
        }
		sInstance.m_DeltaRepairTime = GameController.GetDiffTime(sInstance.m_RepairStartTime);
        sInstance.m_ElapsedRepairTime = GameController.GetDiffTime(sInstance.m_RepairStartTime);

		if( sInstance.m_DeltaRepairTime < 0 )
        {
			sInstance.m_RepairStartTime = GameController.GetNowTime();
        }

		if( sInstance.m_DeltaRepairTime >= sInstance.m_RepairTime )
        {
			// ★演出をここで仮実行する★
			int[] mapNo = new int[]{270, 271, 272, 300, 301, 302};
			Vector3 offset = new Vector3(-16.5f, 12.0f, 6.0f);
			for(int i = 0; i < mapNo.Length; ++ i)
			{
        		GameObject obj = UnityEngine.Object.Instantiate(sInstance.m_RepairBoatParticle) as GameObject;
				obj.transform.position = MapController.GetPositionByMapID(mapNo[i]) + offset;

				OneShot Efect = obj.GetComponent<OneShot>();
				if(Efect != null)
					Efect.SetOneShot(1.8f);
			}

            RepairUsingBoat();
        }
	}

	/// <summary>
	/// Finishes a repair. The boat object is shown again, the repair flag and start time are
	/// cleared, and the use count is refilled to the boat's maximum so IsBrokenUsingBoat turns
	/// false. Any grow meter or ruby dialog tied to the fishery is closed before the broken texture
	/// is removed.
	/// </summary>
	public static void RepairUsingBoat()
    {
		FisheryController.sInstance.GetUsingBoatObject().SetActive(true);

        sInstance.m_IsReparBoat = false;

		FisheryController.sInstance.m_BoatList[FisheryController.sInstance.m_UsingBoat.ToString()].count = FisheryController.sInstance.GetUsingBoatParamByName().MaxUseCount;
        sInstance.m_RepairStartTime = 0;

		GrowMeter gMeter = UIController.sInstance.m_GrowMeter;
		if(gMeter != null && gMeter.m_Fishery != null)
        {
			gMeter.CountFlag = false;
            GrowMeter.sInstans.gameObject.SetActive(false);
        }
		UseRubyDialog useRubyDialog = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		if(useRubyDialog != null && useRubyDialog.m_Fishery != null)
		{
			useRubyDialog.PlayCloseAnimation("CloseDialog");
		}

		FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>().SetActiveBrokenTexture(false); // 壊れているイメージ消去
	}

	/// <summary>
	/// A boat counts as broken once its remaining use count is 0 or below.
	/// </summary>
	public static bool IsBrokenUsingBoat()
    {
		return FisheryController.sInstance.m_BoatList[FisheryController.sInstance.m_UsingBoat.ToString()].count <= 0;
	}

	/// <summary>
	/// Reads the shared repair start time, which is nonzero from SetRepairParam until
	/// RepairUsingBoat resets it.
	/// </summary>
	public static bool IsBoatRepairing(string boatName)
    {
		return sInstance.m_RepairStartTime > 0;
	}

	/// <summary>
	/// Reads the repair flag through FisheryController's manager reference rather than the cached
	/// sInstance.
	/// </summary>
	public static bool IsUsingBoatRepairing()
    {
        return FisheryController.sInstance.m_FisheryManager.m_IsReparBoat;
	}


	#endregion

	#region "VitalityType Management"
	public void StartAddExpAnimation(int getCount, GameObject UIExpFishPrefab)
	{
		StartCoroutine( _AddExpAnimation(getCount, UIExpFishPrefab) );
	}

	public void StartAddExpNonAnimation(int getCount, GameObject UIExpFishPrefab)
	{
		StartCoroutine( _AddExpNonAnimation(getCount, UIExpFishPrefab) );
	}

	/// <summary>
	/// Flies one exp fish icon per caught item from the boat's screen position into the fishing UI,
	/// 0.1 seconds apart. It then refreshes the UI, waits until no dialog is in front, and shows
	/// the level-up dialog if a level was gained.
	/// </summary>
	IEnumerator _AddExpAnimation(int getCount, GameObject UIExpFishPrefab)
	{
		Vector3 screenPos = GameController.sInstance.m_MainCamera.WorldToScreenPoint( FisheryController.sInstance.GetUsingBoatObject().transform.position );

		//経験値加算
		for(int i = 0; i < getCount; i++)
		{
			GameObject UIFish = Instantiate( UIExpFishPrefab ) as GameObject;
			UIFish.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, 0 ) );
			UIFish.transform.localPosition  = new Vector3( UIFish.transform.localPosition.x, UIFish.transform.localPosition.y , -6 );

			Transform parent = GameObject.Find("UI").transform.FindChild("UIFishingFight/FishingExp/FishIcon");
			UIFish.SetParent(parent);

			UIFish.GetComponent<UIExpFishingAnimation>().SetFish(null);
			UIFish.GetComponent<UIExpFishingAnimation>().SetAddExp (0);

			yield return new WaitForSeconds(0.1f);
		}

		FishingController.sInstance.UpdateFishingUI();

		yield return null;

		while(Singleton<DialogManager>.I.ForefrontPanel != null)
        {
            yield return null;
        }
        
		if( FishingController.GetLvUpFlag() )  yield return StartCoroutine( _ShowLevelUpDialog() );
	}

	/// <summary>
	/// Same ending as _AddExpAnimation, without the icons or the wait for open dialogs.
	/// </summary>
	IEnumerator _AddExpNonAnimation(int getCount, GameObject UIExpFishPrefab)
	{
		FishingController.sInstance.UpdateFishingUI();

		yield return null;

		if( FishingController.GetLvUpFlag() )  yield return StartCoroutine( _ShowLevelUpDialog() );
	}

	/// <summary>
	/// Waits until no dialog is in front and the result dialog is hidden, then plays the jingle and
	/// opens the level-up dialog, holding until the dialog's close callback clears the flag.
	/// </summary>
	IEnumerator _ShowLevelUpDialog()
	{
        while (Singleton<DialogManager>.I.ForefrontPanel != null || FisheryResultDialog.sInstance.gameObject.activeSelf)
        {
            yield return null;
        }

		bool isOpeningDialog = true;

		EL_Singleton<SoundManager>.GetInstance().PlayJingle( SoundManager.JINGLE.LevelUp );

		UIController.OpenFishingLevelUpDialog(() => {
			isOpeningDialog = false;
        });

		yield return null;

		while(isOpeningDialog) yield return null;

		yield return null; 
	}
	#endregion

	#region "Acquisition target information"
	/// <summary>
	/// Returns the boat in use whatever the repair state.
	/// </summary>
	public ItemList GetUsingItem()
    {
		ItemList usingItemList = ItemList.NONE;

        if(!IsUsingBoatRepairing())
        {
			usingItemList = FisheryController.sInstance.m_UsingBoat;
        }
        else
        {
			usingItemList = FisheryController.sInstance.m_UsingBoat;
        }

		return usingItemList;
    }
	#endregion

	#region "WatchFishery"
	void StartWatchFishery()
	{
		int freeCatCount = PlayerController.GetFreeCatCount();

		int occupiedCount = (freeCatCount > m_WatchPoint.Count) ? m_WatchPoint.Count : freeCatCount;

		_SetWatcher ();
	}

	/// <summary>
	/// Gathers the free cats nearest the boat, at most one per watch point, and shuffles the watch
	/// points so each trip places cats differently. Cat i is then sent to watch point i with the
	/// boat's route and its own index.
	/// </summary>
	void _SetWatcher ()
	{
		Vector3 boatPos = transform.parent.position;
		// それぞれのワープ位置へ最も近い位置にいる猫を収集
		Character[] nearCats = CatController.GetNearFreeCat (boatPos, m_WatchPoint.Count);
		// 見る方向をランダムに選択
		ArrayUtility_.Shuffle (m_WatchPoint);
		for( int i = 0 ; i < nearCats.Length ; i++ )
		{
			CharacterState_WatchFishery.fl param = new CharacterState_WatchFishery.fl ();
			param.offset = m_BoatRouteParam.offset;
			param.entryPoint = m_BoatRouteParam.entryPoint;
			param.middlePoint = m_BoatRouteParam.middlePoint;
			param.actionPoint = m_WatchPoint [i];
			param.catIndex = i;

			// 張り込み開始
			CatController.WatchFishery(nearCats [i],param);
		}
	}
	#endregion
}
