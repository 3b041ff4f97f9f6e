/*
 * Handles cutting a fruit from its parent tree. FruitCut adds one grown item to the player. Only
 * if that add succeeds does it spawn a UI pickup icon at the fruit's on-screen spot and grant
 * experience through a star child when there is one. It also handles the special pear texture,
 * then hides the fruit and notifies the tutorial. The pear case also credits event items, logs the
 * gain and spawns flying pear objects. It lowers the parent tree's event fruit count as well.
 */
using UnityEngine;
using System.Collections;

public class FruitManager : MonoBehaviour
{
    [EnumPropertyAttribute("ItemList")]
    public ItemListProperty m_GrowItem;
    //実がなくなったときのプレハブ
    public GameObject m_GetItem;

    public PearFunassyi m_PearFunassyiPrefab;

    private TreeManager tree;

    void Start()
    {
        // The parent must carry a TreeManager, and it is only used in the special pear branch.
        tree = transform.parent.GetComponent<TreeManager>();
    }
    void Update()
    {
    }

    public void FruitCut()
    {
        //生っている作物を一つ増加
        if (PlayerController.AddItemCount((ItemList)m_GrowItem, 1))
        {
            //ExperiencePointをもらう
            ItemListParam item = GameController.sInstance.m_ItemList;
            GameObject item_get = Instantiate(m_GetItem) as GameObject;
            item_get.transform.parent = UIController.sInstance.m_ShutterIcon;
            // The fruit's world position goes through the main camera to screen space and then
            // through the UI camera back to UI world space. Local z is then pinned to 1.
            Vector3 screen = GameController.sInstance.m_MainCamera.WorldToScreenPoint(transform.position);
            item_get.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0.0f));
            item_get.transform.localPosition = new Vector3(item_get.transform.localPosition.x, item_get.transform.localPosition.y, 1.0f);
            //条件にあったタイプを表示
            item_get.GetComponent<UIGetItemAnimation>().SetItemSprite((ItemList)m_GrowItem);

            //子供のStarドロップ
            Transform child = transform.FindChild("ExpStar_0");
            // Experience is granted only when the ExpStar_0 child exists.
            if (child != null)
            {
                child.GetComponent<ExperienceStar>().m_GrowItem = m_GrowItem;
                child.GetComponent<ExperienceStar>().SetUIStar();

                PlayerController.AddExperience(item.Param[(int)m_GrowItem].ExperiencePoint);
            }

            if (transform.GetComponent<exSprite>().textureName == "pear_fruit_hunassyi")
            {
                // Exactly one pear is credited, both to the event item and to its running total.
                var pear = new Pair<ItemList, int>(ItemList.PEARFUNASSYI, 1);
                PlayerController.AddItemCount(pear.Key, pear.Value);
                PlayerController.AddItemCount(ItemList.PEARFUNASSYITOTAL, pear.Value);
                WebRequest.sInstance.sendGetEventCurrencyActionLog(EventController.FUNASSYI_PEAR_EVENT.eventId, pear.Value, EventCurrencyType.TREE);
                StartCoroutine(_AutoGetPearAnimation(pear));
                tree.m_EventFruitCount--;
            }

            // Disabling the collider and deactivating the object keep the fruit from being cut
            // twice.
            GetComponent<BoxCollider>().enabled = false;
            gameObject.SetActive(false);

            //チュートリアル用処理
            TutorialController.OnFruitCut((ItemList)m_GrowItem);
        }
    }

    /// <summary>
    /// A coroutine runs up to its first yield inside StartCoroutine, so the first pear is spawned
    /// before FruitCut deactivates this object.
    /// </summary>
    private IEnumerator _AutoGetPearAnimation(Pair<ItemList, int> pear)
    {
        for (int i = 0; i < pear.Value; i++)
        {
            PearFunassyi obj = Instantiate(m_PearFunassyiPrefab) as PearFunassyi;
            // Random.value is in [0, 1], so about one pear in ten plays the alternate sound.
            if (Random.value > 0.9f)
            {
                EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi01, -1);
            }
            else
            {
                EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi09, -1);
            }
            obj.transform.parent = GameController.sInstance.m_DropEventItemBox.transform;
            obj.transform.position = transform.position;
            obj.transform.localScale = Vector3.one;

            obj.gameObject.SetActive(true);
            // SetItem must come before StartToShutterAnimation, because the shutter coroutine
            // credits the count stored by SetItem.
            obj.SetItem(pear.Key, pear.Value);
            obj.StartToShutterAnimation(pear);
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }
}
