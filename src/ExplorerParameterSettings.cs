/*
 * Resolves each explorer parameter at read time. While ExplorerParameterModel.IsEnable is true it
 * returns the server value, otherwise the ExplorerParameterBase default, so a later server load
 * affects the next read.
 */
using System.Collections.Generic;

public class ExplorerParameterSettings {
	/// <summary>
	/// スコップ拡張解放時のレベル
	/// </summary>
	public static int EXPLORER_UNLOCK_LV {
		// Fixed at 35 regardless of IsEnable; it matches the base constant but does not read it.
		get
		{
			return (35);
		}
	}


	public static int DROP_TIMBER_COUNT {
		get
		{
			// Every getter below follows this same model-or-base rule; collections are returned by
			// reference, not copied.
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.DROP_TIMBER_COUNT : ExplorerParameterBase.DROP_TIMBER_COUNT;
		}
	}

	public static float ORDER_SCOOP_RATE {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.ORDER_SCOOP_RATE : ExplorerParameterBase.ORDER_SCOOP_RATE;
		}
	}

	public static List<DropPerItem> ORDER_SCOOP_TYPE_RATE {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.ORDER_SCOOP_TYPE_RATE : ExplorerParameterBase.ORDER_SCOOP_TYPE_RATE;
		}
	}

	public static Dictionary<ItemList, int> EXPLORING_TIME {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.EXPLORING_TIME : ExplorerParameterBase.EXPLORING_TIME;
		}
	}
	public static Dictionary<ItemList, int> EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME : ExplorerParameterBase.EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME;
		}
	}
	public static Dictionary<ItemList, int> EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME : ExplorerParameterBase.EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME;
		}
	}
	public static Dictionary<ItemList, Dictionary<ItemList, int>> MINERAL_POP_RATE {
		get
		{
			return (ExplorerParameterModel.IsEnable) ? ExplorerParameterModel.MINERAL_POP_RATE : ExplorerParameterBase.MINERAL_POP_RATE;
		}
	}

}
