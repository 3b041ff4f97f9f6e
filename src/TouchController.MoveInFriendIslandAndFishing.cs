/*
 * Turns single-pointer input from the first touch or the left mouse button into a TouchPhase on
 * each call, then runs press, drag and release handling for two scenes. Both methods keep gesture
 * state in fields of the partial TouchController. A press records where the slide started, resets
 * the per-gesture flags and raycasts to pick m_HitObj. A Moved call cancels the tap once the
 * pointer slides more than 0.3 world units. A release runs tap reactions only if m_ObjTouchFlag
 * survived. The fishing variant also lifts a movable object into moving mode after a held drag,
 * and it ends moving mode on release.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TouchController : MonoBehaviour {

    /// <summary>
    /// Handles input on a friend's island. Objects react only on release, while characters, field
    /// animals and order characters react as soon as the press lands.
    /// </summary>
    public void CheckMoveGameObjInFriendIsland() {
        // For a mouse press this stays Vector3.zero; the press branch reads m_PrevInputPosition
        // instead.
        Vector3 inputPosition = Vector3.zero;
        // Canceled means there is no pointer activity. It matches no branch below unless
        // m_MoveGameObjectBeganFlag is still set.
        TouchPhase fingerOption = TouchPhase.Canceled;

        // Touch input takes precedence over the mouse, and only the first finger is read.
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            inputPosition = touch.position;
            fingerOption = Input.GetTouch( 0 ).phase;
        }
        else if (Input.GetMouseButtonDown(0)) {
            fingerOption = TouchPhase.Began;
            // A mouse press stores its position only here. Later mouse calls compare the cursor
            // against it to tell Stationary from Moved.
            m_PrevInputPosition = Input.mousePosition;
        }
        // マウスの位置が変わらず左クリック押しっぱなし
        else if (m_PrevInputPosition == Input.mousePosition && Input.GetMouseButton(0)) {
            fingerOption = TouchPhase.Stationary;
            inputPosition = Input.mousePosition;
        }
        // マウスの位置が変わる左クリック押しっぱなし
        else if (m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0)) {
            // m_PrevInputPosition is written only on press, so once the cursor drifts from the
            // press point, every later held call counts as Moved.
            fingerOption = TouchPhase.Moved;
            inputPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0)) {
            fingerOption = TouchPhase.Ended;
            inputPosition = Input.mousePosition;
        }

        if (fingerOption == TouchPhase.Began) {
            if (Input.touchCount > 0) {
                m_PrevInputPosition = inputPosition;
                // Only touch input sets this flag. While it is set, the release branch also runs
                // on a later call whose phase is neither Began nor Moved, and that call clears it.
                m_MoveGameObjectBeganFlag = true;
            }
            // The slide start is kept in assist-camera world space because the 0.3 drag threshold
            // is measured in those units.
            m_SlideTouchBeganPos = m_TouchAssistCamera.ScreenToWorldPoint(m_PrevInputPosition);
            m_CameraTouchBeganPos = m_GameCamera.transform.position;
            // Per-gesture state is reset here so that drag, harvest or tap flags from the previous
            // press do not carry into this one.
            m_TouchMoveCount = 0;
            m_Reverb_X = 0.0f;
            m_Reverb_Y = 0.0f;
            m_ObjTouchFlag = false;
            m_AreaTapMoveFlag = false;
            m_OthersTouchFlag = true;
            m_StartHarvest = false;
            m_SelectOrderCat = false;
            m_Deltatime = 0.0f;

            bool oneFlag = false; //結局一番カメラに近いゲームオブジェクトだけ「サワ」しなければならない。
            // Candidate objects are collected first and the final choice is made after the loop,
            // because the choice depends on which other candidates were hit.
            List<GameObject> gameObjects = new List<GameObject>();

            // In moving mode no target is picked, so m_ObjTouchFlag stays false and the release
            // skips the tap reactions.
            if (m_MovingModeFlag == false) {
                //ターゲット取得
                Ray ray = m_GameCamera.ScreenPointToRay(m_PrevInputPosition); //タップした場所とカメラの位置から線を出して
                // RaycastAll returns every collider along the ray, in no guaranteed order.
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits) {
                    ObjectManager oM = hit.transform.GetComponent<ObjectManager>();

                    if (hit.transform.tag == "GameObject" || hit.transform.tag == "NonColorChangGameObject" || hit.transform.tag == "CATFOOD") {
                        // oneFlag is still false throughout this loop, so a hit passes if its
                        // texture alpha check succeeds or if it has no ObjectManager.
                        if ((TextureAlphaCheck(hit) == true && oneFlag == false) || oM == null) {
                            if (UnImportantBoxColliderCheck(hit, hits)) {
                                gameObjects.Add( hit.transform.gameObject );
                            }
                        }
                    }
                    else if (hit.transform.tag == "Chara")
                    {
                        // Characters react right away on press, before any object is chosen.
                        TapReactionWhenCharacter( hit.transform.gameObject, false, Vector3.zero );
                    }
                    else if (hit.transform.tag == "FieldAnimal")
                    {
                        ButterflyAnimationManager bAM = hit.transform.GetComponent<ButterflyAnimationManager>();
                        if (bAM != null) { bAM.TouchAnimal(); }
                    }
                    else if (hit.transform.tag == "OrderChara")
                    {
                        OrderShopFunassyiManager oSFM = hit.transform.GetComponent<OrderShopFunassyiManager>();
                        // Tapping the order character only does something while the pear event is
                        // enabled.
                        if (oSFM != null && EventController.IsFunassyiPearEventEnable() == true) oSFM.TapFunassyi();
                    }
                }

                bool decoPartsInCat = false;

                // The loop below does not stop early, so the last accepted entry becomes m_HitObj.
                // After reversing, that entry is the first candidate in raycast order.
                gameObjects.Reverse();

                foreach ( GameObject obj in gameObjects ) {
                    if ( obj == null ) continue;
                    DecoPartTile decoPartTile = obj.GetComponent<DecoPartTile>();

                    // This flag records whether a CATHOUSE shares the ray with at least one other
                    // candidate. Once true it stays true for the rest of the outer loop.
                    foreach ( GameObject o in gameObjects ) {
                        if ( gameObjects.Count > 1 && o.name == "CATHOUSE" ) {
                            decoPartsInCat = true;
                        }
                    }

                    // A CATHOUSE is only chosen when it is the sole candidate.
                    if ( gameObjects.Count > 1 && obj.name == "CATHOUSE" ) continue;

                    // Deco tiles give way to other objects unless a CATHOUSE is also hit. For
                    // example, hits [tile, table] keep the table, while [tile, CATHOUSE] keep the
                    // tile.
                    if ( decoPartTile != null && !decoPartsInCat && gameObjects.Count > 1 ) continue;

                    oneFlag = true;

                    // The old target is saved before m_HitObj is overwritten, so m_OldHitObj ends
                    // up holding the previous target.
                    if (m_OldHitObj != m_HitObj) {
                        m_OldHitObj = m_HitObj;
                    }

                    //初タッチなら、現在のゲームオブジェクトをタッチされたものとする。
                    if (m_HitObj != obj.transform.gameObject) {
                        m_HitObj = obj.transform.gameObject;
                    }

                    m_ObjTouchFlag = true;
                    m_ObjButtonTouchFlag = true;
                }
            }

            // Every press closes all popups, even in moving mode.
            UIController.AllPopUpClose();
        }
        else if (fingerOption == TouchPhase.Moved) {
                m_SlideTouchNowPos = m_TouchAssistCamera.ScreenToWorldPoint(inputPosition);

                // For example, a press at (0,0) followed by a move to (0.2,0.25) gives a distance
                // of about 0.32, so the gesture becomes an area drag and the tap is cancelled.
                if (Vector2.Distance(m_SlideTouchBeganPos, m_SlideTouchNowPos) > 0.3f) {
                    m_ObjTouchFlag = false;
                    m_AreaTapMoveFlag = true;
                    m_Deltatime = 0.0f;
                }
        }
        else if (fingerOption == TouchPhase.Ended || m_MoveGameObjectBeganFlag) {
            m_MoveGameObjectBeganFlag = false;

            //移動でなく、タップなら
            if (m_ObjTouchFlag && !m_MovingModeFlag && m_HitObj != null)
            {
                // This block is reached only when the press chose an object and no slide of more
                // than 0.3 cleared m_ObjTouchFlag.
                ShipController sc = m_HitObj.GetComponent<ShipController>();
                if(sc != null) { sc.OnPushShip(); }

                if (IsObjectDecoParts(m_HitObj) == true)
                {
                    // IsObjectDecoParts returned true only because an ObjectManager exists, so gOM
                    // is not null here.
                    ObjectManager gOM = m_HitObj.GetComponent<ObjectManager>();
                    SoundManager.GetInstance().Play(SoundManager.SE.CommonTap, -1);
                    gOM.m_BlinkColorFlag = false;
                    gOM.m_StartLifting = false;
                    gOM.RemoveBlink();
                    gOM.SetDefaultScale();
                    _TapDecoparts(gOM);                        
                }

                // Cat food is checked separately, so a decoration that also carries CatFood gets
                // both reactions.
                CatFood cf = m_HitObj.GetComponent<CatFood>();
                if ( cf != null ) {
                    cf.Tap();
                }
            }
        }
    }

    /// <summary>
    /// Handles input in the fishing scene. On top of the tap handling it adds area selection,
    /// on-game buttons, a long-hold lift into moving mode, and the end of moving mode on release.
    /// </summary>
    public void CheckMoveGameObjInFishing()
    {
        Vector3 inputPosition = Vector3.zero;
        TouchPhase fingerOption = TouchPhase.Canceled;

        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            inputPosition = touch.position;
            fingerOption = Input.GetTouch( 0 ).phase;
        }
        else if (Input.GetMouseButtonDown(0)) {
            fingerOption = TouchPhase.Began;
            m_PrevInputPosition = Input.mousePosition;
        }
        // マウスの位置が変わらず左クリック押しっぱなし
        else if (m_PrevInputPosition == Input.mousePosition && Input.GetMouseButton(0)) {
            fingerOption = TouchPhase.Stationary;
            inputPosition = Input.mousePosition;
        }
        // マウスの位置が変わる左クリック押しっぱなし
        else if (m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0)) {
            fingerOption = TouchPhase.Moved;
            inputPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0)) {
            fingerOption = TouchPhase.Ended;
            inputPosition = Input.mousePosition;
        }

        if (fingerOption == TouchPhase.Began) {
            if (Input.touchCount > 0) {
                m_PrevInputPosition = inputPosition;
                m_MoveGameObjectBeganFlag = true;
            }
            m_SlideTouchBeganPos = m_TouchAssistCamera.ScreenToWorldPoint(m_PrevInputPosition);
            m_CameraTouchBeganPos = m_GameCamera.transform.position;
            m_TouchMoveCount = 0;
            m_Reverb_X = 0.0f;
            m_Reverb_Y = 0.0f;
            m_ObjTouchFlag = false;
            m_AreaTapMoveFlag = false;
            m_OthersTouchFlag = true;
            m_StartHarvest = false;
            m_SelectOrderCat = false;
            m_Deltatime = 0.0f;

            // Unlike the island handler, this flag is set by the first accepted hit.
            bool oneFlag = false; //結局一番カメラに近いゲームオブジェクトだけ「サワ」しなければならない。

            if (m_MovingModeFlag == false) {
                //ターゲット取得
                Ray ray = m_GameCamera.ScreenPointToRay(m_PrevInputPosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits) {
                    ObjectManager oM = hit.transform.GetComponent<ObjectManager>();

                    if (hit.transform.tag == "GameObject" || hit.transform.tag == "OrderChara" || hit.transform.tag == "NonColorChangGameObject") {
                        // After the first acceptance, only hits without an ObjectManager can
                        // replace m_HitObj; the alpha check no longer admits anything.
                        if ((TextureAlphaCheck(hit) == true && oneFlag == false) || oM == null) {
                            if (UnImportantBoxColliderCheck(hit, hits)) {
                                oneFlag = true;

                                if (m_OldHitObj != m_HitObj) {
                                    m_OldHitObj = m_HitObj;
                                }

                                //初タッチなら、現在のゲームオブジェクトをタッチされたものとする。
                                if (m_HitObj != hit.transform.gameObject) {
                                    m_HitObj = hit.transform.gameObject;
                                }

                                // The Focus child of the previously chosen object is hidden so
                                // that only the new target shows it.
                                if (m_OldHitObj != null) {
                                    //前タッチしたゲームオブジェクトを黒塗りを消す。
                                    Transform decoTransform = m_OldHitObj.transform.FindChild("Focus");
                                    if (decoTransform != null && m_MovingModeFlag == false) {
                                        decoTransform.gameObject.SetActive(false);
                                    }
                                }

                                // Pressing on the object that is already being moved marks it as
                                // grabbed again.
                                if ((m_MovingObjInfo != null) && m_HitObj == m_MovingObjInfo) {
                                    m_MovingObjFlag = true;
                                }
                                m_ObjTouchFlag = true;
                                m_ObjButtonTouchFlag = true;
                            }
                        }
                    }
                    else if (hit.transform.tag == "AreaCollider" || hit.transform.tag == "AreaObstacleCollider") {
                        // The loop continues over all hits, so the last area-tagged hit decides
                        // the result. An obstacle collider clears both the area object and the
                        // flag.
                        m_AreaObject = hit.transform.gameObject;
                        m_AreaFlag = true;
                        if (hit.transform.tag == "AreaObstacleCollider") {
                            m_AreaObject = null;
                            m_AreaFlag = false;
                        }
                    }

                    // Buttons of the Begin type fire on press whatever their tag, and they fire
                    // even if an object was also chosen.
                    ButtonOnGame button = hit.transform.GetComponent<ButtonOnGame>();
                    if (button != null && button.touchType == ButtonOnGame.TouchType.Begin) {
                        button.Touch( inputPosition );
                    }
                }
            }
            //動かしモードの時はターゲット取得をオブジェクト限定に変更した。
            else {
                // In moving mode only the nearest hit is tested, and only to see whether the press
                // landed on the object being moved.
                Ray ray = m_GameCamera.ScreenPointToRay(m_PrevInputPosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    ObjectManager oM = hit.transform.GetComponent<ObjectManager>();

                    if (hit.transform.tag == "GameObject" || hit.transform.tag == "OrderChara" || hit.transform.tag == "NonColorChangGameObject") {
                        if (TextureAlphaCheck(hit) == true || oM == null) {
                            if ((m_MovingObjInfo != null) && hit.transform.gameObject == m_MovingObjInfo) {
                                m_MovingObjFlag = true;
                                m_ObjTouchFlag = true;
                            }
                        }
                    }
                }
            }

            UIController.AllPopUpClose();
        }
        else if (fingerOption == TouchPhase.Moved) {
                m_SlideTouchNowPos = m_TouchAssistCamera.ScreenToWorldPoint(inputPosition);

                //改造モード（通常フィールド表示等）だったら、オブジェクト動かし判定をする。
                if (m_MovingModeFlag == false) {

                    //動かし条件
                    Ray ray = m_GameCamera.ScreenPointToRay(inputPosition);
                    // The ray is cast at the current pointer position, so the lift timer advances
                    // only while the pointer is still over m_HitObj.
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    foreach (RaycastHit hit in hits) {

                        if (m_HitObj == hit.transform.gameObject) {

                            ObjectManager oM = null;
                            if (m_HitObj != null) {
                                oM = m_HitObj.GetComponent<ObjectManager>();
                            }

                            if (hit.transform.tag == "GameObject" || hit.transform.tag == "NonColorChangGameObject") {
                                if (oM != null && oM.m_MoveObjectFlag && m_StartHarvest == false && m_SelectOrderCat == false) {
                                    // Time accumulates only on Moved calls. A touch reported as
                                    // Stationary does not advance the lift timer.
                                    m_Deltatime += Time.deltaTime;
                                    //動かし解禁になったかのフラグ
                                    if (!PlayerController.IsMoveModeActived())
                                    {
                                        // If moving is not unlocked, the timer is held at zero and
                                        // lifting can never start.
                                        m_Deltatime = 0.0f;
                                    }
                                    // Once the timer passes START_LIFTUP_TIME_SEC, the touched
                                    // object becomes m_MovingObjInfo and moving mode starts.
                                    // Popups close and the move assist opens at the object's
                                    // position.
                                    if (m_Deltatime > START_LIFTUP_TIME_SEC) {
                                        m_MovingObjInfo = m_HitObj;
                                        m_MovingModeFlag = true;
                                        m_MovingObjFlag = true;
                                        m_OthersTouchFlag = false;

                                        UIController.AllPopUpClose();

                                        ColliderChange(oM, true);
                                        //動かしモードスタート
                                        if (m_HitObj != null) {
                                            oM.IsLifted();
                                            oM.m_IsBlink = true;

                                            Transform tran = m_HitObj.transform.FindChild("Focus");
                                            if (tran != null) {
                                                tran.gameObject.SetActive(false);
                                            }

                                            MapController.SetObjectType(oM.m_MapId, m_HitObj.GetComponent<ObjectManager>().EdgeLength(), -1, oM, string.Empty, ItemList.NONE, false);
                                            m_CanPutFlag = true;

                                            int diamondSide = GameController.GetDiamondSide(m_HitObjectItem);
                                            OpenObjectMoveAssist(
                                                m_MovingObjInfo.transform.position,
                                                diamondSide,
                                                m_MovingObjInfo,
                                                m_PurchaseFlag
                                            );

                                            // The map id from before the lift is saved alongside
                                            // the live one.
                                            oM.m_OldMapId = oM.m_MapId;

                                            // The static field shares the lifted object with other
                                            // code through ObjectManager.
                                            ObjectManager.m_MovingObject = oM;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            // This check runs after the lift timer. Once the slide passes 0.3 world units it
            // resets m_Deltatime on every Moved call outside moving mode, so a slide that long
            // keeps lifting from starting.
            if ( Vector2.Distance(m_SlideTouchBeganPos, m_SlideTouchNowPos) > 0.3f && m_StartHarvest == false && m_SelectOrderCat == false) {

                    if (m_MovingModeFlag == false) {
                        //物の色化を消す
                        if (m_HitObj != null && m_ObjTouchFlag) {
                            ObjectManager hitObjectManager = m_HitObj.GetComponent<ObjectManager>();
                            if (hitObjectManager != null) {
                                hitObjectManager.m_StartLifting = false;
                                hitObjectManager.TapWhite();
                                hitObjectManager.SetDefaultScale();
                            }
                        }
                        m_ObjTouchFlag = false;
                        m_AreaTapMoveFlag = true;
                        m_Deltatime = 0.0f;
                    }
                    else {
                        // In moving mode a slide does not cancel anything; it only clears
                        // m_OthersTouchFlag.
                        m_OthersTouchFlag = false;
                    }
                }
        }
        else if (fingerOption == TouchPhase.Ended || m_MoveGameObjectBeganFlag) {
            m_MoveGameObjectBeganFlag = false;

            //移動でなく、タップなら
             if (m_ObjTouchFlag && !m_MovingModeFlag && m_HitObj != null) {
                Vector3 hitObjScreenPos = m_GameCamera.WorldToScreenPoint(m_HitObj.transform.position);
                Vector3 hitObjPopPos = m_UICamera.ScreenToWorldPoint(hitObjScreenPos);

                UIController.AllPopUpClose();
                if (m_StartHarvest == false) {
                    // The camera is not re-aimed while a harvest is in progress.
                    GameController.SetCameraPositionDiff(m_HitObj.transform.position, m_HitObj.transform);
                }

                //釣りゲーム
                FacilityCharaManager fCM = m_HitObj.GetComponent<FacilityCharaManager>();
                // The tap is forwarded to the parent facility only when the touched character has
                // one.
                if (fCM != null && fCM.GetParentFacility() != null) {
                    fCM.GetParentFacility().OnTap();
                    SoundManager.GetInstance().Play(SoundManager.SE.CommonTap, -1);
                }

                if ( m_HitObj.name == "Bg_Wavegradetion" ) {
                    // タップしたところに波紋を作る
                    CreateRipple( m_HitObj.transform, m_GameCamera.ScreenToWorldPoint( inputPosition ), true );
                }
                // ButtonCheck runs at most once per press, because the press sets the flag and
                // this line consumes it.
                if (m_ObjButtonTouchFlag) {
                    m_ObjButtonTouchFlag = false;
                    ButtonCheck(m_HitObj, "EndedObj");
                }

                ObjectManager oM = m_HitObj.GetComponent<ObjectManager>();
                exSprite spriteButton = m_HitObj.transform.GetComponent<exSprite>();
                
                if (oM != null && m_ObjTouchFlag)
                {
                    // The tap sound plays only for DECORATION items that are not mid-lift. Other
                    // shop types are reset silently.
                    if (oM.m_StartLifting == false && GameController.sInstance.m_ItemList.Param[oM.m_ObjectType].ShopType == ShopType.DECORATION) {
                        SoundManager.GetInstance().Play(SoundManager.SE.CommonTap, -1);
                    }
                    oM.m_BlinkColorFlag = false;
                    oM.m_StartLifting = false;
                    oM.RemoveBlink();
                    oM.SetDefaultScale();

                    // Only objects that have a DecopartsManager are also moved back to their
                    // default position.
                    if ( oM.GetComponent<DecopartsManager>() != null ) {
                        oM.SetDefaultPosition();
                    }
                    _TapDecoparts(oM);
                }
                else if (spriteButton != null) {
                        // For sprites without an ObjectManager, a tap restores their color to
                        // white.
                        if (m_ObjTouchFlag) {
                            spriteButton.color = Color.white;
                        }
                }

                ButtonOnGame button = m_HitObj.GetComponent<ButtonOnGame>();
                // Buttons of the Ended type fire only on a genuine tap, unlike the Begin type,
                // which fires on press.
                if ( button != null && button.touchType == ButtonOnGame.TouchType.Ended ) {
                    button.Touch( inputPosition );
                }
            }

            // This runs on every release, tap or drag, unless the decide button was pushed, so
            // lifted objects are dropped out of moving mode here.
            if (!m_PushDisideButtonFlag) {
                MovingModeEnd(false);
            }

            // Clearing these prevents a later Moved call from reusing this press's target flag or
            // lift timer.
            m_ObjTouchFlag = false;
            m_Deltatime = 0.0f;
        }
    }

    /// <summary>
    /// ゲームオブジェクトのショップタイプがデコレーション系ならTRUEを返す
    /// </summary>
    private bool IsObjectDecoParts(GameObject _object)
    {
        // The item table is indexed by m_ObjectType. DECORATION, SEASON and NONSEASON count as
        // decorations, and an object without an ObjectManager gives false.
        ObjectManager om = _object.GetComponent<ObjectManager>();
        if (om != null)
        {
            ShopType shopType = GameController.sInstance.m_ItemList.Param[om.m_ObjectType].ShopType;
            if (shopType == ShopType.DECORATION || shopType == ShopType.SEASON || shopType == ShopType.NONSEASON)
            {
                return true;
            }
        }
        return false;
    }
}
