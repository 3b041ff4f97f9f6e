/*
 * Tracks per-achievement progress counters, reports progress to the game service and claims
 * rewards through a queue of web requests. Awake indexes the serialized achievement table by name
 * into a static dictionary. CountUp and Overwrite update the static save-data records and report a
 * percentage whenever the table row allows unlocking. The report callbacks enqueue name and ID
 * pairs at 100 percent, and Update drains that queue one deposit at a time, gated by
 * m_IsWebRequesting. CountUp, Overwrite and the permanent unlock paths all return early while
 * FriendIslandController.In() is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementController : MonoBehaviour
{
	/// <summary>
	/// Set from the moment an entry is dequeued until the deposit call's success or failure
	/// callback runs; while it is set, Update leaves the queue alone.
	/// </summary>
	bool											m_IsWebRequesting;
	/// <summary>
	/// Static, so the records and the name index outlive this component; SetSaveData replaces the
	/// records object wholesale.
	/// </summary>
	static AchievementSaveData						m_SaveData = new AchievementSaveData();
	static Dictionary<string, AchievementList.InnerClass>	m_CSVDataList =
															new Dictionary<string, AchievementList.InnerClass>();

	public static AchievementController sInstance;

	/// <summary>
	/// Pairs of achievement name and table ID waiting for a reward deposit; filled by the report
	/// callbacks and drained in Update.
	/// </summary>
	private Queue<KeyValuePair<string, int>> m_WebRequestQueue = new Queue<KeyValuePair<string, int>>();

	[SerializeField]
	AchievementList m_AchievementList;

	public Dictionary<string, AchievementList.InnerClass> CSVDataList
	{
		get { return m_CSVDataList; }
	}

	void Awake()
	{
		sInstance = this;
		// The dictionary is static and never cleared, and duplicate names keep the first row they
		// met; later rows with the same AchievementName are skipped.
		foreach(var BaseList in m_AchievementList.Param)
		{
			if(!m_CSVDataList.ContainsKey(BaseList.AchievementName))
			{
				m_CSVDataList.Add(BaseList.AchievementName, BaseList);
			}
		}
	}

	void	Update()
	{
		if (m_WebRequestQueue != null && m_WebRequestQueue.Count > 0)
		{
			if(!m_IsWebRequesting)
			{
				DequeueWebRequest();
			}
		}
	}

	public static AchievementSaveData	GetSaveData()
	{
		return m_SaveData;
	}
	
	public static void	SetSaveData(AchievementSaveData model)
	{
		// After the save data is replaced, each table name missing from the loaded records gets a
		// zero, not-unlocked record, so later lookups by name don't throw.
		m_SaveData = model;
		// 項目が足りない場合は加える
		foreach(string csvKey in m_CSVDataList.Keys)
		{
			if(!m_SaveData.records.ContainsKey(csvKey))
			{
				AddNewRecord(csvKey);
			}
		}
	}
	
	// 未解除の永続的実績の調査
	public void ResentUnlockAchievements()
	{
		// フレンドアイランド滞在中は交信しない
		if (FriendIslandController.In())
			return;

		if (Singleton<GameService>.I.IsAutoLoginEnable())
		{
			StartCoroutine(_ResentUnlockAchievements());
		}
	}
	
	IEnumerator _ResentUnlockAchievements()
	{
		yield return new WaitForSeconds(1.0f);

		// Polls every ten seconds with no upper bound; the permanent counters are pushed only once
		// the user is authenticated.
		while(!Singleton<GameService>.I.IsUserAuthenticated())
		{
			Debug.Log("Wait authenticate...");
			yield return new WaitForSeconds(10.0f);
		}
		Debug.Log("Request unlock...");

		UnlockPermanentAchievements();
	}
	
	// 解除条件となるユーザーデータの上書き ( OSに関わらない )
	void UnlockPermanentAchievements()
	{
		// フレンドアイランド滞在中は交信しない
		if (FriendIslandController.In())
			return;

		// Overwrite keeps the larger of the stored and current values, so these calls can only
		// raise the stored counts.
		Overwrite("TOTAL_WORK_NYANKO"		, PlayerController.GetAllCatCount());	// 働いたネコの数
		Overwrite("EXTEND_SHOP_HOUSE"		, ShopLevelController.GetShopLevel());	// ショップハウスのレベル
		Overwrite("EXTEND_ISLAND_GROUND"	, ExtendFieldManager.m_ExtendedFieldIds.Count);	// 拡張の回数
		Overwrite("EXTEND_CLIFF_TOP"		, ExtendFieldManager.GetExtendedCliffTop());	// 断崖南 拡張の回数
	}
	
	public void CountUpFacility(string facilityName, int count)
	{
		CountUp(facilityName, count);
	}

	/// <summary>
	/// An item counts toward its group (FARM, FRUIT or ANIMAL) if it has one, and always toward the
	/// counter named after its enum value; CountUpItem(CORN, 3) adds 3 to both FARM and CORN.
	/// </summary>
	public void CountUpItem(ItemList itemKind, int count)
	{
		switch (itemKind)
		{
		case ItemList.WHEAT:
		case ItemList.CORN:
		case ItemList.ASTRAGALUS:
		case ItemList.CARROT:
		case ItemList.POTATO:
		case ItemList.TOMATO:
		case ItemList.STRAWBERRY:
		case ItemList.CABBAGE:
		case ItemList.RICE:
		case ItemList.ADZUKI:
		case ItemList.SOYBEAN:
			CountUp("FARM", count);
			break;
		case ItemList.BANANA:
		case ItemList.APPLE:
		case ItemList.CACAO:
		case ItemList.COCONUT:
		case ItemList.PEAR:
			CountUp("FRUIT", count);
			break;
		case ItemList.EGG:
		case ItemList.HONEY:
		case ItemList.MILK:
		case ItemList.PORK:
			CountUp("ANIMAL", count);
			break;
		}
		CountUp(itemKind.ToString(), count);
	}

	public void CountUp(string achievementName, int count = 1)
	{
		// フレンドアイランド滞在中は交信しない
		if (FriendIslandController.In())
			return;

		// Names missing from the table still get a record and are counted, but IsSupporsUnlock is
		// false for them, so nothing is reported.
		if(!m_SaveData.records.ContainsKey(achievementName))
		{
			AddNewRecord(achievementName);
		}
		
		m_SaveData.records[achievementName].c += count;
		
		// 実績条件を満たしているかどうか
		if(IsSupporsUnlock(achievementName))
		{
			if(HasUnlocked(achievementName))
			{
				Debug.Log("CountUp. "+achievementName+" has already unlocked.");
			}
			else
			{
				// Every increment reports the current percentage while the record isn't unlocked,
				// so partial progress reaches the service repeatedly; only a callback at 100 leads
				// to a reward.
				ReportAchievement(achievementName, CalculateParcent(achievementName));
			}
		}
	}

	public void Overwrite(string achievementName, int count)
	{
		Debug.Log("Achievement::Overwrite "+ achievementName + " +" + count);

		// フレンドアイランド滞在中は交信しない
		if (FriendIslandController.In())
			return;

		if(!m_SaveData.records.ContainsKey(achievementName))
		{
			AddNewRecord(achievementName);
		}
		
		// Smaller values are ignored, e.g. a stored 7 with count 5 stays 7.
		if(count > m_SaveData.records[achievementName].c)
		{
			m_SaveData.records[achievementName].c = count;
		}
		
		// 実績条件を満たしているかどうか
		if(IsSupporsUnlock(achievementName))
		{
			if(HasUnlocked(achievementName))
			{
				Debug.Log("Overwrite. "+achievementName+" has already unlocked.");
			}
			else
			{
				ReportAchievement(achievementName, CalculateParcent(achievementName));
			}
		}
	}
	
	private void DequeueWebRequest()
	{
		// Each early return below clears the flag again; only the web request path leaves it set
		// until one of its callbacks runs.
		m_IsWebRequesting = true;

		KeyValuePair<string, int> PopData = m_WebRequestQueue.Dequeue();
		string ackey = PopData.Key;
		int PopId = PopData.Value;
		
		Debug.Log(string.Format("Dequeue {0} {1} fCount:{2}", PopId, ackey, Time.frameCount));
		// u is set only after a successful deposit, so an entry for an already claimed record is
		// dropped without a second claim; entries dropped here or for lack of network aren't put
		// back.
		if(m_SaveData.records[ackey].u)
		{
			Debug.Log("Already sended request.");
			m_IsWebRequesting = false;
			return;
		}
		else if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("InternetReachability : " + NetworkReachability.NotReachable);
			m_IsWebRequesting = false;
			return;
		}

		WebRequest.sInstance.DepositAchievemntReward(PopId,
			(DepositAchievementModel depositAchievementModel)=>{
				Debug.Log("WebRequest DepositAchievementReward. Success");
				// Marked before the gate is released, so a duplicate entry for the same name
				// dequeued next sees u set.
				m_SaveData.records[ackey].u = true;
				
				GameController.sInstance.CheckPresentBox();
				m_IsWebRequesting = false;
			},
			()=>{
				Debug.Log("WebRequest DepositAchievementReward. False");
				// The entry was already dequeued, so a failed deposit isn't retried from this
				// path.
				m_IsWebRequesting = false;
			}
		);
	}
	
	public void OnReportAchievementIOS(string achievementID, float percent)
	{
		Debug.Log(string.Format("AC::OnReportAchievementIOS({2}). Success. {0} fCount:{1}",achievementID, Time.frameCount, percent));
		
		// Progress below 100 only logs; only completion queues a deposit.
		if(percent < 100.0f)return;
		
		int AchievementIndex = -1;
		string key = string.Empty;
		// Linear search for the table row whose AchievementID matches; the first match supplies
		// both the save-data key and the numeric ID sent to the server.
		foreach(string BasicKey in m_CSVDataList.Keys)
		{
			if(m_CSVDataList[BasicKey].AchievementID == achievementID)
			{
				AchievementIndex = m_CSVDataList[BasicKey].ID;
				key = BasicKey;
				break;
			}
		}
		
		if(AchievementIndex == -1)
		{
			Debug.Log("Not Found Index.");
			return;
		}
		// The same name can be queued more than once; DequeueWebRequest skips entries whose record
		// is already claimed.
		m_WebRequestQueue.Enqueue(new KeyValuePair<string,int>(key, AchievementIndex));
	}
	
	public void OnReportAchievement(string achievementID, int statusCode, int percent)
	{
		Debug.Log(string.Format("AC::OnReportAchievement({2}). Success. {0} fCount:{1}",achievementID, Time.frameCount, percent));
		
		if(percent < 100.0f)return;

		// Unlike the iOS callback, this one checks reachability before enqueueing and returns
		// without logging on an unknown ID.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("InternetReachability : " + NetworkReachability.NotReachable);
			return;
		}
		
		
		int AchievementIndex = -1;
		string key = string.Empty;
		foreach(string BasicKey in m_CSVDataList.Keys)
		{
			if(m_CSVDataList[BasicKey].AchievementID == achievementID)
			{
				AchievementIndex = m_CSVDataList[BasicKey].ID;
				key = BasicKey;
				break;
			}
		}
		
		if(AchievementIndex == -1)
		{
			return;
		}
		
		m_WebRequestQueue.Enqueue(new KeyValuePair<string,int>(key, AchievementIndex));
	}
	
	
	
	
	
	private bool IsSupporsUnlock(string achievementName)
	{
		return m_CSVDataList.ContainsKey(achievementName) && m_CSVDataList[achievementName].IsSupportsUnlock;
	}

	private bool HasUnlocked(string achievementName)
	{
		// Creates a missing record as a side effect so the read below can't throw.
		if(!m_SaveData.records.ContainsKey(achievementName))
		{
			AddNewRecord(achievementName);
		}
		return m_SaveData.records[achievementName].u;
	}

	private static void AddNewRecord(string achievementName)
	{
		AchievementSaveData.AchievementRecord newRecord = new AchievementSaveData.AchievementRecord();
		newRecord.c = 0;
		newRecord.u = false;
		m_SaveData.records.Add(achievementName, newRecord);
	}
	
	private void ReportAchievement(string achievementName, float percent)
	{
		// The percentage is floored, so 99.9 reports 99 and only a full count reports 100.
		Singleton<GameService>.I.ReportAchievement(m_CSVDataList[achievementName].AchievementID, Mathf.FloorToInt(percent), null);
	}

	private float CalculateParcent(string achievementName)
	{
		// Returns 0 for an empty count before any division.
		if (m_SaveData.records[achievementName].c == 0)
		{
			return 0;
		}

		AchievementList.InnerClass csvData = m_CSVDataList[achievementName];
		
		// Example: c = 3 with Count = 10 gives 30; c = 15 gives 150, clamped to 100.
		return Mathf.Clamp(((float)m_SaveData.records[achievementName].c / (float)csvData.Count) * 100, 0.0f, 100.0f);
	}
}
