/*
 * Drives one item box in the normal shelf: Start works out the item from the object's name and
 * begins an asynchronous, high-priority load of its large sprite with the renderer hidden. Every
 * LateUpdate compares the box's height with ShutterParentManager's position against the UI
 * camera's orthographic size, switches the children on or off, and shows the sprite once its load
 * finishes. ShutterNormalManager calls SetSpriteScale, SetSpriteOffset and the sort-aware
 * SetShutterBoxParam on each box before laying the boxes out. It also reads m_Count and m_ItemName
 * to order them.
 */
using UnityEngine;
using System;
using System.Linq;

public class ShutterNormalBoxManager : MonoBehaviour {

    public ItemList m_ItemName;
    public TextMeshHelper m_ItemCountText;
    public int m_Count;

    public exSprite m_ItemSpriteBig;

    private float inCameraSizeMergin = 0.0f;
    private float inCameraSize = 0.0f;

    private bool beforeActive = false;
    /// <summary>
    /// -1 can never match a real child count, so the first LateUpdate always applies the active
    /// state.
    /// </summary>
    private int beforeChildCount = -1;

    void Awake()
    {
        UnityEngine.Camera uicam = UICamera.Get();
        inCameraSize = uicam.orthographicSize;
    }

	// Use this for initialization
	void Start () {
        m_ItemName = (ItemList)System.Enum.Parse(typeof(ItemList), name);
        m_ItemSpriteBig.GetComponent<Renderer>().enabled = false;
        m_ItemSpriteBig.loadAsync = true;
        m_ItemSpriteBig.dynamicAtlasAutoLoad = false;
        // Any pending load is cancelled before the sprite is reassigned, and the load is then
        // started by hand since auto-loading is off.
        m_ItemSpriteBig.CancelLoad();
        SpriteUtility.SetItemSprite(m_ItemSpriteBig, m_ItemName, ItemMaterialType.Default);
        m_ItemSpriteBig.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);
        // A sprite from a non-dynamic atlas is usable at once, so its renderer is shown now, with
        // an empty mesh created if none exists; dynamic-atlas sprites stay hidden until
        // _SetChildActive sees the load complete.
        if (m_ItemSpriteBig.atlas != null
            && !m_ItemSpriteBig.atlas.dynamic)
        {
            if (m_ItemSpriteBig.meshFilter.mesh == null)
            {
                m_ItemSpriteBig.meshFilter.mesh = new Mesh();
            }
            m_ItemSpriteBig.GetComponent<Renderer>().enabled = true;
        }
	}

    void LateUpdate()
    {
        UnityEngine.Camera uicam = UICamera.Get();
        inCameraSize = uicam.orthographicSize;

        _SetChildActive(_IsVisiable());
    }

    void _SetChildActive(bool active)
    {
        // This runs before the early return below, so while visible the renderer is re-enabled and
        // the blit notified on every frame after the load completes.
        if (active)
        {
            if (m_ItemSpriteBig.IsLoadComplete())
            {
                m_ItemSpriteBig.GetComponent<Renderer>().enabled = true;
                DynamicAtlas.DynamicSpriteManager.NotifyBlitComplete(m_ItemSpriteBig);
            }
        }

        // Children are only toggled when visibility changes or children are added or removed, so
        // newly added children also get the current state.
        if (active == beforeActive
            && transform.childCount == beforeChildCount)
        {
            return;
        }
        beforeActive = active;
        beforeChildCount = transform.childCount;
        
        foreach (Transform child in transform)
        {
            GameObject obj = child.gameObject;
            if (obj.activeSelf != active)
                obj.SetActive(active);
        }
    }

    bool _IsVisiable()
    {
        float dist;
        Vector3 currentPos = transform.position;
        dist = currentPos.y - ShutterParentManager.sInstance.transform.position.y;
        // Visible while the vertical offset is under the orthographic size: with a size of 5, a
        // box 3 units above the parent is visible and one 6 units below is not.
        return Mathf.Abs(dist) < this.inCameraSize;
    }

    public void SetShutterBoxParam(ItemList item, int count)
    {
        m_Count = count;
        m_ItemName = item;

        m_ItemSpriteBig.GetComponent<Renderer>().enabled = false;
        m_ItemSpriteBig.loadAsync = true;
        m_ItemSpriteBig.dynamicAtlasAutoLoad = false;
        SpriteUtility.SetItemSprite(m_ItemSpriteBig, m_ItemName, ItemMaterialType.Default);

        // The box is hidden when there is no stock; the renderer switched off above stays off
        // until _SetChildActive finds the load complete.
        gameObject.SetActive(m_Count > 0);
        m_ItemCountText.SetText(UIController.GetItemCountText(m_Count));
    }

    public void SetShutterBoxParam(System.Collections.Generic.Dictionary<ItemList, int> sortItems, System.Collections.Generic.Dictionary<ItemList, int> secondSortItems = null)
    {
        m_Count = PlayerController.GetItemCount(m_ItemName);

        bool sort = (sortItems != null && sortItems.Keys.Contains(m_ItemName));
        bool secondSort = (secondSortItems != null &&secondSortItems.Keys.Contains(m_ItemName));
        // A box listed in either sort dictionary stays visible even without stock.
        gameObject.SetActive(m_Count > 0 || sort || secondSort);

        // Red when out of stock or below the amount the first dictionary lists: a count of 3
        // against a listed 5 is red, 5 or more is black; the lookup only runs when sort is true.
        m_ItemCountText.Color = (m_Count <= 0 || (sort && m_Count < sortItems[m_ItemName])) ? Color.red : Color.black;
        m_ItemCountText.SetText(UIController.GetItemCountText(m_Count));        
    }

    public void SetSpriteScale()
    {
        ItemListParam.InnerClass item = GameController.GetItemParam(m_ItemName);
        if (item != null)
        {
            switch (item.ShopType)
            {
                case ShopType.TOOL:
                case ShopType.FISHINGROD:
                case ShopType.FISHINGBAIT:
                    m_ItemSpriteBig.scale = new Vector2(1.2f, 1.2f);
                    break;
                case ShopType.FISH:
                    m_ItemSpriteBig.scale = FishDictionaryDialog.GetFishSize(item.ObjectName.ToString());
                    break;
                default:
                    m_ItemSpriteBig.scale = new Vector2(1.8f, 1.8f);
                    break;
            }

            // Runs after the shop-type switch and overrides its scale for the listed florist
            // items; every other item keeps the first switch's result.
            switch (item.ObjectName)
            {
                case ItemList.FLORISTROSEBLUE:
                case ItemList.FLORISTROSERED:
                case ItemList.FLORISTROSEYELLOW:
                case ItemList.FLORISTROSEWHITE:
                case ItemList.FLORISTROSEPINK:
                case ItemList.FLORISTTULIPRED:
                case ItemList.FLORISTTULIPPINK:
                case ItemList.FLORISTTULIPYELLOW:
                case ItemList.FLORISTTULIPORANGE:
                case ItemList.FLORISTTULIPWHITE:
                case ItemList.FLORISTTULIPPURPLE:
                case ItemList.FLORISTPANSYORANGE:
                case ItemList.FLORISTPANSYRED:
                case ItemList.FLORISTPANSYPURPLE:
                case ItemList.FLORISTPANSYYELLOW:
                case ItemList.FLORISTPANSYWHITE:
                case ItemList.FLORISTVIOLETPURPLE:
                case ItemList.FLORISTVIOLETWHITE:
                case ItemList.FLORISTVIOLETYELLOW:
                case ItemList.FLORISTVIOLETBLUE:
                case ItemList.FLORISTSWEETPEARED:
                case ItemList.FLORISTSWEETPEAWHITE:
                case ItemList.FLORISTSWEETPEAPINK:
                case ItemList.FLORISTSWEETPEAPURPLE:
                case ItemList.FLORISTNARCISSUSWHITE:
                case ItemList.FLORISTNARCISSUSYELLOW:
                case ItemList.FLORISTSEEDSPRINGNORMAL:
                case ItemList.FLORISTSEEDSPRINGGOOD:
                case ItemList.FLORISTSEEDSPRINGBEST:///20180322 花の種
                    {
                        m_ItemSpriteBig.scale = new Vector2(1f, 1f);
                    }
                    break;
                case ItemList.FLORISTCORONAL:
                case ItemList.FLORISTBOUQUET:
                case ItemList.FLORISTFLOWERPICNICHAMPER:
                case ItemList.FLORISTROSEBOUQUET:///20180322 花束
                    {
                        m_ItemSpriteBig.scale = new Vector2(2f, 2f);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void SetSpriteOffset()
    {
        // Only fish boxes are moved; the rest keep their prefab anchor and position.
        if (IsShopType(ShopType.FISH))
        {
            m_ItemSpriteBig.anchor = exPlane.Anchor.MidCenter;
            m_ItemSpriteBig.transform.localPosition = new Vector3(0, -70.0f, -1.0f);
        }
    }

    private bool IsShopType(ShopType type)
    {
        ItemListParam.InnerClass item = GameController.GetItemParam(m_ItemName);
        return (item != null && item.ShopType == type);
    }
}
