/*
 * CheckMoveUIObj reads one pointer per call, from the first touch or else the left mouse button,
 * and turns it into a TouchPhase that drives dragging a UI tool icon onto a world object. On Began
 * it raycasts through the UI camera to pick an icon, plain UI element or button. While the pointer
 * is held, the picked icon follows it. On release, the dropped item is applied to whichever
 * manager component the object in m_HitObj carries, and the shared drag flags are reset. Fields
 * such as m_PrevInputPosition, m_MoveUITouchBeganPos, m_MoveUIBeganPos, m_HitUI and m_OldHitUI
 * carry the gesture across calls. CheckNearPoint snaps a point to the closest map grid point, and
 * _PlayDecopartsTapAnime plays tap clips on a decoration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class TouchController : MonoBehaviour
{
	#region Functions

	//汎用
	public void CheckMoveUIObj()
	{
		// Zero position and Canceled mean no pointer event this call. Only the release branch can
		// then run, and only while m_MoveUIObjectBeganFlag is still set from Began.
		Vector3 vTouchPos = Vector3.zero;
		TouchPhase eState = TouchPhase.Canceled;

		// A touch overrides the mouse, and only the first touch is read.
		if (Input.touchCount > 0)
		{
			vTouchPos = Input.GetTouch(0).position;
			eState = Input.GetTouch(0).phase;
		}
		else
		{
			// The mouse phase is derived by comparing against m_PrevInputPosition, which this
			// block updates only on button down. A held button therefore counts as Moved whenever
			// the pointer is away from the press point, and as Stationary only exactly on it.
			if(Input.GetMouseButtonDown(0))
			{
				eState = TouchPhase.Began;
				m_PrevInputPosition = Input.mousePosition;
			}
			else if(m_PrevInputPosition == Input.mousePosition && Input.GetMouseButton(0))
			{
				eState = TouchPhase.Stationary;
				vTouchPos = Input.mousePosition;
			}
			else if(m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0))
			{
				eState = TouchPhase.Moved;
				vTouchPos = Input.mousePosition;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				// vTouchPos stays zero here, and the release branch never reads it.
				eState = TouchPhase.Ended;
			}
		}

		if(eState == TouchPhase.Began)
		{
			// This flag lets the release branch run once even if no Ended phase ever arrives, for
			// example when a touch is cancelled.
			m_MoveUIObjectBeganFlag = true;

			m_TouchMoveCount = 0;
			m_Reverb_X = 0.0f;
			m_Reverb_Y = 0.0f;

			m_TouchingFlag = true;

			CapsulePos1 = Vector3.zero;
			GameController.TouchCameraMoveReset();

			// For a touch the press position is stored here. The mouse stored it on button down,
			// so from this point m_PrevInputPosition holds the press point for both.
			if( Input.touchCount > 0 )
			{
				m_PrevInputPosition = vTouchPos;
			}

			// The UI-world press point becomes the origin that later pointer positions are
			// subtracted from.
			m_MoveUITouchBeganPos = m_UICamera.ScreenToWorldPoint( m_PrevInputPosition );

			Ray ray = m_UICamera.ScreenPointToRay( m_PrevInputPosition );
			RaycastHit hit;
			// The hit object's tag chooses the role. UIObject is a draggable icon; UI, Scroller
			// and ShutterItem are plain touches; Button gets press notifications.
			if( Physics.Raycast(ray, out hit) )
			{
				if( hit.transform.tag == "UIObject" )
				{
					m_MoveUIFlag = true;
					m_HitUI = hit.transform.gameObject;
					// The icon's start localPosition is where most drop outcomes put it back.
					m_MoveUIBeganPos = m_HitUI.transform.localPosition;

					m_HitUI.GetComponent<Animation>().Play("SelectObjectAnimation");

					// The tap sound depends on the icon's GameObject name: PICKAX, BASKET, or the
					// default popup sound.
					switch(hit.transform.name)
					{
						case "PICKAX":
							EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.SickleTap);
							break;
						case "BASKET":
							EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.DrumTap);
							break;
						default:
							EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.PopUpTap);
							break;
					}

					TutorialController.OnTapPopupItem(hit.transform.name);
				}
				else if( hit.transform.tag == "UI" || hit.transform.tag == "Scroller" || hit.transform.tag == "ShutterItem" )
				{
					m_UITouchFlag = true;
					// The shutter manager is looked up on the hit object's parent, and when
					// present it is switched to OPEN.
					ShutterParentManager counter = hit.transform.parent.GetComponent<ShutterParentManager>();
					if( counter != null )
					{
						counter.m_ShutterState = ShutterParentManager.ShutterState.OPEN;
					}
				}
				else if( hit.transform.tag == "Button" )
				{
					m_UITouchFlag = true;
					ButtonCheck(hit.transform.gameObject, "Began");
					// The pressed button is remembered so later Moved or Ended notices reach the
					// same object.
					m_OldHitUI = hit.transform.gameObject;
				}
			}
		}
		else if( eState == TouchPhase.Stationary )
		{
			// The icon follows the pointer as the start local position plus the UI-world pointer
			// delta, with CAMERA_Y_OFFSET added to y. Example: press at (1,2), now (3,5), start
			// (10,10,z) gives (12, 13 + offset, z).
			m_MoveUITouchNowPos = m_UICamera.ScreenToWorldPoint( vTouchPos );
			Vector3 sub = m_MoveUITouchNowPos - m_MoveUITouchBeganPos;

			float posX = sub.x + m_MoveUIBeganPos.x;
			float posY = sub.y + m_MoveUIBeganPos.y + CAMERA_Y_OFFSET;

			if( m_HitUI != null )
			{
				m_HitUI.transform.localPosition = new Vector3(posX, posY, m_MoveUIBeganPos.z);
			}
		}
		else if( eState == TouchPhase.Moved )
		{
			// The position update is the same as for Stationary, plus a check whether the pointer
			// has left the pressed button.
			m_MoveUITouchNowPos = m_UICamera.ScreenToWorldPoint( vTouchPos );
			Vector3 sub = m_MoveUITouchNowPos - m_MoveUITouchBeganPos;

			float posX = sub.x + m_MoveUIBeganPos.x;
			float posY = sub.y + m_MoveUIBeganPos.y + CAMERA_Y_OFFSET;

			if( m_HitUI != null )
			{
				m_HitUI.transform.localPosition = new Vector3(posX, posY, m_MoveUIBeganPos.z);
			}

			// When the ray now hits a different object or nothing at all, the button gets a single
			// Moved notice and is forgotten, so no Ended notice reaches it on release.
			if(m_OldHitUI)
			{
				Ray ray = m_UICamera.ScreenPointToRay(vTouchPos);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit))
				{
					if(m_OldHitUI != hit.transform.gameObject)
					{
						ButtonCheck(m_OldHitUI, "Moved");
						m_OldHitUI = null;
					}
				}
				else
				{
					ButtonCheck(m_OldHitUI, "Moved");
					m_OldHitUI = null;
				}
			}

			m_IsMoved = true;
		}
		else if(eState == TouchPhase.Ended || m_MoveUIObjectBeganFlag )
		{
			// Clearing the flag first makes the release work run once per press.
			m_MoveUIObjectBeganFlag = false;

			// Drop handling applies only when an icon was being dragged.
			if( m_MoveUIFlag && m_HitUI != null )
			{
				// Without a drop target, the release animation plays only if the icon was moved
				// from its start position.
				if( m_HitObj != null )
				{
					// The components are checked in a fixed order: field, flower bed, tree or
					// obstacle tree, rock, barn, single animal, then explorer. The first one
					// present decides the outcome.
					FieldManager fm = m_HitObj.transform.GetComponent<FieldManager>();
					FlowerBedManager fb = m_HitObj.transform.GetComponent<FlowerBedManager>();
					TreeManager tm = m_HitObj.transform.GetComponent<TreeManager>();
					ObstacleTreeManager otm = m_HitObj.transform.GetComponent<ObstacleTreeManager>();
					RockManager rm = m_HitObj.transform.GetComponent<RockManager>();
					DomesticAnimalManager dam = m_HitObj.GetComponent<DomesticAnimalManager>();
					AnimalManager wm = m_HitObj.GetComponent<AnimalManager>();
					ExplorerManager em = m_HitObj.transform.GetComponent<ExplorerManager>();
					FisheryManager fm2 = m_HitObj.transform.GetComponent<FisheryManager>();

					if(fm != null)
					{
						if(fm.m_State == FieldManager.FieldState.NONE)
						{
							// Enum.Parse requires the icon's name to match an ItemList member
							// exactly, or it throws an ArgumentException.
							ItemList itemId = (ItemList)System.Enum.Parse(typeof(ItemList), m_HitUI.transform.name);

							// A cat already working on this item lets the job go ahead even with
							// no free cat.
							m_AlreadyFarmingFlag = CatController.IsAlreadyWorking(itemId);

							// The Focus marker is hidden on every drop, whatever the outcome.
							Transform objAxis = m_HitObj.transform.FindChild( "Focus" );
							if( objAxis != null )
							{
								objAxis.gameObject.SetActive( false );
							}

							// The item stock is checked before free cats. Whichever dialog opens,
							// or whether the job starts, the popup closes and the icon returns
							// below.
							if(PlayerController.GetItemCount(itemId) < 1)
							{
								UIController.OpenCautionDialogOfEmptyCrops(itemId);
							}
							else if(PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag)
							{
								UIController.OpenCatEmptyDialog();
							}
							else
							{
								GoCat(m_HitObj.transform.name);
								fm.CheckType(m_HitUI.transform.name);

								CreateUseItems(m_HitObj.transform, itemId);
							}

							UIController.HarvestPopUpClose();
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
						}
						else if(fm.m_State != FieldManager.FieldState.NONE)
						{
							Transform objAxis = m_HitObj.transform.FindChild( "Focus" );
							if( objAxis != null )
							{
								objAxis.gameObject.SetActive( false );
							}

							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
							UIController.HarvestPopUpClose();
						}
					}
					else if( fb != null )
					{
						if( fb.m_GrowState == FlowerBedManager.GrowState.NONE )
						{
							// The flower bed follows the field logic, but plants through
							// PlantFlowerSeed and spawns the used item at offset (0, 3.5, -7).
							ItemList itemId = (ItemList)System.Enum.Parse(typeof(ItemList), m_HitUI.transform.name);

							m_AlreadyFarmingFlag = CatController.IsAlreadyWorking(itemId);

							Transform objAxis = m_HitObj.transform.FindChild( "Focus" );
							if( objAxis != null )
							{
								objAxis.gameObject.SetActive( false );
							}
	
							if(PlayerController.GetItemCount(itemId) < 1)
							{
								UIController.OpenCautionDialogOfEmptyFlowerSeed(itemId);
							}
							else if(PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag)
							{
								UIController.OpenCatEmptyDialog();
							}
							else
							{
								GoCat(m_HitObj.transform.name);
								fb.PlantFlowerSeed(m_HitUI.transform.name);

								CreateUseItems(m_HitObj.transform, itemId, new Vector3(0.0f, 3.5f, -7.0f));
							}

							UIController.FlowerBedPopUpClose();
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
						}
						else if(fb.m_GrowState != FlowerBedManager.GrowState.NONE)
						{
							Transform objAxis = m_HitObj.transform.FindChild( "Focus" );
							if( objAxis != null )
							{
								objAxis.gameObject.SetActive( false );
							}

							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
							UIController.FlowerBedPopUpClose();
						}
					}
					else if( tm != null || otm != null )
					{
						// m_CutTreeFlag is set here and cleared again at the end of this release
						// handling, together with the other gesture flags.
						if( m_HitUI.transform.name == "AX" && !m_FruitTouchFlag && !m_CutTreeFlag )
						{
							m_CutTreeFlag = true;
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");

							// 木の伐採
							if(PlayerController.GetItemCount(ItemList.AX) > 0 && PlayerController.GetFreeCatCount() > 0)
							{
								// An ordinary tree is felled only in the DIE state. Its state goes
								// to NONE, its MeshCollider and collider auto-resize are switched
								// off, and one axe is consumed.
								if( otm == null )
								{
									// 伐採
									if( tm.m_State == TreeManager.TreeState.DIE )
									{
										tm.m_State = TreeManager.TreeState.NONE;
										MeshCollider cd2 = tm.GetComponent<MeshCollider>();
										if( cd2 != null )
										{
											cd2.enabled = false;
											exCollisionHelper helper = tm.GetComponent<exCollisionHelper>();
											if( helper != null )
											{
												helper.autoResizeCollision = false;
											}
										}

										GoCat("TREEDESTROY");

										CreateUseItems(m_HitObj.transform, ItemList.AX);

										// Adding -1 spends one axe.
										PlayerController.AddItemCount(ItemList.AX, -1);
										m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
										m_HitUI.transform.localPosition = m_MoveUIBeganPos;

										UIController.AXPopUpClose();
									}
								}
								else if( otm != null )
								{
									// An obstacle tree is felled only while its collider is still
									// enabled, so dropping on an already-felled one does nothing.
									MeshCollider cd2 = otm.GetComponent<MeshCollider>();
									if( cd2 != null && cd2.enabled == true )
									{
										cd2.enabled = false;
										exCollisionHelper helper = otm.GetComponent<exCollisionHelper>();
										if( helper != null )
										{
											helper.autoResizeCollision = false;
										}
										CreateUseItems(m_HitObj.transform, ItemList.AX);
										PlayerController.AddItemCount(ItemList.AX, -1);

										GoCat("TREEDESTROY");
										m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
										m_HitUI.transform.localPosition = m_MoveUIBeganPos;

										UIController.AXPopUpClose();
									}
								}
							}
							else if(PlayerController.GetItemCount(ItemList.AX) < 1)
							{
								// The shortage dialog receives the missing tool as an int under
								// the key ItemId.
								Dictionary<string, int> content = new Dictionary<string, int>{{"ItemId", (int)ItemList.AX}};
								UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_TOOL, content);

								m_UITouchFlag = false;
								m_TouchableFlag = false;
								m_MoveUIFlag = false;

								m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
								m_HitUI.transform.localPosition = m_MoveUIBeganPos;

								UIController.AXPopUpClose();
							}
							else if(PlayerController.GetFreeCatCount() < 1)
							{
								// m_HitUI is nulled in this path, so the Detail-child cleanup at
								// the end skips this icon.
								UIController.OpenCatEmptyDialog();
								m_HitUI.transform.localPosition = m_MoveUIBeganPos;
								m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");

								m_UITouchFlag = false;
								m_TouchableFlag = false;
								m_MoveUIFlag = false;
								UIController.AXPopUpClose();

								if( m_HitUI != null )
								{
									m_HitUI = null;
								}
								if (!Property.release)
								{
									Debug.Log ("Free cat is not enough!!");
								}
							}
						}
						else if(tm != null && m_HitUI.transform.name == "WateringCan") // 成長アイテムを実らせるフラグ
						{

							// This branch runs only when tm is set, so a watering can dropped on an
							// obstacle-only tree (otm set, tm null) does not reach it.
							if(PlayerController.GetFreeCatCount() > 0 || CatController.IsAlreadyWorking((ItemList)tm.m_GrowItem) ) // アイテムを実らせる
							{
								// Growth starts only from the WAIT or NONE tree states.
								if( tm.m_State == TreeManager.TreeState.WAIT || tm.m_State == TreeManager.TreeState.NONE )
								{
									tm.SetGrowStart();
									m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
									m_HitUI.transform.localPosition = m_MoveUIBeganPos;

									UIController.TreePopUpClose();
								}
							}
							else
							{
								// Reached only with no free cat and no cat already busy on this
								// tree's grow item.
								UIController.OpenCatEmptyDialog();
								m_HitUI.transform.localPosition = m_MoveUIBeganPos;
								m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");

								m_UITouchFlag = false;
								m_TouchableFlag = false;
								m_MoveUIFlag = false;
								UIController.TreePopUpClose();

								if( m_HitUI != null )
								{
									m_HitUI = null;
								}
								if (!Property.release)
								{
									Debug.Log ("Free cat is not enough!!");
								}
							}
						}
						else if( m_FruitTouchFlag ) // アイテムを実らせる
						{
							// A fruit-tap drop closes the popup and returns the icon without
							// playing the release animation.
							m_FruitTouchFlag = false;
							UIController.TreePopUpClose();
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
						}
					}
					else if(rm != null)
					{
						// Only the PICKAX icon reacts to a rock. The icon is returned at once,
						// before any checks.
						if(m_HitUI.transform.name == "PICKAX")
						{
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");

							// Only a rock in the NORMAL state can be broken. On success one pickax
							// is spent, the rock is told to destroy itself, and a cat is sent to
							// it.
							if(rm.GetState() == RockManager.State.NORMAL)
							{
								if(PlayerController.GetItemCount(ItemList.PICKAX) > 0 && PlayerController.GetFreeCatCount() > 0)
								{
									PlayerController.AddItemCount(ItemList.PICKAX, -1);
									rm.SetDestroy();
									GoCat(rm.name);
									CreateUseTool(m_HitObj.transform, "pickax");

									m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
									m_HitUI.transform.localPosition = m_MoveUIBeganPos;

									UIController.PickaxPopUpClose();
								}
								else if(PlayerController.GetItemCount(ItemList.PICKAX) < 1)
								{
									Dictionary<string, int> content = new Dictionary<string, int>{{"ItemId", (int)ItemList.PICKAX}};
									UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_TOOL, content);

									m_UITouchFlag = false;
									m_TouchableFlag = false;
									m_MoveUIFlag = false;

									m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
									m_HitUI.transform.localPosition = m_MoveUIBeganPos;

									UIController.PickaxPopUpClose();
								}
								else if(PlayerController.GetFreeCatCount() < 1)
								{
									UIController.OpenCatEmptyDialog();
									m_HitUI.transform.localPosition = m_MoveUIBeganPos;
									m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");

									m_UITouchFlag = false;
									m_TouchableFlag = false;
									m_MoveUIFlag = false;
									UIController.PickaxPopUpClose();

									if( m_HitUI != null )
									{
										m_HitUI = null;
									}
									if (!Property.release)
									{
										Debug.Log ("Free cat is not enough!!");
									}
								}
							}
						}
					}
					else if( dam != null ) //家畜小屋のドラッグ完了地点
					{
						// With m_CareAnimalFlag set, this per-barn care is skipped and the
						// care-animal block after the drop handling takes over.
						AnimalManager select = null;
						if (!m_CareAnimalFlag)
						{
							// The barn's product picks the feed: EGG uses WHEAT, HONEY uses
							// ASTRAGALUS, MILK uses CORN and PORK uses CARROT. Any other product
							// leaves the feed at NONE.
							ItemList growItem = (ItemList)dam.m_GrowItem;
							ItemList careItem = ItemList.NONE;
							switch (growItem) {
							case ItemList.EGG:
								careItem = ItemList.WHEAT;
								break;
							case ItemList.HONEY:
								careItem = ItemList.ASTRAGALUS;
								break;
							case ItemList.MILK:
								careItem = ItemList.CORN;
								break;
							case ItemList.PORK:
								careItem = ItemList.CARROT;
								break;
							}

							// The busy check here is made against the barn object, not an item.
							m_AlreadyAimalCareFlag = CatController.IsAlreadyWorking (dam.gameObject);

							if (PlayerController.GetItemCount (careItem) < 1) {
								UIController.OpenCautionDialogOfEmptyCrops (careItem);
							} else if (PlayerController.GetFreeCatCount () < 1 && !m_AlreadyAimalCareFlag) {
								UIController.OpenCatEmptyDialog ();
							} else {
								//1.ネコが発生して
								//2.アニメーションの中からアクティブで未使用のアニメーションまで移動して
								foreach (Transform ga in dam.m_AnimalsObject.transform) {
									AnimalManager an = ga.GetComponent<AnimalManager> ();
									if (an != null && an.gameObject.activeSelf && an.m_State == AnimalManager.AnimalState.NONE && an.CheckType (careItem.ToString())) {
										CreateUseItems(an.transform, careItem, new Vector3 (1f, 3f, -1f));
										select =  an;
										GoCat (select.name);
										break;
									}
								}
							}
						}

						// Barn drops park the icon at a fixed UI position instead of its start
						// position.
						m_HitUI.transform.localPosition = new Vector3 (-110.0f, 110.0f, -1.0f);
						m_HitUI.GetComponent<Animation> ().Play ("ReleaseObjectAnimation");

						// 残り時間表示
						if (select != null) {
							// The meter position is found by projecting the animal to the screen
							// with the game camera, then back into UI-world space with the UI
							// camera, with z fixed at -50.
							var pos = select.transform.position;
							var scrnPos = m_GameCamera.WorldToScreenPoint (pos);
							var scrn2dPos = m_UICamera.ScreenToWorldPoint (scrnPos);
							var pos2 = new Vector3 (scrn2dPos.x, scrn2dPos.y, -50.0f);
							UIController.GrowMeterActiveOn (select, pos2, select.m_State.ToString ());
						} 
					}
					else if( wm != null ) //内部処理は家畜小屋と全く同じ
					{
						// A drop on a single animal works through its parent's barn, so the
						// selected animal is the first matching sibling and not necessarily the
						// one under the pointer.
						dam = wm.m_Parent.GetComponent<DomesticAnimalManager>();
						AnimalManager select = null;
						if (!m_CareAnimalFlag)
						{
							ItemList growItem = (ItemList)dam.m_GrowItem;
							ItemList careItem = ItemList.NONE;
							switch (growItem) {
							case ItemList.EGG:
								careItem = ItemList.WHEAT;
								break;
							case ItemList.HONEY:
								careItem = ItemList.ASTRAGALUS;
								break;
							case ItemList.MILK:
								careItem = ItemList.CORN;
								break;
							case ItemList.PORK:
								careItem = ItemList.CARROT;
								break;
							}

							m_AlreadyAimalCareFlag = CatController.IsAlreadyWorking (dam.gameObject);

							if (PlayerController.GetItemCount (careItem) < 1) {
								UIController.OpenCautionDialogOfEmptyCrops (careItem);
							} else if (PlayerController.GetFreeCatCount () < 1 && !m_AlreadyAimalCareFlag) {
								UIController.OpenCatEmptyDialog ();
							} else {
								//2.アニメーションの中からアクティブで未使用のアニメーションまで移動して
								foreach (Transform ga in dam.m_AnimalsObject.transform) {
									AnimalManager an = ga.GetComponent<AnimalManager> ();
									if (an != null && an.gameObject.activeSelf && an.m_State == AnimalManager.AnimalState.NONE && an.CheckType (careItem.ToString())) {
										CreateUseItems(an.transform, careItem, new Vector3 (1f, 3f, -1f));
										select = an;
										GoCat (select.name);
										break;
									}
								}
							}
							// Unlike the barn branch, the icon reset and meter run here only when
							// m_CareAnimalFlag is false.
							m_HitUI.transform.localPosition = new Vector3 (-110.0f, 110.0f, -1.0f);
							m_HitUI.GetComponent<Animation> ().Play ("ReleaseObjectAnimation");

							if (select != null) {
								var pos = select.transform.position;
								var scrnPos = m_GameCamera.WorldToScreenPoint (pos);
								var scrn2dPos = m_UICamera.ScreenToWorldPoint (scrnPos);
								var pos2 = new Vector3 (scrn2dPos.x, scrn2dPos.y, -50.0f);
								UIController.GrowMeterActiveOn (select, pos2, select.m_State.ToString ());
							}
						}
					}
					else if( em != null )
					{
						// Exploring needs an idle explorer with no cat working. Unlike fields, an
						// already busy cat gives no exemption from the free-cat check.
						if( em.m_ExplorerState == ExplorerManager.ExplorerState.NONE && !em.IsWorkingCat )
						{
							ItemList itemId = (ItemList)System.Enum.Parse(typeof(ItemList), m_HitUI.transform.name);

							if(PlayerController.GetItemCount(itemId) < 1)
							{
								UIController.OpenCautionDialogOfEmptyExplorerScoop(itemId);
							}
							else if(PlayerController.GetFreeCatCount() < 1)
							{
								UIController.OpenCatEmptyDialog();
							}
							else
							{
								GoCat(m_HitObj.transform.name);
								em.StartExploring(m_HitUI.transform.name);

								CreateUseItems(m_HitObj.transform, itemId, new Vector3(0.0f, 3.5f, -7.0f));
							}

							UIController.ExplorerPopUpClose();
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
						}
						else if( em.m_ExplorerState == ExplorerManager.ExplorerState.FINISH && Singleton<DialogManager>.I.ForefrontPanel == null )
						{
							// A finished expedition is collected only when no dialog panel is in
							// front.
							em.OnTap();
						}
						else
						{
							// Any other state, also a run the drag over the cave has just started (CheckTouchObj):
							// the icon goes back and the popup closes.
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
							UIController.ExplorerPopUpClose();
						}
					}
				}
				else
				{
					if( m_HitUI.transform.localPosition != m_MoveUIBeganPos )
					{
						m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
					}
				}
			}

            // Seed drops flagged by m_SeedsFlag or m_IsFlowerBedSeed also send a cat to the
            // target. Both flags are cleared below.
            if (m_SeedsFlag || m_IsFlowerBedSeed)
            {
                GoCat(m_HitObj.transform.name);
            }
	
			// 動物のお世話はここです
			if(m_CareAnimalFlag)
			{
				// The care-animal flag sends a cat to the target, parks the icon at the fixed barn
				// position, closes the animal popup and shows the meter for the last animal hit.
				GoCat(m_HitObj.transform.name);

				if( m_HitUI != null )
				{
					m_HitUI.transform.localPosition = new Vector3(-110.0f, 110.0f, -1.0f);
				}

				UIController.AnimalPopUpClose();

				if( m_LastHitAnimal != null )
				{
					AnimalManager am = m_LastHitAnimal.GetComponent<AnimalManager>();

					if( am != null )
					{
						var pos = am.transform.position;
						var scrnPos = m_GameCamera.WorldToScreenPoint(pos);
						var scrn2dPos = m_UICamera.ScreenToWorldPoint(scrnPos);
						var pos2 = new Vector3(scrn2dPos.x, scrn2dPos.y, -50.0f);
						UIController.GrowMeterActiveOn(am, pos2, am.m_State.ToString());
					}

					m_LastHitAnimal = null;
				}
			}

			// The per-gesture flags are reset so the next Began starts clean.
			m_UITouchFlag = false;
			m_MoveUIFlag = false;
            m_SeedsFlag = false;
            m_IsFlowerBedSeed = false;
			m_CutTreeFlag = false;
			m_CareAnimalFlag = false;
			
			if(m_OldHitUI != null)
			{
				// The button still held under the pointer gets its Ended notice here, since Moved
				// clears any button the pointer left.
				ButtonCheck(m_OldHitUI, "Ended");
				m_OldHitUI = null;
			}

			if( m_HitUI != null )
			{
				// Any Detail child of the released icon is hidden before the reference is dropped.
				foreach(Transform t in m_HitUI.transform)
				{
					if( t != null && t.name == "Detail" )
					{
						t.gameObject.SetActive(false);
					}
				}

				m_HitUI = null;
			}
			m_TouchingFlag = false;
		}
	}

	// タッチを配置場所のグリッドに近づける
	public Vector3 CheckNearPoint(Vector3 touchPoint)
	{
		// Every cell of m_MapGrid is scanned, keeping the point with the smallest squared distance
		// and its index in id. If every cell is skipped, the result is Vector3.zero with id 0. The
		// touch is flattened to z = 0 first.
		id = 0;
		touchPoint = new Vector3(touchPoint.x, touchPoint.y, 0);

		Vector3 ans = Vector3.zero;
		float len = float.MaxValue;

		for(int i=0; i<MapController.m_MapGrid.Length; i++)
		{
			int mapId = -1;
			Vector2Int gridMin = MapController.GetCoordinateByMapId( i );

			// Cells of object type -1005 are never candidates.
			if(MapController.GetGrid(gridMin).m_ObjectType == -1005) // lock
			{
				continue;
			}

			// 以下オブジェクトの位置に当たる部分の判定
			if(GetMovingObject() != null)
			{
				// While an object is being moved, its opposite footprint corner is gridMin +
				// (-length, +length). Example: EdgeLength 3 at cell (5,5) gives corner (3,7). The
				// cell is skipped if that corner is off the map or of type -1005.
				ObjectManager om = GetMovingObject().GetComponent<ObjectManager>();
				int length = om.EdgeLength() - 1;
				Vector2Int gridMax = gridMin + new Vector2Int(-length, length);

				bool isInside2 = MapController.Inside(gridMax);

				if(!isInside2 || MapController.GetGrid(gridMax).m_ObjectType == -1005) // lock
				{
					continue;
				}

				// mapId stays -1 unless an object is being moved.
				mapId = MapController.GetMapId( gridMin );
			}

			float distance = 0.0f;
			// With a negative touch x and a mapId in 0 to 1709, the distance is measured to the
			// point at mapId. Otherwise it is measured to cell i. Either way, the winner stores
			// cell i's point.
			if (touchPoint.x < 0.0f && mapId >= 0 && mapId < 1710)
			{
				Vector3 gridSubDist = touchPoint - MapController.m_MapGrid [mapId].m_MapPoint;
				distance = gridSubDist.sqrMagnitude;
			} else {
				distance = (touchPoint - MapController.m_MapGrid [i].m_MapPoint).sqrMagnitude;
			}

			// The strict comparison keeps the earlier index on ties.
			if(len > distance)
			{
				len = distance;
				ans = MapController.m_MapGrid[i].m_MapPoint;
				id = i;
			}
		}

		return ans;
	}

	// 装飾品タップ時のアニメーションをコントロール
	private void _PlayDecopartsTapAnime(GameObject obj)
	{
		Animation comp = obj.GetComponent<Animation>();
		// A decoration with no Animation, or one already playing, ignores the tap, so repeated
		// taps do not restart the clip.
		if( comp == null || comp.isPlaying ) return;

		string[] animeList = new string[] { "DecopartsTap", "DecopartsTap2" };

		// Each existing clip is played in turn. Animation.Play stops other clips on the same layer
		// by default, so when both clips exist, DecopartsTap2 is the one left playing.
		foreach( string animeName in animeList )
		{
			var clip = comp.GetClip(animeName);
			if( clip == null ) continue;
			comp.Play(animeName);
		}
	}
	#endregion
}
