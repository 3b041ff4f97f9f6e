/*
 * Keeps server-supplied coin parameters in static fields that PKidsSettings reads whenever
 * IsEnable is true. The server reward table is converted into DropPerItem entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PKidsParameterModel
{
	private static bool m_IsEnable;
	
	public static float ORDER_PKIDSCOIN_RATE;
	
	public static List<DropPerItem> ORDER_PKIDSCOIN_TYPE_RATE;

//	ただEnableを設定するだけ
	public static bool IsEnable {
		get {
			return m_IsEnable;
		}
		set {
			m_IsEnable = value;
		}
	}
	
	public static void SetServerPKidsParameters(ServerParameterModel param = null, bool boot = false) {
		if (param != null) {
			IsEnable = true;
			ORDER_PKIDSCOIN_RATE = param.ORDER_PKIDSCOIN_RATE;
			ORDER_PKIDSCOIN_TYPE_RATE = _SetDropPerItemList(param.ORDER_PKIDSCOIN_TYPE_RATE);
		} else {
			IsEnable = false;
		}
		// The lottery cache is cleared on every call, so the next draw rebuilds from the current
		// table.
		PKidsSettings.I.ClearCache();
	}
	
	private static List<DropPerItem> _SetDropPerItemList(List<DropPerItemModel> param) {
		List<DropPerItem> list = new List<DropPerItem>();
		
		if (param != null) {
			foreach(var item in param) {
				DropPerItem perItem = new DropPerItem();
				perItem.Per = item.per;
				perItem.Item = ItemUtility.GetItemListById(item.item);
				perItem.Qua = item.quantity;
				
				list.Add(perItem);
			}
			return list;
		}
		
		// This runs after IsEnable was set true, so a missing table leaves the parameters
		// disabled.
		IsEnable = false;
		UnityEngine.Debug.Log("Parameter Not Found");
		return null;
	}
}
