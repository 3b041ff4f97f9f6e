/*
 * Buffers parameters taken from a ServerParameterModel in an instance, then SetPKidsParameters
 * pushes them into the static EventController and PKidsParameterModel fields. A null source marks
 * the buffer disabled, so nothing is pushed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// サーバーからとってくるパラメーターのモデル
/// </summary>
[Serializable]
public class PKidsServerParameterModel
{
	private bool m_IsEnable;
	
	public PKidsCoinEventModel PKIDS_COIN_EVENT;
	
	public float ORDER_PKIDSCOIN_RATE;
	
	public List<DropPerItemModel> ORDER_PKIDSCOIN_TYPE_RATE;

	public bool IsEnable {
		get {
			return m_IsEnable;
		}
		set {
			m_IsEnable = value;
		}
	}
	
	public void SetServerPKidsParameters(ServerParameterModel param = null, bool boot = false) {
		if (param != null) {
			IsEnable = true;
			PKIDS_COIN_EVENT = param.PKIDS_COIN_EVENT;
			ORDER_PKIDSCOIN_RATE = param.ORDER_PKIDSCOIN_RATE;
			// The table is kept in its server form; conversion waits until SetPKidsParameters.
			ORDER_PKIDSCOIN_TYPE_RATE = param.ORDER_PKIDSCOIN_TYPE_RATE;
		} else {
			IsEnable = false;
		}
	}
	
	/// <summary>
	/// Copies values only when enabled. This clears PKidsParameterModel.IsEnable only when the table is
	/// missing, and does not clear the lottery cache.
	/// </summary>
	public void SetPKidsParameters() {
		if (IsEnable) {
			EventController.PKIDS_COIN_EVENT = PKIDS_COIN_EVENT;			
			PKidsParameterModel.ORDER_PKIDSCOIN_RATE = ORDER_PKIDSCOIN_RATE;
			PKidsParameterModel.ORDER_PKIDSCOIN_TYPE_RATE = _SetDropPerItemList(ORDER_PKIDSCOIN_TYPE_RATE);
			// _SetDropPerItemList clears only this instance's flag on a null table, so the static
			// flag is cleared here. It is never set true here, so otherwise it keeps its previous
			// value.
			if (PKidsParameterModel.ORDER_PKIDSCOIN_TYPE_RATE == null) PKidsParameterModel.IsEnable = false;

		}
	}
	
	public List<DropPerItem> _SetDropPerItemList(List<DropPerItemModel> param) {
		List<DropPerItem> list = new List<DropPerItem>();
		
		if (param != null) {
			foreach(var item in param) {
				DropPerItem perItem = new DropPerItem();
				perItem.Per = item.per;
				// Item ids are resolved to ItemList values one at a time, keeping the table's
				// order.
				perItem.Item = ItemUtility.GetItemListById(item.item);
				perItem.Qua = item.quantity;
				
				list.Add(perItem);
			}
			return list;
		}
		
		IsEnable = false;
		UnityEngine.Debug.Log("Parameter Not Found");
		return null;
	}
}
