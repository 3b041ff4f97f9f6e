/*
 * Provides the coin-event settings as a lazily created singleton. Its rate and table properties
 * pick the server values when PKidsParameterModel.IsEnable is true and the base defaults
 * otherwise. LotOrderPKidsCoin draws a weighted reward from that table.
 */
using System.Collections.Generic;

/// <summary>
/// イベントページから見る設定関係の情報。
/// </summary>
public class PKidsSettings
{
	// singleton class
	private static PKidsSettings m_Instance = null;
	public static PKidsSettings I
	{
		get { return GetInstance (); }
	}

	private PKidsSettings () : base()
	{
	}

	private static PKidsSettings GetInstance()
	{
		if (m_Instance == null) {
			m_Instance = new PKidsSettings();
		}
		return m_Instance;
	}

	public static string EVENT_NAME	= "PKIDS";
	
	public static int ENABLE_LEVEL = 10;

	private static readonly HashSet<ItemList> PKidsDecoparts = new HashSet<ItemList> () {
		ItemList.PKIDSSTAGE,
		ItemList.PKIDSSWING,
		ItemList.PKIDSFOUNTAIN
	};
	
	public bool IsPKidsDecoparts (ItemList item) {
		foreach (ItemList pkidsItem in PKidsDecoparts) {
			if (pkidsItem == item) {
				return true;
			}
		}
		return false;
	}
	
	#region 設定
	
	public static float ORDER_PKIDSCOIN_RATE {
		get {
			if (PKidsParameterModel.IsEnable) {
				return PKidsParameterModel.ORDER_PKIDSCOIN_RATE;
			} else {
				return PKidsParameterBase.ORDER_PKIDSCOIN_RATE;
			}
		}
	}
	
	#endregion
	
	public static List<DropPerItem> ORDER_PKIDSCOIN_TYPE_RATE {
		get {
			if (PKidsParameterModel.IsEnable) {
				return PKidsParameterModel.ORDER_PKIDSCOIN_TYPE_RATE;
			} else {
				return PKidsParameterBase.ORDER_PKIDSCOIN_TYPE_RATE;
			}
		}
	}
	
	//オーダーが注文するイベントPKIDSCOIN
	private Dictionary<int, Pair<ItemList, int>> m_CacheOrderPKidsCoinLot;
	public Pair<ItemList, int> LotOrderPKidsCoin() {
		// The table is expanded once into slots, one per unit of Per, so a uniform index gives a
		// weighted draw. For example, entries with Per 5 and 15 fill 20 slots, and the first wins
		// 1 time in 4. Later table changes take effect only after ClearCache.
		if (m_CacheOrderPKidsCoinLot == null) {
			m_CacheOrderPKidsCoinLot = new Dictionary<int, Pair<ItemList, int>>();
			int index = 0;
			foreach (var item in ORDER_PKIDSCOIN_TYPE_RATE)
			{
				for (int i = 0; i < item.Per; i++)
				{
					m_CacheOrderPKidsCoinLot.Add (index, new Pair<ItemList, int> (item.Item, item.Qua));
					index++;
				}
			}
		}
		// Random.Range with int bounds excludes the upper bound, so the index stays within the
		// slots.
		return m_CacheOrderPKidsCoinLot [UnityEngine.Random.Range (0, m_CacheOrderPKidsCoinLot.Count)];
	}

	public void ClearCache() {
		m_CacheOrderPKidsCoinLot = null;
	}
}
