using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of the Funassyi visitor event: times, sounds and the pear gift.
/// </summary>
public class FunassyiSettings
{
	private static FunassyiSettings m_Instance;

	private const string EVENT_NAME = "FUNASSYI";
	// The event orders of MasterData/OrderList carry this id.
	private const int EVENT_ID = 2;

	public const int MAX_SKIP_COUNT = 2;                      // ボーナスデコで短縮できる時間の最大個数
	public const int DEFAULT_REVISIT_TIME_BYEBYE = 65 * 60;   // 再来店までのベース時間(移動を行う)
	public const int DEFAULT_REVISIT_TIME_CLEAR = 60 * 60;    // 再来店までのベース時間(留まったままクリア)
	public const int MIN_REVISIT_TIME_CLEAR = 3;              // 再来店までの最短時間(留まったままクリア)
	public const int SHORT_TIME = 5 * 60;

	/// <summary>
	/// Chance that a Funassyi order gives pears.
	/// </summary>
	public static float ORDER_PEARFUNASSYI_RATE = 0.1f;

	/// <summary>
	/// Pears an order gives: weight, item, count.
	/// </summary>
	public static List<DropPerItem> ORDER_PEARFUNASSYI_TYPE_RATE = new List<DropPerItem>
	{
		new DropPerItem(700, ItemList.PEARFUNASSYI, 1),
		new DropPerItem(250, ItemList.PEARFUNASSYI, 2),
		new DropPerItem(50, ItemList.PEARFUNASSYI, 3),
	};

	// ボーナスとなるデコパーツ
	private static readonly HashSet<ItemList> BonusDecoparts = new HashSet<ItemList>
	{
		ItemList.FUNASSYIDOME,
		ItemList.FUNASSYISHEET,
	};

	private Dictionary<int, Pair<ItemList, int>> m_CacheOrderPearLot;

	public static FunassyiSettings I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FunassyiSettings();
			}
			return m_Instance;
		}
	}

	private FunassyiSettings()
	{
	}

	public int GetEventID()
	{
		return EVENT_ID;
	}

	public string GetEventName()
	{
		return EVENT_NAME;
	}

	/// <summary>
	/// Seconds before the next visit after leaving.
	/// </summary>
	public int GetByeByeTime()
	{
		return Mathf.Max(DEFAULT_REVISIT_TIME_BYEBYE - SHORT_TIME * GetEnableSkipCount(), SHORT_TIME);
	}

	/// <summary>
	/// Seconds before the next visit after a cleared order.
	/// </summary>
	public int GetClearTime()
	{
		return Mathf.Max(DEFAULT_REVISIT_TIME_CLEAR - SHORT_TIME * GetEnableSkipCount(), MIN_REVISIT_TIME_CLEAR);
	}

	/// <summary>
	/// Bonus decorations the player has (held, boxed or placed), at most MAX_SKIP_COUNT.
	/// </summary>
	public int GetEnableSkipCount()
	{
		int count = 0;
		foreach (ItemList item in BonusDecoparts)
		{
			if (0 < PlayerController.GetItemCount(item) || 0 < PlayerController.GetCountInBox(item) || MapController.IsSetUp(item))
			{
				count++;
			}
		}
		return Mathf.Min(MAX_SKIP_COUNT, count);
	}

	public SoundManager.SE GetTapSEInOrderDialog()
	{
		return PickSE(SoundManager.SE.Funassyi01, SoundManager.SE.Funassyi02, SoundManager.SE.Funassyi03, SoundManager.SE.Funassyi04);
	}

	public SoundManager.SE GetSEClearOrder()
	{
		return PickSE(SoundManager.SE.Funassyi05, SoundManager.SE.Funassyi06);
	}

	public SoundManager.SE GetSEByeByeOrder()
	{
		return PickSE(SoundManager.SE.Funassyi07, SoundManager.SE.Funassyi08);
	}

	public SoundManager.SE GetSESkipTime()
	{
		return PickSE(SoundManager.SE.Funassyi09, SoundManager.SE.Funassyi10, SoundManager.SE.Funassyi11);
	}

	public SoundManager.SE GetSEHeadBanging1()
	{
		return SoundManager.SE.Funassyi21;
	}

	public SoundManager.SE GetSEHeadBanging2()
	{
		return SoundManager.SE.Funassyi23;
	}

	/// <summary>
	/// Draws the pears given by a Funassyi order, and their count (one slot per unit of weight).
	/// </summary>
	public Pair<ItemList, int> LotOrderPearFunassyi()
	{
		if (m_CacheOrderPearLot == null)
		{
			m_CacheOrderPearLot = new Dictionary<int, Pair<ItemList, int>>();
			int index = 0;
			foreach (var item in ORDER_PEARFUNASSYI_TYPE_RATE)
			{
				for (int i = 0; i < item.Per; i++)
				{
					m_CacheOrderPearLot.Add(index++, new Pair<ItemList, int>(item.Item, item.Qua));
				}
			}
		}
		return m_CacheOrderPearLot[Random.Range(0, m_CacheOrderPearLot.Count)];
	}

	static SoundManager.SE PickSE(params SoundManager.SE[] list)
	{
		return list[Random.Range(0, list.Length)];
	}
}
