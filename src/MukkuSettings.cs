using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ムックル関連の設定を執り行う
/// </summary>
public class MukkuSettings : MonoBehaviour
{
	/// <summary>
	/// GachapinSettings returns the same event name.
	/// </summary>
	private const string EVENT_NAME = "PKIDS";
	private static MukkuSettings m_Instance = null;

	public const int MAX_VISITOR_COUNT = 1;       // 来訪者の数(ムックル本人とみつきさん抜き)
	public const int ENABLE_LEVEL = 11;           // ボーナスデコつき開始レベル
	/// <summary>
	/// BonusDecoparts lists 14 items but skips stop at 12, so owning 12, 13 or 14 gives the same
	/// time.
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
		ItemList.PKIDSMUKKUHOUSE,   // ハウス
		ItemList.PKIDSMUKKUSLIDE,   // すべり台
		ItemList.PKIDSMUKKUSTATUE,   // 像
		ItemList.PKIDSMUKKUDOLL,    // でかぬいぐるみ
		ItemList.PKIDSMUKKUTRAMPOLINE,  // トランポリン
		ItemList.PKIDSMUKKUSOFA,        // ソファとランプ
		ItemList.PKIDSMUKKUCAR,        // ムッスカー号
		ItemList.PKIDSMUKKUWINDMILL,        // 風車
		ItemList.PKIDSMUKKUBALLOON,     // 風船止まり木
		ItemList.PKIDSMUKKUTILE,        // 敷地
		ItemList.PKIDSMUKKUFENCE,       // 柵
	};

	/// <summary>
	/// ムックルの親方が来ることになるデコ-パーツ(依頼手に入れると来る)
	/// </summary>
	/// <value>The require decoparts.</value>
	private static readonly HashSet<ItemList> RequireDecoparts = new HashSet<ItemList>
	{
		ItemList.PKIDSFLAG,
	};


    /// <summary>
    /// コンストラクタ
    /// </summary>
    private MukkuSettings()
    {
    }

    /// <summary>
    /// インスタンスを取得する
    /// </summary>
    /// <returns>インスタンス</returns>
    public static MukkuSettings I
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
	private static MukkuSettings GetInstance()
    {
        if (m_Instance == null)
        {
			m_Instance = new MukkuSettings();
        }
        return m_Instance;
    }

    // =====================================================================
    // =                   ムックル用のパブリック関数                        =
    // =====================================================================

	/// <summary>
	/// ムックル訪問時の時間短縮に有効なデコパーツかどうかを調べる
	/// </summary>
	/// <returns><c>true</c>, if mukku decoparts was ised, <c>false</c> otherwise.</returns>
	/// <param name="item">デコパーツ</param>
	public bool IsMukkuDecoparts(ItemList item)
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
			return SoundManager.SE.mukuname1;
		}
		return SoundManager.SE.mukuname2;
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
			return SoundManager.SE.mukuthanks1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.mukuthanks2;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.mukuglad1;
		}
		return SoundManager.SE.mukuglad2;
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
			return SoundManager.SE.mukusad1;
		}
		return SoundManager.SE.mukusad2;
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
			return SoundManager.SE.mukufantastic1;
		}
		else if(rand < 0.25f)
		{
			return SoundManager.SE.mukufantastic2;
		}
		else if(rand < 0.375f)
		{
			return SoundManager.SE.mukuwai1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.mukuwai2;
		}
		else if(rand < 0.625f)
		{
			return SoundManager.SE.mukuyatta1;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.mukuyatta2;
		}
		else if(rand < 0.875f)
		{
			return SoundManager.SE.mukuyeah1;
		}
		return SoundManager.SE.mukuyeah2;
	}

	/// <summary>
	/// 依頼ダイアログが出てる時にムックルを触ったときのSE取得
	/// </summary>
	/// <returns>The tap SE in order dialog.</returns>
	public SoundManager.SE GetTapSEInOrderDialog()
	{
		// Four voices at 25% each.
		float rand = Random.value;
		if(rand < 0.25f)
		{
			return SoundManager.SE.mukunyanko1;
		}
		else if(rand < 0.5f)
		{
			return SoundManager.SE.mukunyanko2;
		}
		else if(rand < 0.75f)
		{
			return SoundManager.SE.mukunya1;
		}
		return SoundManager.SE.mukunya2;
	}

	/// <summary>
	/// 依頼ダイアログがでていない時にムックルを触ったときのSE取得
	/// </summary>
	/// <returns>The tap SE out order dialog.</returns>
	public SoundManager.SE GetTapSEOutOrderDialog()
	{
		float rand = Random.value;
		if(rand < 0.5f)
		{
			return SoundManager.SE.mukubusy1;
		}
		return SoundManager.SE.mukubusy2;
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
