/*
 * Shows one item's seed icon, then credits that item to the player after a short delay and
 * destroys itself. SetItem stores the item and count and sets every listed sprite.
 * StartToShutterAnimation then runs a coroutine that waits, adds the stored count, passes the item
 * to the animation manager and destroys the object. SetItem must run first, because the credited
 * amount comes from m_Count rather than from the pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlowerSeed : MonoBehaviour
{
    public static FlowerSeed sInstance = null;
    private ItemList m_Item = ItemList.NONE;
    private int m_Count;
    private bool isTouched = false;
    public FlowerSeedAnimationManager m_AnimeManager;
    [SerializeField]
    private List<exSprite> m_Sprites = null;

    // Use this for initialization
    void Awake()
    {
        // The static field always points to the most recently awoken seed.
        sInstance = this;
    }

    //リクエストの返答の花のタネリストから種を呼び出す
    public void SetItem(ItemList item, int count)
    {
        m_Item = item;
        m_Count = count;
        foreach (var sprite in m_Sprites)
        {
            int objID = GameController.GetItemParam(item).ObjectId;
            // The object id is zero-padded to four digits, so 7 becomes "0007".
            string objIDStr = string.Format("{0:D4}", objID);
            string[] seedNames = { "Item" + objIDStr, "item" + objIDStr };
            foreach (var seedName in seedNames)
            {
                // Both capitalisations are applied in turn to each sprite, for example
                // Item0007_single and then item0007_single.
                SpriteUtility.SetSpriteFromName(sprite, seedName + "_single", ItemMaterialType.Default);
            }
        }
    }

    public void StartToShutterAnimation(Pair<ItemList,int> seed)
    {
        StartCoroutine(_DelaySetUICrops(seed, () =>
        {
            Destroy(gameObject);
        }));
    }
    private IEnumerator _DelaySetUICrops(Pair<ItemList, int> seed, System.Action onFinish)
    {
        yield return new WaitForSeconds(0.6f);
        // The amount added is the count saved by SetItem; seed.Value is not read here.
        PlayerController.AddItemCount(seed.Key, m_Count);
        m_AnimeManager.SetUICrops(seed.Key);
        yield return null;
        onFinish();
    }
}
