/*
 * Lists four tile and fence items in a static set.
 */
using System.Collections.Generic;

public class IgnoreContinuousReposit
{
	private static readonly HashSet<ItemList> IgnoreContinuousRepositDecoList = new HashSet<ItemList>
	{
		ItemList.PKIDSGACHATILE,
		ItemList.PKIDSMUKKUTILE,
		ItemList.PKIDSGACHAFENCE,
		ItemList.PKIDSMUKKUFENCE
	};

	/// <summary>
	/// Scans the set and returns true only for one of those items.
	/// </summary>
	public bool IsIgnoreContinuousBuy(ItemList item)
	{
		foreach (ItemList current in IgnoreContinuousReposit.IgnoreContinuousRepositDecoList)
		{
			if (current == item)
			{
				return true;
			}
		}
		return false;
	}
}
