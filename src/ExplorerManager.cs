/*
 * Runs one digging cycle at the explorer cave as a state machine. StartExploring moves NONE to
 * EXPLORING, spending a tool and sending a cat. Update then calls Exploring each frame while
 * m_ExplorerFlag is set; once elapsed time passes m_ExplorerTime, it rolls minerals and
 * FinishExploring moves to FINISH. A tap in FINISH runs GetDeliverables, which grants the items,
 * waits for ExplorerController's ruby lottery after the tutorial, clears the list and lets
 * SetDeverables return to NONE. ExplorerController reads and writes the list and the time fields
 * for saving.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ExplorerManager : MonoBehaviour {

	public List<ItemList> m_DeliverableItems;
	public enum ExplorerState : int{
		NONE = -1,
		EXPLORING,
		FINISH
	}

	public ExplorerState m_ExplorerState = ExplorerState.NONE;

	public ItemList m_ExplorerItem = ItemList.NONE;
	public exSprite[] m_Deliverables;
	public GameObject m_GetItem;
	public float m_ExplorerTime;
	public long m_StartExplorerTime;
	public float m_ElapsedTime;
	public long m_FinishExplorerTime;
	public GameObject m_SandbagParent;
	public int m_EntryGrid = 822;
	[HideInInspector] public Character m_Cat;

	private CharacterState_Explorer m_ExplorerCat;
	private bool m_ExplorerFlag;
	private bool m_IsWorkingCat = false;
	private bool m_GetItemEnable;
	private float m_DeltaTime;

	public bool IsWorkingCat {
		get;set;
	}

	// Use this for initialization
	void Start () {
		IsWorkingCat = false;

		// Resumes the countdown when a start time and an item are already set by the time Start
		// runs.
		if (m_StartExplorerTime != 0 && m_ExplorerItem != ItemList.NONE) {
			m_ExplorerTime = ExplorerParameterSettingsUtil.I.SetExploringTime(m_ExplorerItem);
			m_ExplorerFlag = true;
			m_ExplorerState = ExplorerState.EXPLORING;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_ExplorerFlag) {
			Exploring ();
		}

		// Replays the finish clip every frame while the rewards wait to be collected.
		if (m_ExplorerState == ExplorerState.FINISH) {
			PlaySandbagAnimation (false);
		}
	}

	public int GetSideDiamond()
	{
		return GameController.GetDiamondSide(ItemList.EXPLORERCAVE);
	}

	public void OnTap() {

		// GetDeliverables clears m_GetItemEnable first, so repeated taps cannot start the
		// coroutine twice.
		if (m_ExplorerState == ExplorerState.FINISH &&
		    DialogManager.I.ForefrontPanel == null &&
		    m_GetItemEnable == true ) {
			StartCoroutine (GetDeliverables ());
		}
	}

	public bool IsGetItemEnable() {
		return m_GetItemEnable;
	}

	public void StartExploring(string toolName){

		if(m_ExplorerState != ExplorerState.NONE){
			return;
		}

		ItemListParam _param = GameController.sInstance.m_ItemList;

		m_ExplorerState = ExplorerState.EXPLORING;
		// Enum.Parse throws ArgumentException when toolName is not an ItemList name.
		m_ExplorerItem = (ItemList)System.Enum.Parse( typeof(ItemList),  toolName );

		PlayerController.AddItemCount (m_ExplorerItem, -1);

		UIController.SetExplorerToolItemCount (m_ExplorerItem);

		m_ExplorerTime = ExplorerParameterSettingsUtil.I.SetExploringTime(m_ExplorerItem);
		m_ExplorerFlag = true;

		m_StartExplorerTime = GameController.GetNowTime ();
		m_FinishExplorerTime = 0;

		m_Cat = CatController.Explorer (this);

		IsWorkingCat = true;

		if(TutorialController.IsTutorialEnd("LetsExplorer") == false ){
			Tutorial_LetsExplorer.OnTapUseScoop();
		}
	}

	public void FinishExploring() {
		m_ExplorerFlag = false;
		m_ExplorerState = ExplorerState.FINISH;
		m_GetItemEnable = true;
		m_DeltaTime = 0f;

		m_StartExplorerTime = 0;
		m_FinishExplorerTime = GameController.GetNowTime ();
		SetDeverables ();

		m_Cat = null;

		if(TutorialController.IsTutorialEnd("LetsExplorer") == false ){
			Tutorial_LetsExplorer.OnFinishExploring();
		}
	}

	public void Exploring(){
		if(m_ExplorerFlag == false){
			m_ExplorerFlag = true;
		}
		// Both fields hold the same difference from the start time; m_DeltaTime drives the checks
		// below.
		m_DeltaTime = GameController.GetDiffTime(m_StartExplorerTime);
		m_ElapsedTime = GameController.GetDiffTime (m_StartExplorerTime);

		// A negative difference means the start lies ahead of the current time, so the countdown
		// restarts from now.
		if (m_DeltaTime < 0f) {
			m_StartExplorerTime = GameController.GetNowTime();
		}


		if (m_DeltaTime > m_ExplorerTime) {
			if(TutorialController.IsTutorialEnd("LetsExplorer") == false && 
			   Tutorial_LetsExplorer.IsFinishExploring() == false){
				// Until the LetsExplorer tutorial reports finished, a dig yields a fixed four
				// silver and two gold.
				m_DeliverableItems.Add(ItemList.EXPLORERSILVER);
				m_DeliverableItems.Add(ItemList.EXPLORERSILVER);
				m_DeliverableItems.Add(ItemList.EXPLORERSILVER);
				m_DeliverableItems.Add(ItemList.EXPLORERSILVER);
				m_DeliverableItems.Add(ItemList.EXPLORERGOLD);
				m_DeliverableItems.Add(ItemList.EXPLORERGOLD);
			}
			else {
				// The int overload of Random.Range excludes its upper bound, hence the +1. With
				// the base table's EXPLORERSCOOPGOOD minimum 7 and maximum 7, this is Range(7, 8),
				// which always gives 7.
				int count = UnityEngine.Random.Range (ExplorerParameterSettingsUtil.I.SetExploringMinDeliverablesAtOneTime(m_ExplorerItem),
				                                     ExplorerParameterSettingsUtil.I.SetExploringMaxDeliverablesAtOneTime(m_ExplorerItem) + 1);
				
				Debug.LogError ("Count: " + count);
				for (int i = 0; i < count; i++) {
					m_DeliverableItems.Add (ExplorerParameterSettingsUtil.I.LotMineral (m_ExplorerItem));
				}
			}
			FinishExploring ();
		}
	}

	public IEnumerator GetDeliverables(){

		m_GetItemEnable = false;
		Dictionary<ItemList, int> getItems = new Dictionary<ItemList, int> ();

		foreach (ItemList getItem in m_DeliverableItems) {
			ItemListParam.InnerClass itemParam = GameController.sInstance.m_ItemList.Param [(int)getItem];
			// A FacilityItemCount of 0 or 1 grants one item. For example, [SILVER, SILVER, GOLD]
			// with FacilityItemCount 0 grants 2 silver and 1 gold, tallied per item in getItems.
			int itemCount = itemParam.FacilityItemCount <= 1 ? 1 : itemParam.FacilityItemCount;

			// Decoration and seasonal shop types go to the box list; every other type goes to the
			// inventory count.
			switch (itemParam.ShopType) {
				case ShopType.DECORATION:
				case ShopType.SEASON:
				case ShopType.NONSEASON:
					PlayerController.AddBoxItemList (getItem, itemCount);
					break;
				default:
					PlayerController.AddItemCount (getItem, itemCount);
					break;
			}

			if (getItems.ContainsKey (getItem)) {
				getItems [getItem] += itemCount;
			} else {
				getItems.Add (getItem, itemCount);
			}
		}
		yield return null;

		// The lottery is sent only after the tutorial; the wait for its finished flag below is
		// skipped under the same condition.
		if (TutorialController.IsTutorialEnd ("LetsExplorer")) {
			ExplorerController.sInstance.sendExploringRubyRequest ();
		}
		yield return null;

		StartCoroutine (UIController.OpenExplorerItemDialog (this));

		if (TutorialController.IsTutorialEnd ("LetsExplorer")) {
			while (ExplorerController.GetRequestFinished () == false) {
				yield return null;
			}
		}

		// With the list emptied, SetDeverables on the next frame resets both the state and the
		// item to NONE.
		m_DeliverableItems.Clear();
		m_SandbagParent.SetActive (false);
		yield return null;
		SetDeverables ();
	}

	public void  SetDeverables(){
		for (int i = 0; i < m_Deliverables.Length; i++) {
			m_Deliverables [i].gameObject.SetActive (false);
		}

		m_SandbagParent.SetActive(true);

		// An empty list ends the cycle: the state and item go back to NONE and the sandbag is
		// hidden again.
		if (GetDeverabelsCount () == 0) {
			m_ExplorerState = ExplorerState.NONE;
			m_ExplorerItem = ItemList.NONE;
			m_SandbagParent.SetActive(false);
		}
	}

	public void PlaySandbagAnimation(bool working){
		m_SandbagParent.SetActive(true);
		if (working) {
			m_SandbagParent.GetComponent<Animation> ().Play (m_SandbagParent.name + "_Working");
		} else {
			m_SandbagParent.GetComponent<Animation> ().Play (m_SandbagParent.name + "_Finish");
		}
	}

	IEnumerator CreateGetItem(ItemList itemName , int count){
		for (int i = 0; i < count; i++) {
			GameObject item = (GameObject)Instantiate (m_GetItem);
			item.transform.parent = UIController.sInstance.m_ShutterIcon;
			// Maps the first deliverable sprite's world position through the main camera to screen
			// space, then through the UI camera back to world space, so the icon starts over it;
			// m_Deliverables must not be empty.
			Vector3 screenPos = GameController.sInstance.m_MainCamera.WorldToScreenPoint (m_Deliverables [0].transform.position);
			item.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 0f));
			item.transform.localPosition = new Vector3 (item.transform.localPosition.x, item.transform.localPosition.y, 1f);
			item.GetComponent<UIGetItemAnimation>().SetItemSprite( itemName );

			yield return new WaitForSeconds (0.5f);
		}
	}

	public int GetDeverabelsCount(){
		return m_DeliverableItems.Count;
	}

	public void SkipTime(){
		if(m_ExplorerFlag == false){
			return;
		}
		// Moves the start time back by m_ExplorerTime multiplied by 10000000; the next Exploring
		// call measures the elapsed time from this earlier start.
		m_StartExplorerTime = GameController.GetNowTime() - (long)m_ExplorerTime * 10000000L;
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, UseRubyType useRubyType){
		// Logs only while a dig is running, and the count sent is always 1.
		if(m_ExplorerFlag == false){
			return;
		}
		SendLog (m_ExplorerItem, useRuby, 1, useRubyType);
	}

	private void SendLog(ItemList itemList, string useRuby, int count, UseRubyType useRubyType){
		
		UseRubyType _useRubyType = useRubyType;
		string _itemName = string.Empty;
		string _location = string.Empty;
		// With an item, the location is the parent object's name; without one, the item name falls
		// back to this GameObject's name and the location stays empty.
		if (itemList != ItemList.NONE) {
			_itemName = itemList.ToString ();
			_location = transform.parent.name.ToString ();
		} else {
			_itemName = name;
		}
		
		WebRequest.sInstance.sendSkiptimeActionLog (_useRubyType.ToString (), _itemName, _location, count, useRuby);
	}
	[Serializable]
	public class TruckParam{
		public Vector3 entryPoint;
		public Vector3 jumpPoint;
		public Vector3 ridePoint;
		public Vector3 middlePoint;
		public Vector3 throwPoint;
		public Vector3 offset;
	}

	[SerializeField] public TruckParam m_TruckParam;
}
