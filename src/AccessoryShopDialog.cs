/*
 * Shop form of the accessory dialog: it shows the character in its current accessories, fills a
 * recommend section with mannequins built from the stored recommend list, and lets the player try
 * items on and buy them. LoadRegisteredWearAccessoryInfo maps stored item ids to wear info, and
 * GetEnableRecommendShelfItems filters the recommend list to displayable items.
 * GenerateRecommendShelfs and GenerateRecommendMannequin then build one shelf per filtered entry
 * with mannequins on it, and RepositRecommendBadge attaches the badge to the first shelf.
 * m_CachedWearingWear holds what is being worn or tried on, and ButtonReleased splits it into
 * owned and unowned items to drive the buy button and the purchase flow.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AccessoryShopDialog : AccessoryDialogBase
{
    /// <summary>
    /// Prefix for recommend mannequin and button names. ButtonReleased detects it at index 0 and
    /// strips it to recover the wear name.
    /// </summary>
    protected readonly static string RECOMMEND_NAME_TOP = "RECOMMEND_";

    protected override void StartOpen()
    {
        base.StartOpen();
        m_CharacterName.text = m_GameCharacter.m_NName;
        m_UICharacterAccessory.SetAccessories(m_GameCharacterAccessory.GetAccessoryPrefabList(),false);
        m_UICharacterAnime.SyncAccessoryAnime(true);
        // Seeds the try-on cache with what the character already wears, keyed by wear info name.
        // Accessories with no wear info, or resolving to an info already cached, are skipped.
        foreach (var accessory in m_GameCharacterAccessory.GetAccessoryList())
        {
            var info = AccessoryUtil.GetWearAccessoryInfo(accessory);
            if (info != null && !m_CachedWearingWear.ContainsKey(info.name))
            {
                m_CachedWearingWear.Add(info.name, info);
            }
        }
        m_OKButtonText.SetTextByKeyString("WEAR_UI_CHANGE",true,String.Empty);
        foreach (var mannequin in m_RecommendMannequins.Values)
        {
            mannequin.EnableParticle();
        }
        // Web button visibility follows the flag kept on AccessoryNetworkHelper.
        SetActiveWebButton(AccessoryNetworkHelper.m_IsShowAccessoryNews);
    }

    protected override void FinishOpen()
    {
        // While the shop tutorial is unfinished and has requested it, scrolls with zero duration
        // to the tutorial target mannequin. The completion callback does nothing.
        if(!TutorialController.IsTutorialEnd("BuyAccessoryShop"))
        {
            if (Tutorial_BuyAccessoryShop.m_IsAutoScrollRequest)
            {
                GameObject obj = GetMannequinForTutorial(Tutorial_BuyAccessoryShop.TARGET_ITEM);
                Vector3 pos = obj.transform.position;
                float time = 0f;
                StartAutoScroll(pos,time,() =>
                {
                });
            }
        }
    }

    protected override void StartClose()
    {
        base.StartClose();
        foreach (var mannequin in m_RecommendMannequins.Values)
        {
            mannequin.DisableParticle();
        }
    }

    protected override void ReloadAssortment()
    {
        // Tears down each section in turn: registered parts, mannequins, badge, then shelves.
        m_RegisteredRecommendParts.Clear();

        foreach (var mannequin in m_RecommendMannequins.Values)
        {
            MonoBehaviour.Destroy(mannequin.gameObject);
        }
        m_RecommendMannequins.Clear();

        // The badge is moved to the scroll object before the shelves are destroyed, because
        // RepositRecommendBadge makes it a child of shelf 0 and destroying that shelf would
        // destroy the badge with it. The other badges are detached the same way.
        m_Badges.Recommend.transform.parent = m_ScrollObj.transform;

        foreach (GameObject shelf in m_RecommendShelfs.Values)
        {
            MonoBehaviour.Destroy(shelf.gameObject);
        }
        m_RecommendShelfs.Clear();


        m_RegisteredHeadParts.Clear();

        foreach (var mannequin in m_HeadMannequins.Values)
        {
            MonoBehaviour.Destroy(mannequin.gameObject);
        }
        m_HeadMannequins.Clear();

        m_Badges.Head.transform.parent = m_ScrollObj.transform;

        foreach (GameObject shelf in m_HeadShelfs.Values)
        {
            MonoBehaviour.Destroy(shelf.gameObject);
        }
        m_HeadShelfs.Clear();

        m_RegisteredFaceParts.Clear();

        foreach (var mannequin in m_FaceMannequins.Values)
        {
            MonoBehaviour.Destroy(mannequin.gameObject);
        }
        m_FaceMannequins.Clear();

        m_Badges.Face.transform.parent = m_ScrollObj.transform;

        foreach (GameObject shelf in m_FaceShelfs.Values)
        {
            MonoBehaviour.Destroy(shelf.gameObject);
        }
        m_FaceShelfs.Clear();

        m_RegisteredBodyParts.Clear();

        foreach (var mannequin in m_BodyMannequins.Values)
        {
            MonoBehaviour.Destroy(mannequin.gameObject);
        }
        m_BodyMannequins.Clear();

        m_Badges.Body.transform.parent = m_ScrollObj.transform;

        foreach (GameObject shelf in m_BodyShelfs.Values)
        {
            MonoBehaviour.Destroy(shelf.gameObject);
        }
        m_BodyShelfs.Clear();

    }

    protected override void LoadRegisteredWearAccessoryInfo()
    {
        // Each stored int id is cast to ItemList, and ids already registered or without wear info
        // are skipped. Calling the Get*Space methods also refreshes the snapshots that
        // AccessoryNetworkHelper.IsJsonSameAsBefore compares against. There is no stored face
        // list, so m_RegisteredFaceParts is not filled here.
        foreach (var shelf in AccessoryNetworkHelper.GetRecommendSpace())
        {
            foreach (var itemId in shelf.items)
            {
                var itemName = (ItemList)itemId;
                if (m_RegisteredRecommendParts.ContainsKey(itemName)) continue;
                var info = EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(itemName);
                if (info != null)
                {
                    m_RegisteredRecommendParts.Add(itemName, info);
                }
            }
        }

        foreach (var shelf in AccessoryNetworkHelper.GetHeadSpace())
        {
            foreach (var itemId in shelf.items)
            {
                var itemName = (ItemList)itemId;
                if (m_RegisteredHeadParts.ContainsKey(itemName)) continue;
                var info = EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(itemName);
                if (info != null)
                {
                    m_RegisteredHeadParts.Add(itemName, info);
                }
            }
        }

        foreach (var shelf in AccessoryNetworkHelper.GetBodySpace())
        {
            foreach (var itemId in shelf.items)
            {
                var itemName = (ItemList)itemId;
                if (m_RegisteredBodyParts.ContainsKey(itemName)) continue;
                var info = EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(itemName);
                if (info != null)
                {
                    m_RegisteredBodyParts.Add(itemName, info);
                }
            }
        }

    }

    public override void ButtonReleased(ButtonManager iButton)
    {
        // Base handling runs first for every button.
        base.ButtonReleased(iButton);

        if (iButton.name == "PositiveButton")
        {
            // buyTargets are the cached items the player does not own and haveTargets the owned
            // ones. The buy button is refreshed from buyTargets.
            var buyTargets = GetNotHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            var haveTargets = GetHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            UpdateBuyButton(buyTargets);
            // Nothing to buy: the character is stripped, every cached wear is re-applied, and the
            // dialog closes.
            if (buyTargets.Count == 0)
            {
                m_GameCharacterAccessory.UnSetAccessoryAll();
                if (m_CachedWearingWear.Count != 0)
                {
                    foreach (var element in m_CachedWearingWear.Values)
                    {
                        m_GameCharacterAccessory.SetAccessories(element.AccessoryList, true);
                    }
                }
                UIController.CloseDialog(base.name, null);
            }
            else
            {
                PrintLogCached();
                // Something to buy: the speech dialog opens with the unowned items. Its first
                // callback applies one item after UnSetSamePart and refreshes that item's
                // mannequin price. The last callback rebuilds the outfit from scratch, owned items
                // first and unowned after, each preceded by UnSetSamePart.
                UIController.sInstance.OpenDialogAccessorySpeech(buyTargets, (wearAccessoryInfo) =>
                {
                    m_GameCharacterAccessory.UnSetSamePart(wearAccessoryInfo);
                    m_GameCharacterAccessory.SetAccessories(wearAccessoryInfo.AccessoryList,true);
                    SetWearMannequinPrice(wearAccessoryInfo.gameObject.name);
                }, EmptyCallback, () =>
                {
                    m_GameCharacterAccessory.UnSetAccessoryAll();
                    foreach( var info in haveTargets )
                    {
                        m_GameCharacterAccessory.UnSetSamePart(info);
                        m_GameCharacterAccessory.SetAccessories(info.AccessoryList, true);
                    }
                    foreach (var info in buyTargets)
                    {
                        m_GameCharacterAccessory.UnSetSamePart(info);
                        m_GameCharacterAccessory.SetAccessories(info.AccessoryList, true);
                    }
                });
            }
        }
        else if (iButton.name.IndexOf(RECOMMEND_NAME_TOP) == 0)
        {
            OnTapRecommendMannequin(iButton.name.Replace(RECOMMEND_NAME_TOP, String.Empty));
            UpdateBuyButton(GetNotHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList()));
            var buyTargets = GetNotHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            var haveTargets = GetHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            UpdateBuyButton(buyTargets);
        }
        else if (iButton.name == "CopyButton")
        {
            // The copy dialog opens with this dialog as its argument. Touch is re-enabled and this
            // dialog's object is hidden rather than closed.
            UIController.sInstance.OpenDialogAccessoryCopy(this);
            TouchController.m_TouchableFlag = true;
            this.gameObject.SetActive(false);
        }
        else if (iButton.name == "AnchorButton_Closet")
        {
            // The try-on cache is emptied before this dialog closes and the closet opens for the
            // same character.
            this.m_CachedWearingWear.Clear();
            UIController.CloseDialog(base.name, null);
            UIController.OpenDialogAccessoryCloset(m_GameCharacter);
        }
        else if (iButton.name == "AnchorButton_Web")
        {
            UIController.sInstance.OpenNewsDialog("/accessory/show");
        }
        else
        {
            // For every other button, the buy button is recomputed from the cache after the base
            // handling.
            var buyTargets = GetNotHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            var haveTargets = GetHavingWearAccessoryInfo(m_CachedWearingWear.Values.ToList());
            UpdateBuyButton(buyTargets);
        }
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }

    public override bool IsBackgroundEnable()
    {
        return false;
    }

    protected override void GenerateRecommendShelfs()
    {
        List<AccessoryRecommendShelfModel> shelf = GetEnableRecommendShelfItems(AccessoryNetworkHelper.GetRecommendSpace());
        // At least one shelf is built even when no recommended item survives filtering, so shelf 0
        // exists for the badge. For example, 0 entries gives 1 shelf, and 3 entries give shelves 0
        // to 2 at y = SHELF_POSITION_COEFFICIENT.y × index. Indices that already exist are logged
        // and left as they are.
        int shelfTotalSize = Mathf.Max(1, shelf.Count);
        for (int shelfIndex = 0; shelfIndex < shelfTotalSize; ++shelfIndex)
        {
            if (m_RecommendShelfs.ContainsKey(shelfIndex))
            {
                Debug.Log("An element with the same key already exists.");
                continue;
            }

            GameObject clientShelf = GameObject.Instantiate(m_Prefabs.RecommendShelf) as GameObject;

            Transform clientItemIconTransform = clientShelf.transform;
            // Unity appends "(Clone)" to instantiated names; removing it gives the shelf the
            // prefab name.
            clientItemIconTransform.name = clientItemIconTransform.name.Replace("(Clone)", string.Empty);
            clientItemIconTransform.parent = m_ScrollObj.transform;
            clientItemIconTransform.localPosition = new Vector3(SHELF_POSITION_COEFFICIENT.x, SHELF_POSITION_COEFFICIENT.y * shelfIndex, SHELF_POSITION_COEFFICIENT.z);
            clientItemIconTransform.localScale = Vector3.one;

            m_RecommendShelfs.Add(shelfIndex, clientShelf);
        }
    }

    protected override void RepositRecommendBadge()
    {
        // With no shelves the badge is hidden. Otherwise it is parented to shelf 0 at
        // BADGE_POSITION_OFFSET, which is why ReloadAssortment detaches it before destroying
        // shelves.
        if (m_RecommendShelfs.Count == 0)
        {
            m_Badges.Recommend.SetActive(false);
            return;
        }
        m_Badges.Recommend.SetActive(true);
        var clientRecommendBadge = m_Badges.Recommend.transform;
        clientRecommendBadge.parent = m_RecommendShelfs[0].transform;
        clientRecommendBadge.localPosition = BADGE_POSITION_OFFSET;
        clientRecommendBadge.localScale = Vector3.one;
    }

    protected override void GenerateRecommendMannequin()
    {
        // Uses the same filtered list as GenerateRecommendShelfs, so shelfIndex matches the keys
        // of m_RecommendShelfs. The m_RegisteredRecommendParts indexer needs the item registered
        // by LoadRegisteredWearAccessoryInfo; filtering keeps only ids with wear info, the same
        // condition that method registers on.
        List<AccessoryRecommendShelfModel> shelf = GetEnableRecommendShelfItems(AccessoryNetworkHelper.GetRecommendSpace());
        for (int shelfIndex = 0; shelfIndex < shelf.Count; shelfIndex++)
        {
            AccessoryRecommendShelfModel element = shelf[shelfIndex];
            for (int itemIndex = 0; itemIndex < element.items.Count; ++itemIndex)
            {
                var itemName = (ItemList)element.items[itemIndex];
                var wearAccessoryInfo = m_RegisteredRecommendParts[itemName];

                // Mannequins are keyed by wear info name. An item listed twice, or a mannequin
                // left from an earlier run, only has its price refreshed.
                if (m_RecommendMannequins.ContainsKey(wearAccessoryInfo.name))
                {
                    SetWearMannequinPrice(wearAccessoryInfo.name, m_RecommendMannequins[wearAccessoryInfo.name]);
                    continue;
                }

                GameObject mannequinObj = GameObject.Instantiate(m_Prefabs.AccessoryMannequin) as GameObject;

                Transform mannequinTransform = mannequinObj.transform;
                // The prefixed name is also given to the button, so ButtonReleased routes its taps
                // to OnTapRecommendMannequin. This dialog's object is set as the button's callback
                // target.
                mannequinTransform.name = RECOMMEND_NAME_TOP + wearAccessoryInfo.name;
                mannequinTransform.parent = m_RecommendShelfs[shelfIndex].transform;
                mannequinTransform.localScale = Vector3.one;
                // Position depends on the item's index and the shelf's item count.
                mannequinTransform.localPosition = GetDisplayPosition(itemIndex, element.items.Count);

                AccessoryMannequin mannequin = mannequinObj.GetComponent<AccessoryMannequin>();
                mannequin.NormalCharacterButton.gameObject.SetActive(true);
                mannequin.NormalCharacterButton.gameObject.name = mannequinTransform.name;
                wearAccessoryInfo.AccessoryList.ForEach((obj) =>
                {
                    mannequin.NormalCharacterAccessoryManager.SetAccessory(obj, false);
                    mannequin.SyncAccessoryAnime();
                });
                mannequin.NormalCharacter.SetLeft();
                mannequin.NormalCharacterButton.CallBackClass = this.gameObject;
                mannequin.NormalCharacterButton.SetDefaultScale(new Vector3(100f, 100f, 1f));

                SetWearMannequinPrice(wearAccessoryInfo.name, mannequin);
                SetWearMannequinRecommend(mannequin);
                SetWearMannequinSpecialPose(wearAccessoryInfo, mannequin);
                mannequin.NormalCharacterAnimeManager.SyncAccessoryAnime(true);
                m_RecommendMannequins.Add(wearAccessoryInfo.name, mannequin);
            }
        }
    }

    /// <summary>
    /// Returns new shelf objects and leaves the input untouched. An id is kept if it has wear info
    /// and item params and is either buyable, or non-buyable but owned at least once; shelves left
    /// empty are dropped. For example, [a, b] with a buyable and b non-buyable at count 0 becomes
    /// [a].
    /// </summary>
    private List<AccessoryRecommendShelfModel> GetEnableRecommendShelfItems(List<AccessoryRecommendShelfModel> baseSpace)
    {
        var result = new List<AccessoryRecommendShelfModel>();
        foreach( var shelf in baseSpace )
        {
            var shelfClone = new AccessoryRecommendShelfModel();
            shelfClone.items = new List<int>();
            foreach (var itemId in shelf.items)
            {
                var itemName = (ItemList)itemId;
                var info = EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(itemName);
                if (info == null)
                {
                    continue;
                }
                var item = GameController.GetItemParam(itemName);
                if (item == null) continue;

                if (item.ShopType == ShopType.ACCESSORIES_BUYABLE)
                {
                    shelfClone.items.Add(itemId);
                    continue;
                }
                if (item.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
                {
                    if (0 < PlayerController.GetItemCount(itemName))
                    {
                        shelfClone.items.Add(itemId);
                        continue;
                    }    
                }
            }
            if( 0 < shelfClone.items.Count )
            {
                result.Add(shelfClone);
            }
        }
        return result;
    }

    /// <summary>
    /// Looks the name up in the recommend, head and body mannequin maps, in that order, and updates
    /// the first match. Face mannequins and unknown names are left alone.
    /// </summary>
    protected void SetWearMannequinPrice(string name)
    {
        if (m_RecommendMannequins.ContainsKey(name))
        {
            SetWearMannequinPrice(name, m_RecommendMannequins[name]);
            return;
        }
        if (m_HeadMannequins.ContainsKey(name))
        {
            SetWearMannequinPrice(name, m_HeadMannequins[name]);
            return;
        }
        if (m_BodyMannequins.ContainsKey(name))
        {
            SetWearMannequinPrice(name, m_BodyMannequins[name]);
            return;
        }
    }

    protected override void SetWearMannequinPrice(string name, AccessoryMannequin mannequin)
    {
        // A count of 0 puts the mannequin in stock with its ruby or coin price from the item list.
        // Any other count shows it sold out.
        var itemName = GameController.GetItemNameByName(name);

        if (0 == PlayerController.GetItemCount(itemName))
        {
            mannequin.ToInStock();
            var price = GameController.sInstance.m_ItemList.GetPrice(itemName);
            if (price.isRuby)
            {
                mannequin.SetRubyPrice(price.count);
            }
            else
            {
                mannequin.SetCoinPrice(price.count);
            }
        }
        else
        {
            mannequin.ToSoldOut();
        }
    }

    protected void SetWearMannequinRecommend(AccessoryMannequin mannequin)
    {
        mannequin.EnableRecommend();
    }

    protected void OnTapRecommendMannequin(string wearName)
    {
        // Searches the head, eye, mouth, upper-body and lower-body prefab maps in that order and
        // passes the first match to OnTapMannequin. A name found in none of them does nothing.
        if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DHead.ContainsKey(wearName))
        {
            OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DHead[wearName]);
        }
        else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DEye.ContainsKey(wearName))
        {
            OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DEye[wearName]);
        }
        else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DMouth.ContainsKey(wearName))
        {
            OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DMouth[wearName]);
        }
        else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyUp.ContainsKey(wearName))
        {
            OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyUp[wearName]);
        }
        else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyDown.ContainsKey(wearName))
        {
            OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyDown[wearName]);
        }
    }

    private void SetActiveWebButton(bool value)
    {
        // If the child path is missing, nothing changes.
        var webButton = transform.FindChild("Header/AnchorButton_Web");
        if (webButton != null)
        {
            webButton.gameObject.SetActive(value);
        }
    }
}
