/*
 * Tracks one shelf item's count on a collider object, shows the count in a sprite font, and
 * remembers the last object that stayed inside its trigger. Decrementing pushes the new count to
 * the ShutterItemManager on the grandparent, which Start caches. Once the count reaches zero the
 * collider is turned off so nothing more can hit it.
 */
using UnityEngine;

public class ShutterItemHitCheck : MonoBehaviour {
    public GameObject m_HitObj;

    public GameObject m_ItemCountBase;
    public exSpriteFont m_ItemCountFont;

    public ItemList m_Item;
    public int m_ItemCount;

    private ShutterItemManager m_ShutterItemMng;
	// Use this for initialization
	void Start () {
        m_ShutterItemMng = transform.parent.parent.GetComponent<ShutterItemManager>();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnTriggerStay(Collider other)
    {
        m_HitObj = other.gameObject;
    }

    public void SetItem(ItemList item)
    {
        m_Item = item;
    }

    public void SetCount(int num)
    {
        m_ItemCount = num;
        m_ItemCountFont.text = m_ItemCount.ToString();
        m_ItemCountBase.SetActive(true);
		GetComponent<BoxCollider> ().enabled = m_ItemCount <= 0 ? false : true;
    }

    public void DecrementCount(int num = 1)
    {
        m_ItemCount-= num;
        m_ItemCountFont.text = m_ItemCount.ToString();
        // Passing true keeps the manager visible even when the count has dropped to zero or below.
        m_ShutterItemMng.SetItemCount(m_ItemCount,true);
        
        if(m_ItemCount <= 0)
        {
            m_ItemCountFont.topColor = Color.red;
            m_ItemCountFont.botColor = Color.red;
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            m_ItemCountFont.topColor = Color.black;
            m_ItemCountFont.botColor = Color.black;
        }
    }
}
