/*
 * Shows the player's stock of the item named by this object: Start parses the object's name as an
 * ItemList member, reads the count and gives every icon that item's sprite. SetItemCount hides the
 * object at zero or less unless asked to stay active. Otherwise it shows the count and up to nine
 * child icons, one per ten items with a minimum of one.
 */
using UnityEngine;

public class ShutterItemManager : MonoBehaviour {
    public exSpriteFont m_CountFont;
    public exSprite m_ItemIcon;
    public ItemList m_ItemList;
    public int m_Count;

    public exSprite[] m_ItemChildIcon = new exSprite[9];

	// Use this for initialization
	void Start () {
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        // Enum.Parse throws if the object's name is not an ItemList member.
        m_ItemList = (ItemList)System.Enum.Parse(typeof(ItemList), name);
        m_Count = PlayerController.GetItemCount(m_ItemList);

        SetItemCount(m_Count);

        SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
        foreach (var itemIcon in m_ItemChildIcon)
        {
            SpriteUtility.SetItemSprite(itemIcon, m_ItemList, ItemMaterialType.Default);
        }
	}

	// Update is called once per frame
	void Update () {
	    
	}

    public void SetItemCount(int count, bool active = false)
    {
        m_Count = count;
        if (m_Count <= 0 && !active)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        m_CountFont.text = m_Count.ToString();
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

        for (int i = 0; i < m_ItemChildIcon.Length; i++)
        {
            m_ItemChildIcon[i].gameObject.SetActive(i < index);
        }
    }
}
