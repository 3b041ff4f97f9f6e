/*
 * Keeps the fishery's boat and route state (which boats are bought, how many uses each has, which
 * routes are known, and the boat and route in use) and shows the matching harbor and boat objects
 * in the scene. Lookups scan the static parameter lists in FisherySettings by item name, and route
 * parameters depend on both route and boat, so changing m_UsingBoat also changes route times and
 * crew counts. Save data comes in through the SetSaveData methods and goes out through the
 * Get*Info methods. Trip and repair timing live on FisheryManager, which this class reads and
 * writes. Static helpers reach the single instance through sInstance, which Awake sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FisheryController : MonoBehaviour
{
	public static FisheryController sInstance;

    public bool m_HasExtended = false;

	[SerializeField]
	private Vector3 extendedBookPosition = new Vector3( -5, 7.75f, 2 );

	[SerializeField]
	public FisheryBoatParam m_FisheryBoatParam = null;

	[SerializeField]
	public FisheryRouteParam m_FisheryRouteParam = null;

	[SerializeField]
	public FisheryResultParam m_FisheryResultParam = null;

	[SerializeField]
	private GameObject m_HarborLocator = null;

	[SerializeField]
	public GameObject m_FishingPointBack = null;

	[SerializeField]
	private GameObject m_FisheryHarbor = null;

	[SerializeField]
	private ExtendBuildingObject m_BrokenFisheryHarbor = null;

	[SerializeField]
	public GameObject m_Bollard = null;

	[SerializeField]
	private GameObject m_ChangeBoatParticle = null;


	/// <summary>
	/// Keyed by boat item name; a SortedDictionary orders keys as strings, so "FISHERYBOAT10" would
	/// come before "FISHERYBOAT2". Code that needs rank order uses m_BoatListIndexSorted instead.
	/// </summary>
	[SerializeField]
	public SortedDictionary<string, FisheryModel.BoatInfo> m_BoatList = new SortedDictionary<string, FisheryModel.BoatInfo>();

	[SerializeField]
	public SortedDictionary<string, FisheryModel.RouteInfo> m_RouteList = new SortedDictionary<string, FisheryModel.RouteInfo>();

	[SerializeField]
	public FisheryManager m_FisheryManager = null;

	public ItemList m_UsingBoat = ItemList.NONE;

	public ItemList m_UsingRoute = ItemList.NONE;


	/// <summary>
	/// Builds a new dictionary on each read, adding keys FISHERYBOAT1, FISHERYBOAT2 and so on in
	/// numeric order and skipping numbers with no entry. The loop's upper bound is the number of
	/// route parameter rows. Values are the same BoatInfo objects held in m_BoatList.
	/// </summary>
	public Dictionary<string, FisheryModel.BoatInfo> m_BoatListIndexSorted
	{
		get {
			var returnPotDict = new Dictionary<string, FisheryModel.BoatInfo>();
			List<FisheryRouteParam.Param> ParamList = FisherySettings.FISHERY_ROUTE_PARAMS;
			for (int i = 0; i < ParamList.Count; i++) {
				string key = "FISHERYBOAT" + ( i + 1 ).ToString();
				if(m_RouteList != null && m_BoatList.ContainsKey(key))
				{
					returnPotDict.Add(key.ToString(), m_BoatList[key]);
				}
			}
			return returnPotDict;
		}
	}
	
	/// <summary>
	/// Same numeric ordering as the boat property, using FISHERYMAP keys from m_RouteList.
	/// </summary>
	public Dictionary<string, FisheryModel.RouteInfo> m_RouteListIndexSorted
	{
		get {
			var returnRouteDict = new Dictionary<string, FisheryModel.RouteInfo>();
			List<FisheryRouteParam.Param> ParamList = FisherySettings.FISHERY_ROUTE_PARAMS;
			for (int i = 0; i < ParamList.Count(); i++) {
				string key = "FISHERYMAP" + ( i + 1 ).ToString();
				if(m_RouteList != null && m_RouteList.ContainsKey(key))
				{
					returnRouteDict.Add(key, m_RouteList[key]);
				}
			}
			return returnRouteDict;
		}
	}

	
	void Awake()
	{
		sInstance = this;
	}

	/// <summary>
	/// With the extension done, this shows the harbor locator; in every case the fishing point back
	/// object is hidden.
	/// </summary>
	public void UnlockFishery()
	{
		if (FishingController.sInstance.HasExtended()) {
			m_HarborLocator.SetActive ( true );
			m_FishingPointBack.SetActive ( false );
		} else {
			m_HarborLocator.SetActive ( false );
			m_FishingPointBack.SetActive ( false );
		}
	}
	
	/// <summary>
	/// With the extension done, this shows the fishing point back object instead of the harbor;
	/// otherwise both stay hidden.
	/// </summary>
	public void LockFishery()
	{
		if (FishingController.sInstance.HasExtended()) {
			m_HarborLocator.SetActive ( false );
			m_FishingPointBack.SetActive ( true );
		} else {
			m_HarborLocator.SetActive ( false );
			m_FishingPointBack.SetActive ( false );
		}
	}

    public void OnFunctionInfoLoaded()
    {
        UnlockFishery();
    }

    public void OnFriendFunctionInfoLoaded()
    {
        UnlockFishery();
    }


	/// <summary>
	/// Linear scan that returns the first parameter row whose Name matches, or null if none does.
	/// </summary>
	public FisheryBoatParam.Param GetBoatParamByName (ItemList boat) {
		List<FisheryBoatParam.Param> ParamList = FisherySettings.FISHERY_BOAT_PARAMS;
		foreach (FisheryBoatParam.Param param in ParamList) {
			if( param.Name == boat ){
				return param;
			}
		}
		return null;
	}

	public FisheryBoatParam.Param GetUsingBoatParamByName () {
		return GetBoatParamByName( m_UsingBoat );
	}

	/// <summary>
	/// Route parameters are stored per route and boat pair, so one route can have a different time
	/// or crew size for each boat.
	/// </summary>
	public FisheryRouteParam.Param GetRouteParamByRouteAndBoatName (ItemList routeName, ItemList boatName) {
		List<FisheryRouteParam.Param> ParamList = FisherySettings.FISHERY_ROUTE_PARAMS;
		foreach (FisheryRouteParam.Param param in ParamList) {
			if( param.Name == routeName && param.BoatName == boatName ){
				return param;
			}
		}
		return null;
	}
	


	public FisheryRouteParam.Param GetRouteParamByRouteName (ItemList routeName) {
		return GetRouteParamByRouteAndBoatName( routeName, m_UsingBoat );
	}

	/// <summary>
	/// Returns 0 when the route has no row for the boat in use.
	/// </summary>
	public int GetTimeByName (ItemList routeName) {
		FisheryRouteParam.Param nowParam = GetRouteParamByRouteName (routeName);
		if(nowParam != null) {
			return nowParam.FisheryTime;
		}
		return 0;
	}

	/// <summary>
	/// Returns the first unbought boat in rank order, or NONE once every listed boat has been
	/// bought.
	/// </summary>
	public ItemList GetNextBoatInShop()
	{
		Dictionary<string, FisheryModel.BoatInfo> dictionaryList = m_BoatListIndexSorted;
		foreach (KeyValuePair<string, FisheryModel.BoatInfo> dict in dictionaryList) {
			if(! dict.Value.isBuy){
				return GameController.GetItemNameByName(dict.Key);
			}
		}
		return ItemList.NONE;
	}

	public FisheryBoatParam.Param GetNextBoatParamInShop(){
		ItemList itemName = GetNextBoatInShop ();
		if (itemName == ItemList.NONE) {
			return null;
		}
		return GetBoatParamByName (itemName);

	}

	/// <summary>
	/// A boat with no parameter row counts as unlocked. For example, with UnlockFishingLevel 5 and
	/// a fishing level of 4, this returns false.
	/// </summary>
	public bool IsUnlockBoat(ItemList boat){
		FisheryBoatParam.Param Param = GetBoatParamByName ( boat );
		if (Param == null) {
			return true;
		}
		return Param.UnlockFishingLevel <= FishingController.GetLevel ();
	}
	
	/// <summary>
	/// Maps each fish that the route can yield to its rate. If the same fish appears twice for one
	/// route, Add throws an ArgumentException.
	/// </summary>
	public Dictionary<ItemList, float> GetResultItemListByRouteName(ItemList route)
	{
		Dictionary<ItemList, float> dic = new Dictionary<ItemList, float>();
		var ParamList = FisherySettings.FISHERY_RESULT_PARAMS;
		if (route != ItemList.NONE) {
			foreach (FisheryResultParam.Param param in ParamList) {
				if( param.Name == route ){
					dic.Add(param.FishName, param.Rate);
				}
			}
		}
		return dic;
	}

	public Dictionary<ItemList, float> GetResultItemListByUsingRoute()
	{
		return GetResultItemListByRouteName (m_UsingRoute);
	}

	/// <summary>
	/// Returns 0 for a boat that has no entry.
	/// </summary>
	public static int GetBoatCount(string boatName)
	{
		if (sInstance.m_BoatList.ContainsKey(boatName)) {
			return sInstance.m_BoatList[boatName].count;
		}
		return 0;
	}
	
	public static int GetUsingBoatCount()
	{
		return GetBoatCount ( sInstance.m_UsingBoat.ToString() );
	}

	public static bool GetBoatBuyStatus(string boatName)
	{
		if (!(sInstance.m_BoatList.ContainsKey(boatName))) {
			return false;
		}
		return sInstance.m_BoatList[boatName].isBuy;
	}

	public bool IsFisheryBoatItem( ItemList item )
	{
		return null != sInstance.GetBoatParamByName (item);
	}

	public void ShowHarborOrFishingPointBack()
	{
		if( FishingController.sInstance.HasExtended()) {
			m_HarborLocator.SetActive ( true );
			m_FishingPointBack.SetActive ( false );
		} else {
			m_HarborLocator.SetActive ( false );
			m_FishingPointBack.SetActive ( false );
		}
	}
	
	/// <summary>
	/// CreateBoatSaveData has to run before BuyBoat, because it adds every entry with Add and would
	/// throw on the key that BuyBoat had already created. Once boat 1 is bought, ChangeUsingBoat
	/// picks it as the latest boat and plays the change effect.
	/// </summary>
	public void UnlockFishing(bool isFirst = false)
	{
		// 破損施設を非アクティブにして、復旧済の釣船を表示
		m_BrokenFisheryHarbor.gameObject.SetActive( false );
		m_FisheryHarbor.gameObject.SetActive( true );
		if (isFirst)
		{
			CreateBoatSaveData();
			BuyBoat("FISHERYBOAT1");
			ChangeUsingBoat(false);
		}
		// Moves the book object under the fishing point to extendedBookPosition; the lookup path
		// must exist in the scene.
		Transform book = GameObject.Find("Game").transform.FindChild("FishingPointLocater/FishingPoint/Book");
		book.localPosition = extendedBookPosition;
		m_HasExtended = true;
	}
		
	public void LockFishing()
	{
		m_BrokenFisheryHarbor.gameObject.SetActive( true );
		m_FisheryHarbor.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Walks the boats in rank order and stops at the first unbought one, so it returns the last
	/// boat of the unbroken bought run. For example, with boats 1 and 3 bought and boat 2 not, the
	/// result is FISHERYBOAT1. It returns NONE when boat 1 is not bought or the list is empty.
	/// </summary>
	public ItemList GetLatestBoat()
	{
		Dictionary<string, FisheryModel.BoatInfo> dict = sInstance.m_BoatListIndexSorted;
		string key = string.Empty;

		foreach (KeyValuePair<string, FisheryModel.BoatInfo> boat in dict) {
			if( !boat.Value.isBuy ){
				break;
			}
			key = boat.Key;
		}
		
		if (key == string.Empty){
			return ItemList.NONE;
		}
		ItemList item = GameController.GetItemNameByName (key);
		return item;
	}

	public void ChangeUsingBoat(bool isLoad = false)
	{
		ItemList boat = GetLatestBoat ();
		// 使ってる船が変わらない時は無視 修理途中なら無視
		if (m_UsingBoat == boat || m_FisheryManager.m_StartFisheryTime != 0) {
			return ;
		}
		
		// 一番新しい船と使ってる船が違う時
		if (FisheryManager.IsUsingBoatRepairing ()){
			FisheryManager.RepairUsingBoat();
		}

		m_UsingBoat = boat;
		// New routes must be registered before display, because the route list depends on
		// m_UsingBoat.
		CreateRouteListByUsingBoat ();
		// When loading, the boat is shown at once; otherwise it is shown after the particle
		// effect.
		if (isLoad) {
			DisplayUsingBoat();
		}else {
			StartCoroutine ( WaitDisplayUsingBoat ());
		}
	}

	private IEnumerator WaitDisplayUsingBoat()
	{
		// Spawns one particle effect at each listed map position, shifted by a fixed offset. Each
		// effect is given a 1.8 s lifetime when it has a OneShot component. The visible boat is
		// swapped after 0.5 s, while the effects are still playing.
		int[] particlePosMapID = new int[]{ 270, 271, 272, 300, 301, 302 };
		Vector3 offset = new Vector3 ( - 16.5f, 12, 6);
		for (int i = 0; i < particlePosMapID.Length ; i++) {
			GameObject particle = Instantiate (m_ChangeBoatParticle) as GameObject ;
			particle.transform.position =  MapController.GetPositionByMapID( particlePosMapID[i] ) + offset;
			OneShot oneshot = particle.GetComponent<OneShot> ();
			if( oneshot != null) {
				oneshot.SetOneShot(1.8f);
			}
		}
		yield return new WaitForSeconds ( 0.5f );
		DisplayUsingBoat();
	}

	public void DisplayUsingBoat()
	{
		// 使ってる船を表示する　他は非表示
		Dictionary<string, FisheryModel.BoatInfo> dictionaryList = m_BoatListIndexSorted;
		foreach (KeyValuePair<string, FisheryModel.BoatInfo> dict in dictionaryList) {
			// Boat objects are children of FisheryManager named by their item key; boats without a
			// child object are skipped.
			Transform findBoat = m_FisheryManager.transform.FindChild( dict.Key );
			if( findBoat == null) {
				continue;
			}
			if( GameController.GetItemNameByName (dict.Key) == m_UsingBoat){
				findBoat.gameObject.SetActive(true );
			}else{
				findBoat.gameObject.SetActive(false );
			}
		}
	}
	
	/// <summary>
	/// Does nothing for a name the item table does not know. A new entry is created with isBuy set
	/// and default values for its other fields.
	/// </summary>
	public static void BuyBoat( string boatName )
	{
		ItemListParam.InnerClass boatItem;
		if (GameController.TryGetItemByName (boatName, out boatItem)) {
			if( sInstance.m_BoatList.ContainsKey(boatName) ){
				sInstance.m_BoatList[boatName].isBuy = true;
			}else{
				sInstance.m_BoatList.Add(boatName, new FisheryModel.BoatInfo(){isBuy = true});
			}
		}
	}
	
	/// <summary>
	/// Adds entries only for routes the boat in use can sail and the item table knows. Existing
	/// entries are left as they are, so their hasTapped value survives, and routes are never
	/// removed when the boat changes.
	/// </summary>
	public static void CreateRouteListByUsingBoat()
	{
		foreach (FisheryRouteParam.Param param in FisherySettings.FISHERY_ROUTE_PARAMS) {
			if (param.BoatName != sInstance.m_UsingBoat){
				continue;
				// XMLから見て、使ってる船で出航出来ないルートのものはリストに入れない
			}
			ItemListParam.InnerClass routeItem = new ItemListParam.InnerClass ();
			if (GameController.TryGetItemByName (param.Name.ToString(), out routeItem) == false) {
				continue;
				// 取得できない場合も飛ばす
			}
			if ( sInstance.m_RouteList.ContainsKey(param.Name.ToString()) ){
				continue;
				// 登録済みの場合も飛ばす
			}
			sInstance.m_RouteList.Add(param.Name.ToString(), new FisheryModel.RouteInfo());
		}
	}
	
	public static void UseUsingBoat()
	{
		// The boat in use must have an entry, or the indexer throws KeyNotFoundException.
		sInstance.m_BoatList[sInstance.m_UsingBoat.ToString()].count--;
	}
	
	public GameObject GetUsingBoatObject()
	{
		if (m_UsingBoat != ItemList.NONE) {
			return m_FisheryManager.transform.FindChild ( m_UsingBoat.ToString() ).gameObject; ;
		}
		return null;
	}
	
	// 初期状態であったり、一つ前の船を購入済みかどうか
	public bool HasBoughtBoatBeforeRank( ItemList item )
	{
		// Boat 1 always qualifies, and boats 2 and 3 need the boat one rank lower to be bought.
		// Any other item returns false. The when guards index m_BoatListIndexSorted directly, so
		// the lower boat must have an entry.
		switch (item) {
		case ItemList.FISHERYBOAT1:
		case ItemList.FISHERYBOAT2 when m_BoatListIndexSorted [ItemList.FISHERYBOAT1.ToString()].isBuy:
		case ItemList.FISHERYBOAT3 when m_BoatListIndexSorted [ItemList.FISHERYBOAT2.ToString()].isBuy:
			return true;
		}
		return false;
	}

	/**
	 * 漁船購入。チュートリアル解放時に使う。
	 */
	public void CreateBoatSaveData() {

		var ParamList = FisherySettings.FISHERY_BOAT_PARAMS;
		foreach (FisheryBoatParam.Param param in ParamList) {
			ItemListParam.InnerClass boatItem = new ItemListParam.InnerClass ();
			if (GameController.TryGetItemByName (param.Name.ToString(), out boatItem)) {
				// Add throws if an entry already exists, so this seeds a list that holds no boats
				// yet. Each boat starts with its maximum use count and is not yet bought.
				sInstance.m_BoatList.Add(param.Name.ToString(), new FisheryModel.BoatInfo(){ count = param.MaxUseCount} );
			}
		}
	}

	public void SetSaveDataToFishing(string item, string route, bool isFishing, string time, int richLevel)
	{
		// Nothing is restored when either name is null or empty.
		if (string.IsNullOrEmpty (item) || string.IsNullOrEmpty (route)) {
			return;
		}
		if (item != ItemList.NONE.ToString ()) {
			// The boat is set before the route because the route lookup below depends on
			// m_UsingBoat.
			sInstance.m_UsingBoat = GameController.GetItemNameByName (item);
		}
		if (route != ItemList.NONE.ToString ()) {
			sInstance.m_UsingRoute = GameController.GetItemNameByName (route);
			// データをもらったらフィッシュタイムも上書きする
			FisheryRouteParam.Param routeParam = sInstance.GetRouteParamByRouteName ( sInstance.m_UsingRoute );
			if ( m_FisheryManager != null && routeParam != null ) {
				m_FisheryManager.m_FisheryTime = routeParam.FisheryTime;
			}
		}
		if( m_FisheryManager != null ) {
			m_FisheryManager.FisheryFlag = isFishing;
			// long.Parse throws if the saved time is not a number.
			m_FisheryManager.m_StartFisheryTime = long.Parse (time);
			m_FisheryManager.m_richLevel = richLevel;

		}
		// 使ってる/使ってたものが無い場合は初期状態で船を変えて表示する
		if (sInstance.m_UsingBoat == ItemList.NONE) {
			ChangeUsingBoat (true);
		} else {
			DisplayUsingBoat ();
		}

		// 漁船が出港していた場合黒山の人だかりを表示する
		if (m_FisheryManager != null) {
			if (isFishing || m_FisheryManager.m_StartFisheryTime != 0) {
				// Restarts a trip that was saved while under way, placing as many cats as the
				// route and boat parameters require. This needs route parameters for the current
				// pair and a boat object in the scene.
				int NeedPeople = sInstance.GetRouteParamByRouteName (sInstance.m_UsingRoute).NeedPeople;

				// 猫配置処理
				m_FisheryManager.m_Cats = sInstance.GetUsingBoatObject ().GetComponent<FisheryBoat> ().ResumeAddCatController (NeedPeople);
				m_FisheryManager.Fishing ();
			}
		}
	}

	public FisheryModel.FishingInfo GetFishingInfo()
	{
		FisheryModel.FishingInfo fishInfo = new FisheryModel.FishingInfo ();
		fishInfo.boat = sInstance.m_UsingBoat.ToString ();
		fishInfo.route = sInstance.m_UsingRoute.ToString ();

        // Before the extension, fixed idle values are saved in place of the manager's trip state.
        if (m_HasExtended) {
		    fishInfo.isFishing = m_FisheryManager.FisheryFlag;
		    fishInfo.startTime = m_FisheryManager.m_StartFisheryTime.ToString ();
		    fishInfo.richLevel = m_FisheryManager.m_richLevel;
        } else {
            fishInfo.isFishing = false;
            fishInfo.startTime = "0";
            fishInfo.richLevel = 0;
        }

		return fishInfo;
	}

	/**
	 * 破損住所のセーブデータセット。
	 * 拡張施設解放フラグが無い場合でもデータは保持しておく。
	 */
	public void SetSaveDataToBrokenInfo(long startTime, bool hasExtended)
	{
		// The broken harbor always receives its data, even when hasExtended is false.
		// UnlockFishing(false) restores the harbor display without creating new boat data.
		m_BrokenFisheryHarbor.SetSaveData (startTime, hasExtended);
		m_HasExtended = hasExtended;
		if (hasExtended) {
			UnlockFishing(false);
		} else {
			LockFishing();
		}
	}
		
	public FisheryModel.BrokenInfo GetBrokenInfo()
	{
		FisheryModel.BrokenInfo brokenInfo = new FisheryModel.BrokenInfo ();
		brokenInfo.extendStartTime = m_BrokenFisheryHarbor.GetExtendStartTime ().ToString ();
		brokenInfo.hasExtended = m_BrokenFisheryHarbor.HasExtended ();
		return brokenInfo;
	}

	public void SetSaveDataToBoatInfo(string itemName, Dictionary< string, FisheryModel.BoatInfo> boatList )
	{
		// Entries are copied into new BoatInfo objects, so later changes here do not change the
		// caller's dictionary.
		m_BoatList = new SortedDictionary<string, FisheryModel.BoatInfo> ();
		if (itemName != ItemList.NONE.ToString () && !string.IsNullOrEmpty(itemName)) {
			// The boat in use is set before the loop because the loop compares each key to it.
			sInstance.m_UsingBoat = GameController.GetItemNameByName (itemName);
		}
		foreach (KeyValuePair<string, FisheryModel.BoatInfo> boat in boatList) {
			m_BoatList.Add(boat.Key, new FisheryModel.BoatInfo(){ isBuy = boat.Value.isBuy,
																	count = boat.Value.count,
																	time = boat.Value.time } );
		}
		
		foreach (KeyValuePair<string, FisheryModel.BoatInfo> boatInfo in boatList) {
			// 初期で壊して保存していて、復旧前に帰ってきた場合
			if( boatInfo.Value.count == 0) {
				m_FisheryManager.transform.FindChild( boatInfo.Key ).GetComponent<FisheryBoat>().SetActiveBrokenTexture( true );
				Tutorial_RepairFishery.OnBrokenBoat ();
				Tutorial_RepairFishery.OnCloseDialog ();
			} else {
				m_FisheryManager.transform.FindChild( boatInfo.Key ).GetComponent<FisheryBoat>().SetActiveBrokenTexture( false );
			}
			// 修理中だったら
			if (boatInfo.Key == sInstance.m_UsingBoat.ToString ()) {
				// A nonzero saved time is a repair start time, so the repair state is put back on
				// the manager and the repair cats are resumed.
				long repairStartTime = long.Parse ( boatInfo.Value.time );
				long repairTime = sInstance.GetUsingBoatParamByName ().RepairTime;
				if (repairStartTime != 0) {
					m_FisheryManager.m_RepairStartTime = repairStartTime;
					m_FisheryManager.m_RepairTime = repairTime;
					m_FisheryManager.m_IsReparBoat = true;
					FisheryManager.RepairingUsingBoat ();
					CatController.ResumeBoatRepair( m_FisheryManager );
				}
			}
		}
	}

	/// <summary>
	/// The repair start time is written into the entry of the boat in use, and every other boat
	/// gets "0". This is the time that SetSaveDataToBoatInfo parses on load.
	/// </summary>
	public Dictionary<string, FisheryModel.BoatInfo> GetBoatInfo()
	{
		foreach (KeyValuePair<string, FisheryModel.BoatInfo> boat in m_BoatList) {
			if( boat.Key == m_UsingBoat.ToString () ){
				m_BoatList[boat.Key].time = m_FisheryManager.m_RepairStartTime.ToString ();
			} else {
				m_BoatList[boat.Key].time = "0";
			}
		}
		return sInstance.m_BoatListIndexSorted;
	}
	
	public void SetSaveDataToRouteInfo(Dictionary<string, FisheryModel.RouteInfo> routeList)
	{
		m_RouteList = new SortedDictionary<string, FisheryModel.RouteInfo> ();
		foreach (KeyValuePair<string, FisheryModel.RouteInfo> route in routeList) {
			// Only hasTapped is carried over from saved route data.
			m_RouteList.Add(route.Key, new FisheryModel.RouteInfo(){hasTapped = route.Value.hasTapped});
		}
	}
	public Dictionary<string, FisheryModel.RouteInfo> GetRouteInfo()
	{
		return sInstance.m_RouteListIndexSorted;
	}

	/// <summary>
	/// Returns 1 if any result row for this fish has Sea equal to 1, and 0 otherwise, including
	/// when no result data is loaded.
	/// </summary>
	public int IsSeaFish( ItemList item )
	{
		List<FisheryResultParam.Param> resultParams = FisherySettings.FISHERY_RESULT_PARAMS;
		if (resultParams == null || resultParams.Count == 0) {
			return 0;
		}
		for (int i = 0; i < resultParams.Count; i++) {
			if(resultParams[i].FishName == item && resultParams[i].Sea == 1){
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the Name of the first result row that lists this fish, or NONE if no row does.
	/// </summary>
	public ItemList GetSeaKind ( ItemList item )
	{
		List<FisheryResultParam.Param> resultParams = FisherySettings.FISHERY_RESULT_PARAMS;
		if (resultParams == null || resultParams.Count == 0) {
			return ItemList.NONE;
		}
		for (int i = 0; i < resultParams.Count; i++) {
			if(resultParams[i].FishName == item ){
				return resultParams[i].Name;
			}
		}
		return ItemList.NONE;
	}
}
