/*
 * Shows an extension shop icon for a given shop level: UISet passes the level after the current
 * maximum to SetIcon, which hides all option items, shows the one for that level and takes sprite,
 * scale and background position from per-level tables; the other methods disable input or hide the
 * items.
 */
using UnityEngine;

public class ExtendShopIconManager : MonoBehaviour
{
    public exSprite m_ExtendShopIcon;
    public GameObject m_ShopBg;
   
    Vector3[] m_ExtendShopIconPosition = { 
            new Vector3(-15f, 0, -1), 
            new Vector3(-15f, 0, -1), 
            new Vector3(-25f, 0, -1), 
            new Vector3(-45f, 0, -1), 
            new Vector3(-60f, 0, -1)
    };
    /// <summary>
    /// Indexed by shop level 0 to 4; level 5 borrows entry 3.
    /// </summary>
    Vector2[] m_ExtendShopIconScale = {
        new Vector2(0.8f, 0.8f),
        new Vector2(0.8f, 0.8f),
        new Vector2(0.7f, 0.7f),
        new Vector2(0.7f, 0.7f),
        new Vector2(0.6f, 0.6f)
    };
    Vector3[] m_ShopBgPosition = { 
            new Vector3(50, 75, 1), 
            new Vector3(50, 75, 1), 
            new Vector3(35, 65, 1), 
            new Vector3(35, 65, 1), 
            new Vector3(35, 60, 1)
    };

    /// <summary>
    /// Every slot must be assigned, since SetHide and SetIcon call SetActive on each one.
    /// </summary>
    public GameObject[] m_OptionItem = new GameObject[5];

    public void UISet()
    {
        // Max level 2, for example, shows level 3.
        SetIcon(ShopLevelController.GetMaxShopLevel() + 1);
    }

    public void DissableButton()
    {
        // Only components present on this object are disabled; missing ones are skipped.
        var col = GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = false;
        }

        var btn = GetComponent<ButtonManager>();
        if (btn != null)
        {
            btn.enabled = false;
        }
    }

    public void SetHide()
    {
        for (int i = 0; i < m_OptionItem.Length; i++)
        {
            m_OptionItem[i].SetActive(false);
        }
    }

    public void SetIcon(int shopLevel)
    {
        for (int i = 0; i < m_OptionItem.Length; i++)
        {
            m_OptionItem[i].SetActive(false);
        }

        // Levels 0 to 4 show their own item, scale and background; other levels show no item.
        if (0 <= shopLevel && shopLevel < m_ExtendShopIconScale.Length)
        {
            m_OptionItem[shopLevel].SetActive(true);
            m_ExtendShopIcon.scale = m_ExtendShopIconScale[shopLevel];
            m_ShopBg.transform.localPosition = m_ShopBgPosition[shopLevel];
        }

        // Sprites pair up: levels 0–1 use OrderShop0, 2–3 OrderShop1, 4–5 OrderShop2; other levels
        // keep the current sprite.
        switch (shopLevel)
        {
            case 0:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop0"));
                break;

            case 1:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop0"));
                break;

            case 2:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop1"));
                break;

            case 3:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop1"));
                break;

            case 4:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop2"));
                break; 

            case 5:
                m_ExtendShopIcon.SetSprite(m_ExtendShopIcon.atlas, m_ExtendShopIcon.atlas.GetIndexByName("OrderShop2"));
                // Level 5 lies outside the tables, so it takes entry 3's scale and background
                // position.
                m_ExtendShopIcon.scale = m_ExtendShopIconScale[3];
                m_ShopBg.transform.localPosition = m_ShopBgPosition[3];
                break; 
        }

        m_ExtendShopIcon.Commit();
    }
}
