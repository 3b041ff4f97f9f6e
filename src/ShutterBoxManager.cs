/*
 * Shows one item's stock as a row of icons plus two count texts, turning the texts red and showing
 * a sold-out object once the count is zero or less. The item-and-count overload gives the item's
 * sprite to every icon, the moving sprite and the sold-out sprite. The count-only overload reuses
 * whatever sprites are already set and then plays the "ItemCounter" clip. So the item overload has
 * to run first for the icons to show the right item.
 */
using UnityEngine;

public class ShutterBoxManager : MonoBehaviour {

    public ItemList m_ItemName;
    public exSprite[] m_ItemSpriteList;
    public TextMeshHelper m_ItemCountText;
    public int m_Count;

    public exSprite m_MoveItemSprite;
    public TextMeshHelper m_MoveItemCount;
    public GameObject m_SoldOutObj;
    public exSprite m_SoldOutSprite;

    public Animation m_CounterBaseAnimation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// The number of visible icons is the count divided by ten, at least one while any stock
    /// remains and at most nine: 5 gives 1, 37 gives 3, 120 gives 9, and 0 or less gives none.
    /// </summary>
    public void SetShutterBoxParam(ItemList item, int count)
    {
        m_Count = count;
        m_ItemName = item;

        exAtlas atlas = m_ItemSpriteList[0].atlas;
        int index = m_Count / 10;
        if(index <= 0)
        {
            if (m_Count > 0)
                index = 1;
            else
                index = 0;
        }
        else if(index >= 9)
        {
            index = 9;
        }

        for (int i = 0; i < m_ItemSpriteList.Length; i++)
        {
            SpriteUtility.SetItemSprite(m_ItemSpriteList[i], item, ItemMaterialType.Default);
            // Only the first index entries stay active, so an array shorter than the computed
            // index simply shows all of its icons.
            m_ItemSpriteList[i].gameObject.SetActive(i < index);
        }

        SpriteUtility.SetItemSprite(m_MoveItemSprite, item, ItemMaterialType.Default);
        SpriteUtility.SetItemSprite(m_SoldOutSprite, item, ItemMaterialType.Default);
        if (m_Count > 0)
        {
            m_MoveItemCount.Color = Color.black;
            m_ItemCountText.Color = Color.black;
            m_SoldOutObj.SetActive(false);
            m_MoveItemSprite.gameObject.SetActive(true);
        }
        else
        {
            m_MoveItemCount.Color = Color.red;
            m_ItemCountText.Color = Color.red;
            m_SoldOutObj.SetActive(true);
            m_MoveItemSprite.gameObject.SetActive(false);
        }
        m_MoveItemCount.SetText(m_Count.ToString());
        m_ItemCountText.SetText(m_Count.ToString());
        m_MoveItemSprite.transform.name = m_ItemName.ToString();
    }

    /// <summary>
    /// Same icon-count and colour rules as the overload above, but the item and the sprites are
    /// left untouched.
    /// </summary>
    public void SetShutterBoxParam(int count)
    {
        m_Count = count;

        int index = m_Count / 10;
        if (index <= 0)
        {
            if (m_Count > 0)
                index = 1;
            else
                index = 0;
        }
        else if (index >= 9)
        {
            index = 9;
        }

        for (int i = 0; i < m_ItemSpriteList.Length; i++)
        {
            m_ItemSpriteList[i].gameObject.SetActive(i < index);
        }

        if (m_Count > 0)
        {
            m_MoveItemCount.Color = Color.black;
            m_ItemCountText.Color = Color.black;
            m_SoldOutObj.SetActive(false);
            m_MoveItemSprite.gameObject.SetActive(true);
        }
        else
        {
            m_MoveItemCount.Color = Color.red;
            m_ItemCountText.Color = Color.red;
            m_SoldOutObj.SetActive(true);
            m_MoveItemSprite.gameObject.SetActive(false);
        }
        m_MoveItemCount.SetText(m_Count.ToString());
        m_ItemCountText.SetText(m_Count.ToString());
        m_CounterBaseAnimation.Play("ItemCounter");
    }
}
