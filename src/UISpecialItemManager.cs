using UnityEngine;

/// <summary>
/// A special gift shown when an order is cleared: its icon ("Item") and count ("Count").
/// </summary>
public class UISpecialItemManager : MonoBehaviour
{
	// Horizontal distance between two gifts.
	const float ITEM_SPACE = 120f;

	public ItemList m_Item = ItemList.NONE;
	public int m_Count;

	/// <summary>
	/// index is the gift's place among the gifts shown.
	/// </summary>
	public void SetItem(ItemList item, int count, int index)
	{
		m_Item = item;
		m_Count = count;
		transform.localPosition += new Vector3(index * ITEM_SPACE, 0f, -10f);
		Transform icon = transform.Find("Item");
		if (icon != null)
		{
			icon.GetComponent<ItemIconSprite>().SetSprite(item, new Vector2(80, 80));
		}
		Transform text = transform.Find("Count");
		if (text != null)
		{
			text.GetComponent<TextMeshHelper>().SetText("x" + count);
		}
		gameObject.SetActive(true);
		Animation anim = GetComponent<Animation>();
		if (anim != null && anim.GetClip("GetSpecialItem") != null)
		{
			anim.Play("GetSpecialItem");
		}
	}
}
