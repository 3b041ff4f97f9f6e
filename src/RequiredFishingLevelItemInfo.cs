/*
 * Static lookups. GetBeforeUnlockedItem maps an item through a one-entry table and gives
 * ItemList.NONE for any other item. GetItemListFunctionType returns the shared set itself.
 */
using System.Collections.Generic;

public class RequiredFishingLevelItemInfo{
	static Dictionary<ItemList, ItemList> itemListDict = new Dictionary<ItemList, ItemList>() {
		{ ItemList.RYOTEI, ItemList.ODENSTAND }
	};

	static HashSet<FunctionType> itemListFunctionType = new HashSet<FunctionType>() {
		FunctionType.RYOTEI,
		FunctionType.SUSHI
	};

	public static ItemList GetBeforeUnlockedItem(ItemList item) {
		ItemList retItem = ItemList.NONE;
		if (itemListDict.TryGetValue(item, out retItem) == true) {
			return retItem;
		}
		return ItemList.NONE;
	}

	public static HashSet<FunctionType> GetItemListFunctionType() {
		return itemListFunctionType;
	}
}
