using UnityEngine;

/// <summary>
/// A special gift shown when an order is cleared.
/// </summary>
public class UISpecialItemManager : MonoBehaviour
{
	/// <summary>
	/// index is the gift's place among the gifts shown.
	/// </summary>
	public void SetItem(ItemList item, int count, int index)
	{
		throw new System.NotImplementedException();
	}
}
