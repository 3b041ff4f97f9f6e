/*
 * Holds the server-supplied explorer parameters, plus the IsEnable switch that tells
 * ExplorerParameterSettings whether to use them instead of ExplorerParameterBase.
 * SetServerExplorerParameters converts the server lists, which are keyed by numeric item id, into
 * ItemList-keyed collections. Any missing section turns the whole set off.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class ExplorerParameterModel
{
	/// <summary>
	/// パラメータが有効かどうか
	/// </summary>
	static bool m_IsEnable = false;
	public static bool IsEnable {
		set {
			m_IsEnable = value;
		}
		get {
			return (m_IsEnable);
		}
	}
	
	/// <summary>
	/// m_IsEnable is initialized first and is still false while these initializers run. So each
	/// field starts with the ExplorerParameterBase value, and the collections are the same
	/// instances as the base ones.
	/// </summary>
	public static int DROP_TIMBER_COUNT = ExplorerParameterBase.DROP_TIMBER_COUNT; 			// 消費するログの数
	public static float ORDER_SCOOP_RATE = ExplorerParameterSettings.ORDER_SCOOP_RATE; 			// 上位のScoopが発掘される確率
	public static List<DropPerItem> ORDER_SCOOP_TYPE_RATE = ExplorerParameterSettings.ORDER_SCOOP_TYPE_RATE;
	public static Dictionary<ItemList, int> EXPLORING_TIME = ExplorerParameterSettings.EXPLORING_TIME; 			// 探索に掛かる時間
	public static Dictionary<ItemList, int> EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME = ExplorerParameterSettings.EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME; 	// 一度に探索される鉱石の個数　下限 
	public static Dictionary<ItemList, int> EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME = ExplorerParameterSettings.EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME; 	// 一度に探索される鉱石の個数　上限
	public static Dictionary<ItemList, Dictionary<ItemList, int>> MINERAL_POP_RATE = ExplorerParameterSettings.MINERAL_POP_RATE;		 	// 獲得するアイテムの出現確率
	
	public static void SetServerExplorerParameters( ServerParameterModel param = null ) {

		if (param == null) {
			Debug.LogError ("SetExplorerParameters FAILURE");
			IsEnable = false;
			return;
		}
		
		// Set before the helpers because a helper that finds its list null clears m_IsEnable, and
		// that must stay in force; the settings then return the base value for every parameter.
		IsEnable = true;
		DROP_TIMBER_COUNT = param.DROP_TIMBER_COUNT;
		ORDER_SCOOP_RATE = param.ORDER_SCOOP_RATE;
		ORDER_SCOOP_TYPE_RATE = _SetDropPerItemList(param.ORDER_SCOOP_TYPE_RATE);
		EXPLORING_TIME = _SetExplorerParameter(param.EXPLORING_TIME);
		EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME = _SetExplorerParameter(param.EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME);
		EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME = _SetExplorerParameter(param.EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME);
		MINERAL_POP_RATE = _SetMeneralPopRate(param.MINERAL_POP_RATE);
	}

	public static Dictionary<ItemList, int> _SetExplorerParameter (List<ExplorerParameterServerModel> param) {
		Dictionary<ItemList, int> dictionary = new Dictionary<ItemList, int>(); 
		
		if (param != null) {
			foreach (ExplorerParameterServerModel parameter in param) {
				// Dictionary.Add throws ArgumentException if two entries map to the same ItemList.
				dictionary.Add(ItemUtility.GetItemListById(parameter.itemId), parameter.count);
			}
			return dictionary;
		}
		else {
			// A null list disables all server parameters, not just this one, and returns null in
			// its place.
			m_IsEnable = false;
			Debug.Log("Explorer Parameter Not Found");
			return null;
		}
	}

	public static List<DropPerItem> _SetDropPerItemList (List<DropPerItemModel> param ) {
		List<DropPerItem> returnDropPerItem = new List<DropPerItem> {};
		
		if (param != null) {
			foreach (DropPerItemModel dropPerItem in param) {
				DropPerItem paramDropPerItem = new DropPerItem();
				paramDropPerItem.Per = dropPerItem.per;
				// Per, Item and Qua are copied one to one; only the item id is converted.
				paramDropPerItem.Item = ItemUtility.GetItemListById(dropPerItem.item);
				paramDropPerItem.Qua = dropPerItem.quantity;
				returnDropPerItem.Add( paramDropPerItem );
			}
			return returnDropPerItem;
		}
		else {
			m_IsEnable = false;
			Debug.Log("Order Scoop Parameter Not Found");
			return null;
		}
	}

	public static Dictionary<ItemList, Dictionary<ItemList, int>> _SetMeneralPopRate ( List<MineralPopRateModel> param ){
		Dictionary<ItemList, Dictionary<ItemList, int>> dictionary = new Dictionary<ItemList, Dictionary<ItemList, int>>(); 
		
		if (param != null) {
			foreach (MineralPopRateModel parameter in param) {
				// Builds a map from tool to mineral to weight; a repeated tool, or a repeated
				// mineral within one tool, throws on Add.
				ItemList toolItemList = ItemUtility.GetItemListById(parameter.toolId);
				Dictionary<ItemList, int> mineralWeight = new Dictionary<ItemList, int>();
				foreach (MineralWeightModel pop in parameter.mineralWeight) {
					mineralWeight.Add(ItemUtility.GetItemListById(pop.mineralId), pop.weight);
				}
				dictionary.Add(toolItemList, mineralWeight);
			}
			return dictionary;
		}
		else {
			m_IsEnable = false;
			Debug.Log("Mineral Pop Rate Parameter Not Found");
			return null;
		}
	}
}
