using UnityEngine;

/// <summary>
/// An item slot of the shop order dialog that the player drags to hand items over.
/// </summary>
public class OrderUserItem : MonoBehaviour
{
	public ItemList m_Item;

	/// <summary>
	/// The bait that catches the given fish.
	/// </summary>
	public static ItemList GetBait(ItemList fish)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Hands one more item over.
	/// </summary>
	public void AddItemSingle()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Adds the items still missing, bought with rubies.
	/// </summary>
	public void AddShortageItem()
	{
		throw new System.NotImplementedException();
	}

	public void ResetPosition()
	{
		throw new System.NotImplementedException();
	}

	public void SetVisiblity(bool visible)
	{
		throw new System.NotImplementedException();
	}
}
