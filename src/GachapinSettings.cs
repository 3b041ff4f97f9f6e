using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャピン関連の設定を執り行う
/// </summary>
public class GachapinSettings
{
	/// <summary>
	/// MukkuSettings returns the same event name.
	/// </summary>
	private const string EVENT_NAME = "PKIDS";
	private static GachapinSettings m_Instance = null;

	public const int MAX_VISITOR_COUNT = 1;       // 来訪者の数(本人抜き)
	public const int ENABLE_LEVEL = 11;           // ボーナスデコつき開始レベル
	/// <summary>
	/// BonusDecoparts lists 13 items but skips stop at 12, so owning all 13 still gives 12.
	/// </summary>
	public const int MAX_SKIP_COUT = 12;          // ボーナスデコで短縮できる時間の最大個数
	public const int DEFAULT_REVISIT_TIME_BYEBYE = 65 * 60;   // 再来店までのベース時間(移動を行う)
	public const int DEFAULT_REVISIT_TIME_CLEAR = 60 * 60;    // 再来店までのベース時間(留まったままクリア)
	public const int MIN_REVISIT_TIME_BYEBYE = 5 * 60;        // 再来店までの最短時間(移動を行う)
	public const int MIN_REVISIT_TIME_CLEAR = 3;              // 再来店までの最短時間(留まったままクリア)

	public const int SHORT_TIME = 5 * 60;

	/// <summary>
	/// MAX and MIN are both 1.00, so the coin range is a single multiplier of 1.
	/// </summary>
	public const float COIN_INCREASE_MAX_RATE = 1.00f;  // コインの増加枠MAX(掛け率)
	public const float COIN_INCREASE_MIN_RATE = 1.00f;  // コインの増加枠MIN(掛け率)

	/// <summary>
	/// ボーナスとなるデコパーツ
	/// </summary>
	/// <value>The bonus decoparts.</value>
	private static readonly HashSet<ItemList> BonusDecoparts = new HashSet<ItemList>
	{
		ItemList.PKIDSSTAGE,      // ステージ
		ItemList.PKIDSSWING,      // ブランコ
		ItemList.PKIDSFOUNTAIN,   // 噴水
		ItemList.PKIDSGACHAHOUSE,   // ハウス
		ItemList.PKIDSGACHASLIDE,   // すべり台
		ItemList.PKIDSGACHASTATUE,   // 像
		ItemList.PKIDSGACHADOLL,    // でかぬいぐるみ
		ItemList.PKIDSGACHATRAMPOLINE,  // トランポリン
		ItemList.PKIDSGACHASOFA,        // ソファとランプ
		ItemList.PKIDSCHALLENGE,        // 三輪車
		ItemList.PKIDSGACHABALLOON,     // 風船止まり木
		ItemList.PKIDSGACHATILE,        // 敷地
		ItemList.PKIDSGACHAFENCE,       // 柵
	};

	/// <summary>
	/// ガチャピンの親方が来ることになるデコ-パーツ(依頼手に入れると来る)
	/// </summary>
	/// <value>The require decoparts.</value>
	private static readonly HashSet<ItemList> RequireDecoparts = new HashSet<ItemList>
	{
		ItemList.PKIDSFLAG,
	};

    /// <summary>
    /// コンストラクタ
    /// </summary>
    private GachapinSettings()
    {
    }

    /// <summary>
    /// インスタンスを取得する
    /// </summary>
    /// <returns>インスタンス</returns>
    public static GachapinSettings I
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// インスタンスを取得する
    /// </summary>
    /// <returns>インスタンス</returns>
	private static GachapinSettings GetInstance()
    {
        if (m_Instance == null)
        {
			m_Instance = new GachapinSettings();
        }
        return m_Instance;
    }

    // =====================================================================
    // =                   ガチャピン用のパブリック関数                      =
    // =====================================================================

