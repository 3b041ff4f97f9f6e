/*
 * Restores and exports the explorer cave's saved state and switches between the broken and working
 * cave objects. Exploring progress and its deliverables pass through ExplorerManager. The broken
 * cave's extension data passes through the extendable building. The ruby lottery request keeps its
 * outcome in static fields, and ExplorerManager.GetDeliverables polls those through
 * GetRequestFinished. Awake publishes the instance in sInstance, which GetDeliverables needs
 * before it calls sendExploringRubyRequest.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplorerController : MonoBehaviour {

	private const FunctionType m_MyFunctionType = FunctionType.EXPLORER;

	public static ExplorerController sInstance;

	[SerializeField] private GameObject m_ExplorerLocater;
	[SerializeField] public GameObject m_ExplorerCave;
	[SerializeField] public ExtendBuildingObject m_BrokenExplorerCave;
	[SerializeField] public ExplorerManager m_ExplorerManager;

	/// <summary>
	/// Shared lottery state: sendExploringRubyRequest clears all three before each request, and
	/// every callback path sets m_RequestFinished to true.
	/// </summary>
	private static bool m_GetRuby = false;
	private static int m_GetRubyCount = 0;
	private static bool m_RequestFinished = false;

	private void Awake() {
		sInstance = this;
	}

	private void UnlockExplorer(){
		m_ExplorerLocater.SetActive (true);
	}
	public void OnFunctionInfoLoaded(){
		UnlockExplorer ();
	}

	public void OnFriendFunctionInfoLoaded(){
		UnlockExplorer ();
	}

	public static void SetLetteryRubyResult( bool result ){
		m_GetRuby = result;
	}

	public static bool GetLotteryRubyResult(){
		return m_GetRuby;
	}

	public static int GetLotteryRubyCount(){
		return m_GetRubyCount;
	}

	public static bool GetRequestFinished(){
		return m_RequestFinished;
	}

	/// <summary>
	/// The lookup runs by name on each call; if no object named Game exists, .transform on the null
	/// result throws, and a missing child path returns null.
	/// </summary>
	public static Transform GetScoopFactory(){
		return GameObject.Find ("Game").transform.FindChild ("ExplorerLocater/ExplorerCave/SCOOPFACTORY");
	}

	/// <summary>
	/// hasExtended true shows the working cave and hides the broken one; false does the reverse.
	/// </summary>
	public void SetSaveDataToBroken(long startTime, bool hasExtended){
		m_BrokenExplorerCave.SetSaveData (startTime, hasExtended);

		if (hasExtended) {
			UnlockExploring ();
		} else {
			LockExploring ();
		}
	}

	public ExplorerModel.BrokenInfo GetBrokenInfo(){
		ExplorerModel.BrokenInfo _info = new ExplorerModel.BrokenInfo ();

		_info.extendStartTime = m_BrokenExplorerCave.GetExtendStartTime ().ToString();
		_info.hasExtended = m_BrokenExplorerCave.HasExtended();
		return _info;
	}

	public void LockExploring(){
		m_BrokenExplorerCave.gameObject.SetActive(true);
		m_ExplorerCave.gameObject.SetActive(false);
	}

	public void UnlockExploring(){
		m_BrokenExplorerCave.gameObject.SetActive(false);
		m_ExplorerCave.gameObject.SetActive(true);
	}

	public bool HasExtended(){
		return m_BrokenExplorerCave.HasExtended ();
	}

	public void SetSaveDataToExploring( string item, string time, List<string> deliverables, bool isExploring ){

		// An empty item or the NONE name means no exploration was saved, so nothing is restored.
		if (string.IsNullOrEmpty(item) || ItemList.NONE.ToString() == item ) {
			return;
		}

		m_ExplorerManager.m_ExplorerItem = GameController.GetItemNameByName (item);
		m_ExplorerManager.m_ExplorerTime = ExplorerParameterSettingsUtil.I.SetExploringTime( m_ExplorerManager.m_ExplorerItem );
		m_ExplorerManager.m_StartExplorerTime = long.Parse (time);
		
		foreach (string _name in deliverables) {
			m_ExplorerManager.m_DeliverableItems.Add (GameController.GetItemNameByName (_name));
		}

		// Saved deliverables mean the dig had ended: FinishExploring marks the state FINISH,
		// zeroes the start time and shows the sandbag.
		if( m_ExplorerManager.m_DeliverableItems.Count != 0 ){
			m_ExplorerManager.FinishExploring ();
		}

		// Resumes the cat, and calls Exploring once, which sets m_ExplorerFlag so Update keeps
		// ticking the timer.
		if (isExploring) {
			m_ExplorerManager.m_Cat = CatController.ResumeExplorer (m_ExplorerManager);
			m_ExplorerManager.Exploring();
		}
	}

	public ExplorerModel.ExploringInfo GetExploringInfo(){
		ExplorerModel.ExploringInfo _info = new ExplorerModel.ExploringInfo ();

		_info.item = m_ExplorerManager.m_ExplorerItem.ToString ();
		_info.time = m_ExplorerManager.m_StartExplorerTime.ToString ();

		foreach (ItemList _item in m_ExplorerManager.m_DeliverableItems) {
			_info.deliverables.Add( _item.ToString() );
		}

		// isExploring keeps whatever value ExploringInfo starts with unless the manager is
		// mid-dig, so FINISH and NONE are saved alike.
		if (m_ExplorerManager.m_ExplorerState == ExplorerManager.ExplorerState.EXPLORING) {
			_info.isExploring = true;
		}

		return _info;
	}

	/// <summary>
	/// Resets the shared result so that GetDeliverables never reads a previous outcome. The success
	/// callback keeps RUBY_COUNT only when IS_WIN is true, so IS_WIN false with RUBY_COUNT 5 stores
	/// 0. A null result and the error callback both record a loss with count 0. Every path sets
	/// m_RequestFinished and turns the connecting panel flag back on.
	/// </summary>
	public void sendExploringRubyRequest(){
		SetLetteryRubyResult (false);
		m_RequestFinished = false;
		m_GetRubyCount = 0;
		Singleton<HTTPRequest2>.I.RequestAPI<ExplorerRubyLotteryModel>("/explorer/rubylottery", 
		                 (ExplorerRubyLotteryModel result) => {
				if (result != null) {
					Debug.Log ("[exploringRuby]" + result.IS_WIN);
					Debug.Log ("[exploringRubyCount]" + result.RUBY_COUNT);
					SetLetteryRubyResult (result.IS_WIN);
					m_RequestFinished = true;
					if (result.IS_WIN) {
						m_GetRubyCount = result.RUBY_COUNT;
					} else {
						m_GetRubyCount = 0;
					}
				} else {
					SetLetteryRubyResult (false);
					m_RequestFinished = true;
					m_GetRubyCount = 0;
				}
				SetConnectionIcon (true);
		}, () => {
				Debug.Log ("[exploringRuby]network error");
				SetLetteryRubyResult (false);
				m_RequestFinished = true;
				m_GetRubyCount = 0;
				SetConnectionIcon (true);
		}, null, true);
	}

	void SetConnectionIcon(bool flag){
		WebRequest.sInstance.m_VisibleConnectingPanel = flag;
	}
}
