using UnityEngine;

/// <summary>
/// Base of the shop item rows: sets the small option sprites next to an item's icon.
/// </summary>
public class ShopIconHelper : MonoBehaviour
{
	/// <summary>
	/// Shows the option sprites that go with item next to icon.
	/// </summary>
	protected void ItemIconOptionCheck(exSprite[] options, exSprite icon, ItemList item, ShopIconHelper helper)
	{
		throw new System.NotImplementedException();
	}
}