	/// <summary>
	/// ガチャピン訪問時の時間短縮に有効なデコパーツかどうかを調べる
	/// </summary>
	/// <returns><c>true</c>, if gachapin decoparts was ised, <c>false</c> otherwise.</returns>
	/// <param name="item">デコパーツ</param>
	public bool IsGachapinDecoparts(ItemList item)
	{
		// Same result as BonusDecoparts.Contains(item).
		foreach(ItemList _item in BonusDecoparts)
		{
			if(_item == item)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// イベント名を取得する
	/// </summary>
    /// <returns>イベント名</returns>
    public string GetEventName()
    {
        return EVENT_NAME;
    }

	/// <summary>
	/// 依頼を出す時のSE取得
	/// </summary>
	/// <returns>The SE open order dialog.</returns>
	public SoundManager.SE GetSEOpenOrderDialog()
	{
		// Each voice has a 50% chance.
		float rand = Random.value;
		if(rand < 0.5f)
		{
			return SoundManager.SE.gachaname1;
		}
		return SoundManager.SE.gachaname2;
	}

	/// <summary>
	/// 依頼がクリアされた時のSE取得
	/// </summary>
	/// <returns>The SE clear order.</returns>
	public SoundManager.SE GetSEClearOrder()
	{
		// Four voices at 25% each.
		float rand = Random.value;
		if(rand < 0.25f)
		{
			return SoundManager.SE.gachathanks1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.gachathanks2;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.gachaglad1;
		}
		return SoundManager.SE.gachaglad2;
	}

	/// <summary>
	/// さよならの注文で再訪問するときのSE取得
	/// </summary>
	/// <returns>The SE bye bye order.</returns>
	public SoundManager.SE GetSEByeByeOrder()
	{
		float rand = Random.value;
		if(rand < 0.5f)
		{
			return SoundManager.SE.gachaseeya1;
		}
		return SoundManager.SE.gachaseeya2;
	}

	/// <summary>
	/// ボーナスデコでスキップしながら再訪問するときのSE取得
	/// </summary>
	/// <returns>The SE skip time.</returns>
	public SoundManager.SE GetSESkipTime()
	{
		// Eight voices at 12.5% each.
		float rand = Random.value;
		if(rand < 0.125f)
		{
			return SoundManager.SE.gachayahho1;
		}
		else if(rand < 0.25f)
		{
			return SoundManager.SE.gachayahho2;
		}
		else if(rand < 0.375f)
		{
			return SoundManager.SE.gachayeah1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.gachayeah2;
		}
		else if(rand < 0.625f)
		{
			return SoundManager.SE.gachawai1;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.gachawai2;
		}
		else if(rand < 0.875f)
		{
			return SoundManager.SE.gachayatta1;
		}
		return SoundManager.SE.gachayatta2;
	}

	/// <summary>
	/// 依頼ダイアログが出てる時にガチャピンを触ったときのSE取得
	/// </summary>
	/// <returns>The tap SE in order dialog.</returns>
	public SoundManager.SE GetTapSEInOrderDialog()
	{
		// Four voices at 25% each.
		float rand = Random.value;
		if(rand < 0.25f)
		{
			return SoundManager.SE.gachanyanko1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.gachanyanko2;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.gachanya1;
		}
		return SoundManager.SE.gachanya2;
	}

	/// <summary>
	/// 依頼ダイアログがでていない時にガチャピンを触ったときのSE取得
	/// </summary>
	/// <returns>The tap SE out order dialog.</returns>
	public SoundManager.SE GetTapSEOutOrderDialog()
	{
		float rand = Random.value;
		if(rand < 0.5f)
		{
			return SoundManager.SE.gachabusy1;
		}
		return SoundManager.SE.gachabusy2;
	}


	/// <summary>
	/// 次の訪問タイムを取得する (バイバイ用)
	/// </summary>
	/// <value>The revisit time.</value>
	public int GetByeByeTime()
	{
        // Each skip takes SHORT_TIME = 300 off 65 * 60 = 3900. Five bonus items give 3900 - 1500 =
        // 2400, and the 12-skip cap gives 3900 - 3600 = 300, equal to the floor.
        return Mathf.Max(DEFAULT_REVISIT_TIME_BYEBYE - SHORT_TIME * GetEnableSkipCount(), SHORT_TIME);
	}

	/// <summary>
	/// 次の訪問タイムを取得する (クリア用)
	/// </summary>
	/// <value>The revisit time.</value>
	public int GetClearTime()
	{
        // From 60 * 60 = 3600, 11 skips give 300, while 12 give 0, which is raised to
        // MIN_REVISIT_TIME_CLEAR = 3.
        return Mathf.Max(DEFAULT_REVISIT_TIME_CLEAR - SHORT_TIME * GetEnableSkipCount(), MIN_REVISIT_TIME_CLEAR);
    }

	/// <summary>
	/// 有効なスキップの数
	/// </summary>
	/// <returns>The enable skip count.</returns>
	public int GetEnableSkipCount()
	{
		return Mathf.Min(MAX_SKIP_COUT, GetBonusDecoCount());
	}

	/// <summary>
	/// 所持しているボーナスデコの数を取得する
	/// </summary>
	/// <returns>The bonus deco count.</returns>
	private int GetBonusDecoCount()
	{
		int bonusDecoCount = 0;
		foreach(ItemList item in BonusDecoparts)
		{
			// An item counts once whether held, boxed or placed on the map, and several copies
			// still count as one.
			if(0 < PlayerController.GetItemCount(item) ||
				0 < PlayerController.GetCountInBox(item) ||
				MapController.IsSetUp(item))
			{
				bonusDecoCount++;
			}
		}
		return bonusDecoCount;
	}

	/// <summary>
	/// 特別なキャラを出せるかどうか
    /// </summary>
    /// <returns><c>true</c>, if event character was ised, <c>false</c> otherwise.</returns>
	public bool CanAppearEventCharacter()
	{
		foreach(ItemList item in RequireDecoparts)
		{
			// Only a placed PKIDSFLAG counts here; holding it in the inventory or box does not.
			if(MapController.IsSetUp(item))
			{
				return true;
			}
		}
		return false;
	}
}
