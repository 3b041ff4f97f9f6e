/*
 * Handles placing a map object: picking it up for purchase or relocation, showing the move-assist
 * overlay, and settling the purchase or relocation when the player confirms. ItemDisposition
 * starts moving mode. It records the item in m_HitObj and m_MovingObjInfo, decides whether the
 * spot is free, and then either opens the assist overlay or goes straight to MovingModeEnd(true)
 * for forced placements. MovingModeEnd reads the shared flags (m_PurchaseFlag, m_RepositFlag,
 * m_CanPutFlag, the ruby flags and m_PushDisideButtonFlag) to charge coins, ruby or event
 * currency, register the object on the map, reset the flags and close the overlay.
 * ReturnOldPosithin instead puts the object back on its old map id. ColliderChange swaps a mesh
 * collider for a sized box collider while an object is being moved, and back again when it is
 * placed. The remaining helpers spawn caution texts, ripples and item-use animations at a
 * transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class TouchController : MonoBehaviour {

    #region Public function.

    /// <summary>
    /// Enters moving mode for item. purchaseFlag selects purchase (true) or relocation (false), and
    /// ruby marks a ruby-priced purchase whose confirmation is still pending. If the item has no
    /// ObjectManager, only the flags and object references are set, and no overlay is opened.
    /// </summary>
    public void ItemDisposition(GameObject item, bool purchaseFlag, bool ruby)
    {
        // Starts every move from a clean touch state, so a drag or tap left over from an earlier
        // object cannot carry into this one.
        m_MovingObjFlag = false;
        m_MovingModeFlag = true;
        m_OthersTouchFlag = false;
        m_ObjTouchFlag = false;

        // The purchase and reposit flags are set as exact opposites here; MovingModeEnd takes its
        // charging branch or its box-removal branch depending on which one is set.
        if (purchaseFlag)
        {
            m_PurchaseFlag = true;
            m_RepositFlag = false;
        }
        else
        {
            m_PurchaseFlag = false;
            m_RepositFlag = true;
        }

        m_RubyPurchaseFlag = ruby;
        // The ruby confirmation is reset on every pickup, so MovingModeEnd will request a new ruby
        // check for each ruby purchase.
        m_RubyPurchaseOKFlag = false;

        // Both fields hold the same item. GoCat works on m_HitObj, while MovingModeEnd and the
        // move-assist code work on m_MovingObjInfo.
        m_HitObj = item;
        m_MovingObjInfo = item;

        ObjectManager objManager = m_HitObj.GetComponent<ObjectManager>();

        //object manager on object
        if (objManager != null) {
            objManager.m_IsBlink = true;
            // Only one object is treated as moving at a time; MovingModeEnd and ReturnOldPosithin
            // set this static back to null.
            ObjectManager.m_MovingObject = objManager;

            // m_SideDiamond takes the values 1, 4, 9 and 16, the squares of 1 to 4, and this chain
            // maps each to its root before the value goes to IsSpaced. For example, 9 becomes 3.
            int sideDiamond = -1;

            if (objManager.m_SideDiamond == 1)
            {
                sideDiamond = 1;
            }
            else if (objManager.m_SideDiamond == 4)
            {
                sideDiamond = 2;
            }
            else if (objManager.m_SideDiamond == 9)
            {
                sideDiamond = 3;
            }
            else if (objManager.m_SideDiamond == 16)
            {
                sideDiamond = 4;
            }
            else
            {
                // For any other value, sideDiamond stays -1, so the check below short-circuits and
                // the object is shown red as not placeable.
                Debug.LogError(objManager.name + "'s sideDiamond is invalid. " + objManager.m_SideDiamond);
            }

            // m_CanPutFlag must be set before OpenObjectMoveAssist runs, because that method
            // colours the overlay from it. MovingModeEnd later reads it to decide between placing
            // the object and showing a caution.
            if (sideDiamond != -1 && MapController.IsSpaced(objManager.m_MapId, sideDiamond, objManager))
            {
                objManager.TapWhite();
                objManager.m_BlinkColorFlag = false;
                m_CanPutFlag = true;
            }
            else
            {
                objManager.TapRed();
                objManager.m_BlinkColorFlag = true;
                m_CanPutFlag = false;
            }

            int newMapId;
            // IsForceDisposition also supplies the map id to use when the object is placed without
            // player input.
            bool forceDisposition = ForceDispositionManager.IsForceDisposition (objManager, out newMapId);

            if (!forceDisposition) {
                // For a normal move, the object gets a box collider for dragging and the assist
                // overlay appears with arrows for its size.
                OpenObjectMoveAssist (objManager.transform.position, objManager.m_SideDiamond, objManager.gameObject, m_PurchaseFlag);
                ColliderChange (objManager, true);
            } else {
                // For a forced placement, the object takes the supplied map id and is settled at
                // once. m_PurchaseFlag is forced to true so that MovingModeEnd takes the charging
                // path even for a relocation.
                objManager.m_MapId = newMapId;
                m_PurchaseFlag = true;
                sInstance.MovingModeEnd (true);
            }
        }
    }

    /// <summary>
    /// Sends a cat to m_HitObj according to the object type name. ACCESSORYSHOP and any name not
    /// listed send no cat, but the tutorial is still notified.
    /// </summary>
    public void GoCat(string type)
    {
        switch (type) {
            // Building, rock removal, tree removal and every processing-facility name each map to
            // a single CatController call on the touched object.
            case "BUILDING": CatController.Build (m_HitObj); break;
            case "ROCK":
            case "ROCKSTAR":
                CatController.RockDestroy(m_HitObj);
                break;
            case "TREEDESTROY": CatController.TreeDestroy (m_HitObj); break;
            case "FEEDMILL":
                case "BAKERY":
                case "DAIRY":
                case "FRYER":
                case "SMOKING":
                case "GRILL":
                case "BLENDER":
                case "POT":
                case "ICECREAMMAKER":
                case "KITCHEN":
				case "CAKEOVEN":
                case "TOFUFACTORY":
                case "STEAMER":
                case "HAMBURGERSHOP":
                case "PANCAKESHOP":
                case "SMOOTHIE":
                case "FISHBAITFACTORY":
                case "BREADFACTORY":
                case "BBQGRILL":
                case "SUSHISHOP":
                case "SANDWICHFACTORY":
                case "ODENSTAND":
                case "CHOCOLATEFACTORY":
                case "FLORIST":
                case "SCOOPFACTORY":
                case "JEWELRYSTUDIO":
                case "RYOTEI":
                CatController.Facility (m_HitObj); break;
            case "ACCESSORYSHOP":
                break;
            case "CHICKEN":
            case "BEE":
            case "COW":
            case "PIG":
                // Tapping an animal sends the cat to the object that holds it: the ObjectManager
                // on the animal's m_Parent if the animal has an AnimalManager, otherwise the
                // ObjectManager on the touched object itself. If neither exists, no cat is sent.
                var animalManager = m_HitObj.GetComponent<AnimalManager> ();
                var parentObjectManager = animalManager != null ? animalManager.m_Parent.transform.GetComponent<ObjectManager> () : m_HitObj.GetComponent<ObjectManager>();
                if (parentObjectManager != null) {
                    CatController.CareAnimal (parentObjectManager.gameObject);
                }
                break;
            case "CHICKENCOOP":
            case "APIARY":
            case "COWPASTURE":
            case "PIGPEN":
                // Tapping an animal housing passes the housing object directly.
                CatController.CareAnimal (m_HitObj);
                break;
        }
        // Runs for every type, including those that send no cat.
        TutorialController.OnGoCat(type);
    }

    /// <summary>
    /// Determines whether the last hit UI has the specified name.
    /// </summary>
    public bool IsHittingUI(string name)
    {
        // Compares against the name of the last UI object hit, and is false while nothing has been
        // hit. Each call with a hit also writes a debug log.
        if (m_OldHitUI != null)
        {
            Debug.Log("m_OldHitUI:" + m_OldHitUI);
            return name == m_OldHitUI.name;
        }

        return false;
    }

    /// <summary>
    /// Sets the UI touch.
    /// </summary>
    public void SetUITouch(bool flag)
    {
        // Plain setter and getter pairs over the shared flags that MovingModeEnd reads.
        m_UITouchFlag = flag;
    }
    
    /// <summary>
    /// Determines whether this instance is UI touch.
    /// </summary>
    public bool IsUITouch()
    {
        return m_UITouchFlag;
    }

    /// <summary>
    /// Sets the push diside button.
    /// </summary>
    public void SetPushDisideButton(bool flag)
    {
        m_PushDisideButtonFlag = flag;
    }
    
    /// <summary>
    /// Gets the push diside button.
    /// </summary>
    public bool GetPushDisideButton()
    {
        return m_PushDisideButtonFlag;
    }

    /// <summary>
    /// Sets the purchase flag.
    /// </summary>
    public void SetPurchaseFlag(bool flag)
    {
        m_PurchaseFlag = flag;
    }

    /// <summary>
    /// Gets the purchase flag.
    /// </summary>
    public bool GetPurchaseFlag()
    {
        return m_PurchaseFlag;
    }

    /// <summary>
    /// Sets the reposit flag.
    /// </summary>
    public void SetRepositFlag(bool flag)
    {
        m_RepositFlag = flag;
    }

    /// <summary>
    /// Gets the reposit flag.
    /// </summary>
    public bool GetRepositFlag()
    {
        return m_RepositFlag;
    }

    /// <summary>
    /// Gets the moving object.
    /// </summary>
    public GameObject GetMovingObject()
    {
        // Reads and writes go through sInstance, so they touch the singleton's state even when
        // called on another TouchController.
        return sInstance.m_MovingObjInfo;
    }

    /// <summary>
    /// Sets the moving object.
    /// </summary>
    public void SetMovingObject(GameObject gameobject)
    {
        sInstance.m_MovingObjInfo = gameobject;
    }

    /// <summary>
    /// Creates the field caution.
    /// </summary>
    /// <param name="hitObj">Hit object.</param>
    /// <param name="text">Text.</param>
    /// <param name="color">Color.</param>
    /// <param name="iconCount">Icon total display.</param>
    public void CreateFieldCaution (Transform hitObj, string text, Color color, int iconCount)
    {
        // Removes every existing caution text first, so only the newest caution stays in the game
        // text box.
        foreach (Transform child in GameController.sInstance.m_GameTextBox.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        GameObject caution = Instantiate (m_FieldCautionText) as GameObject;
        caution.transform.parent = GameController.sInstance.m_GameTextBox.transform;
        // The caution is placed at the hit object's position, shifted by -100 on z.
        caution.transform.position = hitObj.position + new Vector3 (0f, 0f, -100f);
        caution.GetComponent<FieldText> ().SetParam (text, color, iconCount, caution.transform.position);
    }

    /// <summary>
    /// Creates the field caution.
    /// </summary>
    /// <param name="hitObj">Hit object.</param>
    /// <param name="text">Text.</param>
    /// <param name="color">Color.</param>
    /// <param name="iconCount">Icon total display.</param>
    public void CreateFieldCaution(Transform hitObj, string text, Color color, int iconCount, Vector3 textPos)
    {
        foreach (Transform child in GameController.sInstance.m_GameTextBox.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Same as the overload above, but x and y come from textPos, and z is one unit above the
        // hit object's z.
        GameObject caution = Instantiate(m_FieldCautionText) as GameObject;
        caution.transform.parent = GameController.sInstance.m_GameTextBox.transform;
        caution.transform.position = new Vector3(textPos.x, textPos.y, hitObj.position.z + 1f);
        caution.GetComponent<FieldText>().SetParam(text, color, iconCount, caution.transform.position);
    }

    /// <summary>
    /// UIのキャプションを表示.
    /// </summary>
    ///	<param name="parentObj">Parent object.</param>
    ///	<param name="text">Text.</param>
    ///	<param name="color">Color.</param>
    ///	<param name="startPos">Start position.</param>
    public void CreateUICaution (Transform parentObj, string text, Color color, Vector3 startPos)
    {
        // Same pattern for UI cautions. Old UI cautions are cleared, and the new one sits at the
        // parent's position plus startPos, shifted by -50 on z.
        foreach (Transform child in GameController.sInstance.m_UICautionTextBox.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        GameObject caution = Instantiate (m_UICautionText) as GameObject;
        caution.transform.parent = GameController.sInstance.m_UICautionTextBox.transform;
        caution.transform.position = parentObj.position + new Vector3 (0f, 0f, -50f) + startPos;
        caution.GetComponent<UICautionText> ().SetParam (text, color, caution.transform.position);
    }

    /// <summary>
    /// Spawns a ripple effect parented to hitObj. With a null hitObj, the ripple stays at the scene
    /// root.
    /// </summary>
    private void CreateRipple(Transform hitObj, Vector3 pos, bool sound = true)
    {
        if (sound) {
            EL_Singleton<SoundManager> .GetInstance ().Play (SoundManager.SE.Ripple, -1);
        }
        GameObject ripple = (GameObject)Instantiate(m_Ripple);
        ripple.transform.parent = hitObj;

        // The ripple sits one unit below the reference z on the z axis. With hitObj at z 10, it
        // ends up at z 9; with no hitObj, pos.z is used instead. For example, 5 gives 4.
        float posZ = (hitObj != null ? hitObj.position.z : pos.z) - 1f;
        ripple.transform.position = new Vector3(pos.x, pos.y, posZ);
    }

    /// <summary>
    /// Static entry point for ripples that are not tied to any object.
    /// </summary>
    public static void CreateRipple(Vector3 pos, bool sound = true)
    {
        sInstance.CreateRipple(null, pos, sound);
    }

    /// <summary>
    /// Plays an item-use animation above hitObj, which must not be null because its position is
    /// read. Without pos, the default offset is (0, 3.5, -2). The animation is parented to hitObj
    /// so it follows the object.
    /// </summary>
    public static void CreateUseItems(Transform hitObj, ItemList itemName, Vector3? pos = null)
    {
        Vector3 fromPos = hitObj.position + (pos ?? new Vector3(0f, 3.5f, -2f));
        UseItemAnimation useItemAnimation = UseItemAnimation.Instantiate(sInstance.m_UseItemSprite.GetComponent<UseItemAnimation>(), itemName, fromPos);
        useItemAnimation.transform.parent = hitObj;
    }

    private void CreateUseTool(Transform hitObj, string toolName, Vector3? pos = null)
    {
        // Only the exact string "pickax" selects the pickaxe; every other tool name, including
        // null, becomes the hatchet.
        ItemList type = toolName == "pickax" ? ItemList.PICKAX : ItemList.HATCHET;
        Vector3 fromPos = hitObj.position + (pos ?? new Vector3(0f, 3.5f, -2f));
        UseItemAnimation useItemAnimation = UseItemAnimation.Instantiate(m_UseItemSprite.GetComponent<UseItemAnimation>(), type, fromPos);
        useItemAnimation.transform.parent = hitObj;
    }

    /// <summary>
    /// Returns false when there is no singleton instance yet, so callers can poll it safely during
    /// startup.
    /// </summary>
    public static bool GetTouchingFlag()
    {
        if (sInstance == null) 
        {
            return false;	
        }		
				
        return sInstance.m_TouchingFlag;		
    }
    
    /// <summary>
    /// Unlike the getter below, this setter dereferences sInstance without a null check.
    /// </summary>
    public static void SetMovingModeFlag(bool flag)
    {
        sInstance.m_MovingModeFlag = flag;
    }
    
    public static bool GetMovingModeFlag()
    {
        if (sInstance == null)
        {
            return false;
        }
        return sInstance.m_MovingModeFlag;
    }

    #endregion


    #region Private function.

    /// <summary>
    /// Plays one item animation per entry, 0.5 seconds apart, each at the default offset above its
    /// object. Runs as a coroutine.
    /// </summary>
    private IEnumerator CreateUseItemCoroutine(List<UseItems> useItemList)
    {
        foreach (UseItems useItem in useItemList) {
            CreateUseItems(useItem.Obj, useItem.Item);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Shows the move-assist overlay at the object's position, with only the arrow that matches the
    /// object's size. It then opens the matching assist buttons through UIController.
    /// </summary>
    private void OpenObjectMoveAssist(Vector3 position, int sideDiamond, GameObject targetObj, bool purchaseFlag)
    {
        TutorialController.OnOpenObjectMoveAssist(targetObj);
		
		sInstance.m_ObjectMoveAssist.transform.position = new Vector3 (position.x, position.y, position.z);

        sInstance.m_ObjectMoveAssist.gameObject.SetActive(true);

        // Children are named "Arrow" plus the size value, e.g. "Arrow9". A missing child is
        // skipped, and the arrow matching sideDiamond is the only one turned on.
        int[] iDias = new int[]
        {
            1, 4, 9, DIAMOND_SIXTEEN
        };

        for(int i = 0; i < iDias.Length; i++)
        {
            var iChild = sInstance.m_ObjectMoveAssist.transform.FindChild("Arrow" + iDias[i]);
            if(iChild != null)
            {
                if (iDias[i] == sideDiamond)
                {
                    iChild.gameObject.SetActive(true);
                }
                else
                {
                    iChild.gameObject.SetActive(false);
                }
            }
        }

        sInstance.m_ObjectMoveAssist.GetComponent<Animation>().Play("OpenPopUp");
        // Relies on m_CanPutFlag being already set, which ItemDisposition does before calling this
        // method.
        m_ObjectMoveAssist.ColorChange(m_CanPutFlag);

        UIController.OpenObjectMoveAssistButtons(position, sideDiamond, targetObj, purchaseFlag);
    }

    /// <summary>
    /// Follows the dragged object by moving the overlay and buttons, and refreshes the overlay
    /// colour from the current m_CanPutFlag.
    /// </summary>
    private void MoveObjectMoveAssist(Vector3 position)
    {
		sInstance.m_ObjectMoveAssist.transform.position = new Vector3 (position.x, position.y, position.z);

        m_ObjectMoveAssist.ColorChange(m_CanPutFlag);

        UIController.MoveObjectMoveAssistButtons(position);
    }
    
    /// <summary>
    /// Hides the overlay and its buttons, without touching any placement flags.
    /// </summary>
    public void CloseObjectMoveAssist()
    {
        sInstance.m_ObjectMoveAssist.gameObject.SetActive(false);

        UIController.CloseObjectMoveAssistButtons();
    }

    /// <summary>
    /// Only clears the UI-touch flag. The decide itself is signalled through
    /// m_PushDisideButtonFlag.
    /// </summary>
    public void PushDecideButton()
    {
        sInstance.m_UITouchFlag = false;
    }

    /// <summary>
    /// Settles the current move. With forceDecide true, placement happens without a button press
    /// and without the m_CanPutFlag check. Several paths return early and leave moving mode active:
    /// a purchase interrupted by a touch elsewhere, a pending ruby check, or a blocked spot.
    /// </summary>
    public void MovingModeEnd(bool forceDecide = false)
    {
        ObjectManager objManager = null;

        if (m_MovingModeFlag)
        {
            // Cleared before any early return, so dragging stops even when the move is not
            // settled.
            m_MovingObjFlag = false;

            // Pressing the decide button overrides any touch elsewhere, so the purchase guard
            // below does not block a confirmed decide.
            if (m_PushDisideButtonFlag)
            {
                m_OthersTouchFlag = false;
            }

            // Settles only when forced, when the decide button was pressed, or when the player
            // touched elsewhere while the decide button is shown. In every other case the method
            // does nothing.
            if (forceDecide || (m_OthersTouchFlag && AssistButtons.sInstance.m_DecideButton.activeSelf) || m_PushDisideButtonFlag)
            {
                objManager = m_MovingObjInfo.GetComponent<ObjectManager>();

                if (m_CanPutFlag || forceDecide)
                {
                    // A purchase is never completed by a touch elsewhere; it needs the decide
                    // button or forceDecide.
                    if (m_RubyPurchaseFlag || m_PurchaseFlag)
                    {
                        if (m_OthersTouchFlag)
                        {
                            return;
                        }
                    }

                    // A ruby purchase works as a three-step state. First it sends a ruby check and
                    // returns. While the check is in flight (transmitting true, OK false), later
                    // calls return. Once OK is true and transmitting is false, placement continues
                    // below.
                    if (m_RubyPurchaseFlag && !m_RubyPurchaseOKFlag && !m_RubyPurchaseTransmitting)
                    {
                        if (objManager != null)
                        {
                            m_RubyPurchaseTransmitting = true;
                            // Animal housings are checked as an animal-box extension and
                            // everything else as a decoration purchase, both at the adjusted ruby
                            // price for the object type.
                            if (objManager.m_Item == ItemList.CHICKENCOOP
                                || objManager.m_Item == ItemList.APIARY
                                || objManager.m_Item == ItemList.COWPASTURE
                                || objManager.m_Item == ItemList.PIGPEN)
                            {
                                WebRequest.sInstance.CheckRuby(UseRubyType.extend_animalbox.ToString(),
                                    GameController.GetRubyPriceAfterFixed((ItemList)objManager.m_ObjectType).ToString(),(ItemList)objManager.m_ObjectType,false);
                            }
                            else
                            {
                                WebRequest.sInstance.CheckRuby(UseRubyType.shopitem_decoparts.ToString(),
                                    GameController.GetRubyPriceAfterFixed((ItemList)objManager.m_ObjectType).ToString(),(ItemList)objManager.m_ObjectType,false);
                            }
                            return;
                        }
                    }
                    else if (m_RubyPurchaseFlag && !m_RubyPurchaseOKFlag && m_RubyPurchaseTransmitting)
                    {
                        return;
                    }
                    else if (m_RubyPurchaseFlag && m_RubyPurchaseOKFlag && !m_RubyPurchaseTransmitting)
                    {
                        // After ruby confirmation, housings get the particle effect; any other
                        // object gets a free cat sent to it.
                        switch((ItemList)objManager.m_ObjectType)
                        {
                            case ItemList.CHICKENCOOP:
                            case ItemList.APIARY:
                            case ItemList.COWPASTURE:
                            case ItemList.PIGPEN:
                                CreateParticle(m_MovingObjInfo);	
                                break;	
                            default:
                                CatController.GotoFreeCatToDecoparts(objManager, true);
                                break;
                        }
                    }

                    // Registers the object at the map id it was moved to. This happens before the
                    // charge, so a purchase that then fails is already on the map when its object
                    // is destroyed.
                    objManager.SetOnMap(objManager.m_MapId);

                    var isContinue = true;
                    if (m_PurchaseFlag)
                    {
                        // A positive event id means the item is paid in event currency; zero or
                        // less means coins. Event ids other than 1, 2 and 3 match no case, so
                        // nothing is charged and the purchase continues.
                        var eventId = GameController.GetEventId((ItemList)objManager.m_ObjectType);
                        if (0 < eventId)
                        {
                            int price = GameController.GetEventCurrencyPrice((ItemList)objManager.m_ObjectType);
                            switch (eventId)
                            {
                                case 1:
                                    // For event 1, the amount is checked and deducted through
                                    // EventController. Events 2 and 3 use the player's item counts
                                    // instead.
                                    if (EventController.HasEventCurrency(eventId, -price))
                                    {
                                        EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                        EventController.AddEventCurrency(eventId, -price);
                                        UIController.SetEventCurrency(eventId);
                                        CreateParticle(m_MovingObjInfo);
                                        WebRequest.sInstance.sendUseEventCurrencyActionLog(eventId, objManager.m_ObjectType, price, EventController.GetEventCurrency(eventId));
                                    }
                                    else
                                    {
                                        var data = new Dictionary<string, int>();
                                        // LostMoney is the absolute shortfall. Holding 30 against
                                        // a price of 50 reports 20.
                                        data.Add("LostMoney", Mathf.Abs(EventController.GetEventCurrency(eventId) - price));
                                        UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, data);

                                        // On a shortfall, the new object is destroyed, the assist
                                        // buttons close, and isContinue stops the post-purchase
                                        // steps. The flag reset and cleanup below still run.
                                        Destroy(objManager.gameObject);
                                        UIController.CloseObjectMoveAssistButtons();
                                        isContinue = false;
                                    }
                                    break;
                                case 2:
                                    if (PlayerController.GetItemCount(ItemList.PEARFUNASSYI) >= price)
                                    {
                                        EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                        PlayerController.AddItemCount(ItemList.PEARFUNASSYI, -price);
                                        UIController.SetEventCurrency(eventId);
                                        CreateParticle(m_MovingObjInfo);
                                        WebRequest.sInstance.sendUseEventCurrencyActionLog(eventId, objManager.m_ObjectType, PlayerController.GetItemCount(ItemList.PEARFUNASSYI), PlayerController.GetItemCount(ItemList.PEARFUNASSYITOTAL));
                                        WebRequest.sInstance.SendEventCurrencyStatus(eventId, objManager.m_ObjectType, PlayerController.GetItemCount(ItemList.PEARFUNASSYI), PlayerController.GetItemCount(ItemList.PEARFUNASSYITOTAL));
                                    }
                                    else
                                    {
                                        var data = new Dictionary<string, int>();
                                        data.Add("LostMoney", Mathf.Abs(PlayerController.GetItemCount(ItemList.PEARFUNASSYI) - price));
                                        UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, data);

                                        Destroy(objManager.gameObject);
                                        UIController.CloseObjectMoveAssistButtons();
                                        isContinue = false;
                                    }
                                    break;
                                case 3:
                                    if (PlayerController.GetItemCount(ItemList.PKIDSCOIN) >= price)
                                    {
                                        EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                        // For event 3, the last currency shown is recorded before
                                        // the deduction and the UI refresh that follows it.
                                        UIController.UpdateLastEventCurrency(eventId);
                                        PlayerController.AddItemCount(ItemList.PKIDSCOIN, -price);
                                        UIController.SetEventCurrency(eventId);
                                        CreateParticle(m_MovingObjInfo);
                                        WebRequest.sInstance.sendUseEventCurrencyActionLog(eventId, objManager.m_ObjectType, PlayerController.GetItemCount(ItemList.PKIDSCOIN), PlayerController.GetItemCount(ItemList.PKIDSCOINTOTAL));
                                        WebRequest.sInstance.SendEventCurrencyStatus(eventId, objManager.m_ObjectType, PlayerController.GetItemCount(ItemList.PKIDSCOIN), PlayerController.GetItemCount(ItemList.PKIDSCOINTOTAL));
                                    }
                                    else
                                    {
                                        var data = new Dictionary<string, int>();
                                        data.Add("LostMoney", Mathf.Abs(PlayerController.GetItemCount(ItemList.PKIDSCOIN) - price));
                                        UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_EVENT_CURRENCY, data);

                                        Destroy(objManager.gameObject);
                                        UIController.CloseObjectMoveAssistButtons();
                                        isContinue = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Coin price after adjustment for this object type.
                            int price = GameController.GetCoinPriceAfterFixed((ItemList)objManager.m_ObjectType);

                            // While m_FieldSoundCount is above zero, the || short-circuits and
                            // AddMoney is not called at all. Within a cycle of four counted calls,
                            // only the call that starts at zero deducts coins.
                            if (m_FieldSoundCount > 0 || PlayerController.AddMoney(-price))
                            {
                                if (forceDecide)
                                {
                                    // Forced FIELD placements count 0, 1, 2, 3 and back to 0. Only
                                    // the call that starts at 0 updates the displayed money and
                                    // plays the register sound. For example, price 100 is deducted
                                    // once across four fields.
                                    if (objManager.m_Item == ItemList.FIELD)
                                    {
                                        if (m_FieldSoundCount == 0)
                                        {
                                            PlayerController.AddDummyMoney(-price, true);
                                            EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                        }

                                        m_FieldSoundCount++;
                                        if (m_FieldSoundCount == 4)
                                        {
                                            m_FieldSoundCount = 0;
                                        }
                                    }
                                    else
                                    {
                                        PlayerController.AddDummyMoney(-price, true);
                                        EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                    }
                                }
                                else
                                {
                                    PlayerController.AddDummyMoney(-price, true);
                                    EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Casher, -1);
                                }


                                // Free items (price 0) send no usage log and no page view.
                                if(price != 0) // 無料の場合は、送らない
                                {
                                    // For forced FIELD placements, each call logs a quarter of the
                                    // price, so four calls log 25 each for a price of 100. The
                                    // division is integer division, so any remainder is dropped.
                                    if(objManager.m_Item == ItemList.FIELD && forceDecide != false)
                                    {
                                        // 農地の時は、１つしか送らず、４つあるように処理する。
                                        price = price / 4; 
                                        WebRequest.sInstance.sendUseMoneyActionLog(price, objManager.m_Item.ToString());
                                    }
                                    else
                                    {
                                        WebRequest.sInstance.sendUseMoneyActionLog(price, objManager.m_Item.ToString());
                                    }
                                    // 【レポート対応】コイン使用時にGoogleAnalyticsにパス送信する処理に対応
                                    if(GameController.sInstance.m_ItemList.Param[(int)objManager.m_Item].ShopType == ShopType.DECORATION
                                       || GameController.sInstance.m_ItemList.Param[(int)objManager.m_Item].ShopType == ShopType.SEASON
                                       || GameController.sInstance.m_ItemList.Param[(int)objManager.m_Item].ShopType == ShopType.NONSEASON)
                                    {
                                        // Decoration, seasonal and non-seasonal shop items also
                                        // send a page view tagged with the item name.
                                        Debug.Log ("SendTrackPageView");
                                        Native.TrackPageView("/USECOIN/" + objManager.m_Item.ToString());
                                    }
                                }
                                CreateParticle(m_MovingObjInfo);

                                // New trees start waiting. New processing facilities and amusement
                                // buildings start construction, with a cat sent through
                                // GoCat("BUILDING"), which acts on m_HitObj, the same item
                                // ItemDisposition stored.
                                var treeManager = objManager.GetComponent<TreeManager>();
                                if (treeManager != null)
                                {
                                    treeManager.SetWait();
                                }

                                var pfManager = objManager.GetComponent<ProcessingFacilityManager>();
                                if (pfManager != null)
                                {
                                    GoCat("BUILDING");
                                    pfManager.SetBuilding();
                                }

                                var abManager = objManager.GetComponent<AmuseBuildingManager>();
                                if (abManager != null)
                                {
                                    GoCat("BUILDING");
                                    abManager.SetBuilding();
                                }

                            }
                            else
                            {
                                // A coin shortfall reports the absolute gap between current money
                                // and price, then discards the object just like the event-currency
                                // case.
                                var data = new Dictionary<string, int>();
                                data.Add("LostMoney", Mathf.Abs(PlayerController.GetMoney() - price));
                                UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, data);

                                Destroy(objManager.gameObject);
                                UIController.CloseObjectMoveAssistButtons();
                                isContinue = false;
                            }
                        }

                        // Only a successful purchase moves the camera, sends a cat and notifies
                        // the tutorial. The camera stays put while the player's move mode is
                        // active.
                        if (isContinue)
                        {
                            if (!PlayerController.IsMoveModeActived())
                            {
                                // The camera is aimed 2 units above the object.
                                GameCamera.Move(objManager.transform.position + new Vector3(0f, 2f, 0f));
                            }

                            CatController.GotoFreeCatToDecoparts(objManager, true);

                            _AddShopExperience(objManager);

                            TutorialController.OnPurchaseObject(objManager);
                        }


                    }

                    // A relocation takes the item out of the player's box list. The item is looked
                    // up by the object's transform name, so that name must match an ItemList
                    // member exactly, or Enum.Parse throws.
                    if (m_RepositFlag)
                    {
                        m_RepositFlag = false;

                        ItemList item = (ItemList)System.Enum.Parse(typeof(ItemList), objManager.transform.name);

                        PlayerController.RemoveBoxItemList(item); 

                        // Only when the shop-level counter was actually decremented does the
                        // object also get shop experience and a free cat.
                        if (ShopLevelController.DecrimentIfYetCount((ItemList)objManager.m_ObjectType))
                        {

                                // ノルマが減ったことを乗っける
                                _AddShopExperience(objManager);

                                CatController.GotoFreeCatToDecoparts(objManager, true);                           
                        }

                        StartCoroutine(_SuccessionReposit(objManager));
                    }

                    // Runs for purchases, relocations and failed purchases alike. The decide
                    // button's target is cleared only for unforced placements onto a free spot.
                    MapController.SetEmptyMapId();
                    if (m_CanPutFlag == true && !forceDecide)
                    {
                        AssistButtons.sInstance.ClearTargetObject();
                    }

                    // Restores the mesh collider that ColliderChange replaced with a box when the
                    // move began.
                    ColliderChange(objManager, false);
                }
                else
                {
                    // Blocked spot. Every combination of the purchase and reposit flags reaches
                    // one of these three identical branches, so the method always shows the
                    // caution at the overlay and returns with moving mode still on.
                    if (!m_PurchaseFlag && !m_RepositFlag)
                    {
                        m_PushDisideButtonFlag = false;

                        string fieldText = GameString.GetString("FIELDCAUTION4");//"もうおかれているからここにはおけないみたい･･･";

                        CreateFieldCaution(m_ObjectMoveAssist.transform, fieldText, Color.black, -1);
                        return;
                    }
                    else if (m_PurchaseFlag)
                    {
                        m_PushDisideButtonFlag = false;

                        string fieldText = GameString.GetString("FIELDCAUTION4");//"もうおかれているからここにはおけないみたい･･･";

                        CreateFieldCaution(m_ObjectMoveAssist.transform, fieldText, Color.black, -1);
                        return;
                    }
                    else if (m_RepositFlag)
                    {
                        m_PushDisideButtonFlag = false;

                        string fieldText = GameString.GetString("FIELDCAUTION4");//もうおかれているからここにはおけないみたい･･･";

                        CreateFieldCaution(m_ObjectMoveAssist.transform, fieldText, Color.black, -1);
                        return;
                    }

                    
                }

                // Reached only after a successful placement or a discarded purchase. The object
                // loses its blink and lift and goes back to its normal scale.
                if(objManager != null) { 
                    objManager.m_BlinkColorFlag = false;
                    objManager.m_StartLifting = false;
                    objManager.RemoveBlink();
                    objManager.SetDefaultScale();
                }

                // The Focus child is looked up before m_MovingObjInfo is cleared below, because it
                // is read through that field.
                Transform focus = m_MovingObjInfo.transform.FindChild("Focus");

                if (focus != null)
                {
                    focus.gameObject.SetActive(false);
                }

                // Resets the shared move state so the next ItemDisposition or touch starts clean.
                m_OthersTouchFlag = false;
                m_PushDisideButtonFlag = false;
                m_CanPutFlag = false;
                m_MovingModeFlag = false;
                ObjectManager.m_MovingObject = null;
                m_MovingObjInfo = null;

                // UIを消す
                CloseObjectMoveAssist();
                // objManager may refer to an object already passed to Destroy by a failed
                // purchase. Unity only removes it at the end of the frame, so it can still be read
                // here.
                TutorialController.OnAssistButtonDecide(objManager);

                // A confirmed ruby purchase or any coin or event purchase starts the follow-up buy
                // coroutine. That includes purchases that failed for lack of currency.
                if ((m_RubyPurchaseFlag && m_RubyPurchaseOKFlag && !m_RubyPurchaseTransmitting) || m_PurchaseFlag)
                {
                    StartCoroutine(_SuccessionBuy(objManager));
                }

                // Cleared last because the condition just above still reads it.
                m_PurchaseFlag = false;
            }
        }
    }

    private void _AddShopExperience(ObjectManager obj) {
    }

    /// <summary>
    /// Cancels a move by putting the object back on its previous map id. Flags, blink, scale, the
    /// overlay and the collider are reset just as after a placement, but the purchase and reposit
    /// flags are left as they are.
    /// </summary>
    public void ReturnOldPosithin(ObjectManager obj)
    {
        obj.SetOnMap(obj.m_OldMapId);
        m_OthersTouchFlag = false;
        m_CanPutFlag = false;
        m_MovingModeFlag = false;
        m_MovingObjInfo = null;
        obj.m_BlinkColorFlag = false;
        obj.m_StartLifting = false;
        obj.RemoveBlink();
        obj.SetDefaultScale();
        ObjectManager.m_MovingObject = null;
        CloseObjectMoveAssist();
        ColliderChange(obj, false);

        AssistButtons.sInstance.ClearTargetObject();
    }

    /// <summary>
    /// With meshTobox true, the mesh collider is swapped for a box collider sized by m_SideDiamond
    /// for dragging. With false, any box and mesh collider are removed and a new MeshCollider is
    /// always added.
    /// </summary>
    public void ColliderChange(ObjectManager obj, bool meshTobox)
    {
        MeshCollider mesCol = obj.GetComponent<MeshCollider>();
        BoxCollider boxCol = obj.GetComponent<BoxCollider>(); 

        if (meshTobox)
        {
            //メッシュコライダーを削除
            if (mesCol != null)
            {
                // Destroy takes effect at the end of the frame, so both colliders exist briefly
                // while the box is added.
                GameObject.Destroy(mesCol);
            }
            
            // マップ上で押されたら、ボックスコライダーに変更する
            if (boxCol == null)
            {
                // Sizes are set only when a box is newly added. A box already on the object keeps
                // its size, and any m_SideDiamond outside the four cases keeps the default box.
                obj.gameObject.AddComponent<BoxCollider>();

                //ボックスコライダーにパラメータを設定
                BoxCollider boxCollider = obj.GetComponent<BoxCollider>();

                if (boxCollider != null)
                {
                    // Width grows with the object's size: 6 for 1, 8 for 4, 12 for 9 and 16 for
                    // 16. Height is 6 for size 1 and 8 for the rest. The centre is pushed to z
                    // -500, and the depth comes from SHOW_NAMEPLATE_TIME_SEC.
                    switch (obj.m_SideDiamond)
                    {
                        case 1:
                            boxCollider.center = new Vector3(0, 2, -500);
                            boxCollider.size = new Vector3(6, 6, SHOW_NAMEPLATE_TIME_SEC);

                            break;
                        case 4:
                            boxCollider.center = new Vector3(0, 4, -500);
                            boxCollider.size = new Vector3(8, 8, SHOW_NAMEPLATE_TIME_SEC);

                            break;
                        case 9:
                            boxCollider.center = new Vector3(0, 4, -500);
                            boxCollider.size = new Vector3(12, 8, SHOW_NAMEPLATE_TIME_SEC);
                            break;
                        case DIAMOND_SIXTEEN:
                            boxCollider.center = new Vector3(0, 4, -500);
                            boxCollider.size = new Vector3(16, 8, SHOW_NAMEPLATE_TIME_SEC);
                            break;
                    }
                }
            }
        }
        else
        {
            //ボックスコライダーを削除
            if (boxCol != null)
            {
                GameObject.Destroy(boxCol);
            }
            if (mesCol != null)
            {
                GameObject.Destroy(mesCol);
            }
            // A fresh MeshCollider is added even when one already existed, because that one was
            // destroyed just above.
            obj.gameObject.AddComponent<MeshCollider>();
        }
    }
    #endregion
}
