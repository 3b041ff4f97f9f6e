/*
 * Decides what a tap or a dragged UI item does when it lands on objects in the game world.
 * CheckTouchObj sweeps a capsule from the previous pointer world position to the current one. For
 * each tagged hit, it matches the dragged UI object (m_HitUI) against the drop target (m_HitObj)
 * and sends it to the field, flower bed, animal, explorer, fruit, rock, tree or watering-can
 * logic. Failure paths show a dialog and clear the shared drag flags m_UITouchFlag,
 * m_TouchableFlag and m_MoveUIFlag, which ResetUITouchFlags also clears. ButtonCheck turns
 * touch-phase strings into button callbacks and animations. TextureAlphaCheck and
 * UnImportantBoxColliderCheck filter raycast hits by pixel alpha and by collider type.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TouchController : MonoBehaviour {

	////////////////////////////////////////////////
	//
	// シーン上の全てのタッチに対するコントローラーとなるクラス
	//
	////////////////////////////////////////////////

	/////////////////////////////////
	// デコパーツのタップで行うアニメーション等のUpdate関数の発行
	/////////////////////////////////
	private void _TapDecoparts(ObjectManager obj) {
		// With a DecopartsManager, a part that can be used and is not already animating sends a
		// free cat to it and plays the tap animation if that is enabled. TapAction runs whether or
		// not those checks pass. Without the component, only the tap animation is played.
		DecopartsManager decoParts = obj.GetComponent<DecopartsManager>();
		if(decoParts != null) {
			if(decoParts.CanUsing() && !decoParts.IsPlayingAnimation())	{
				// This is gated by IsPlayingAnimation, so repeated taps during a running animation
				// do not send another cat or restart the animation.
				CatController.GotoFreeCatToDecoparts(obj);
				///////////
				//　アニメーションがくる可能性のあル物体
				//////////
				if(decoParts.IsAnimationEnable()) {
					_PlayDecopartsTapAnime(obj.gameObject);
				}
			}
			//////////
			// アニメーションターゲットの有無に関わらず、タップでの処理を起動させる
			//////////
			decoParts.TapAction();
		} else {
			//////////
			// アニメーションデータだけ発行する場合
			//////////
			_PlayDecopartsTapAnime(obj.gameObject);
		}
		// The pond ripple is checked separately from the DecopartsManager branches, so any tapped
		// object carrying DecoPond ripples.
		if(obj.GetComponent<DecoPond>()!=null){
			obj.GetComponent<DecoPond>().PlayRipple();
		}
	}

	//-------------------------------------------

	public void CheckTouchObj(){
		// Cleared on every call; it becomes true only when a hit in the fallback branch below is
		// the current drop target.
		m_FacilityTouchFlag = false;
		Ray ray = m_GameCamera.ScreenPointToRay(Input.mousePosition);
		// A zero CapsulePos1 is treated as "no previous position": the first call uses the current
		// point for both ends, which makes a sphere cast. Later calls start at the previous call's
		// end point, so the capsule covers the path the pointer swept since the last check.
		if(CapsulePos1==new Vector3(0,0,0)){
			CapsulePos1 = m_GameCamera.ScreenToWorldPoint(Input.mousePosition);
		}else{
			CapsulePos1 = CapsulePos2;
		}
		CapsulePos2 = m_GameCamera.ScreenToWorldPoint(Input.mousePosition);
		// The radius is orthographicSize² / m_PinchMax², so it grows with the square of the zoom.
		// Example: m_PinchMax 10 with orthographicSize 5 gives 25/100 = 0.25; zooming out to size
		// 10 gives 1.0.
		float kr = 1/(Mathf.Pow(m_PinchMax, 2)) * Mathf.Pow(m_GameCamera.orthographicSize, 2);
		// The cast runs along the pointer ray's direction with no distance limit, so every
		// collider along the swept capsule is returned, in no guaranteed order.
		RaycastHit[] hits = Physics.CapsuleCastAll(CapsulePos1, CapsulePos2, kr , ray.direction);

		// Every hit is processed in turn. Only the explicit return paths stop the loop, so one
		// call can plant several fields or trigger several sections.
		foreach (RaycastHit hit in hits) {
			if(hit.transform.tag == "GameObject" || hit.transform.tag == "NonColorChangGameObject")
			{
				//====================
				// コンポーネント群
				//====================
				FieldManager				fieldManager				= hit.transform.GetComponent<FieldManager>();				// 作物の耕し
				// The managers are tested in the order field, flower bed, animal, explorer; an
				// object carrying more than one is handled only by the first in that chain.
				FlowerBedManager			flowerBedManager			= hit.transform.GetComponent<FlowerBedManager>();			// 花壇
				ExplorerManager				explorerManager				= hit.transform.GetComponent<ExplorerManager>();			// 採掘場
				AnimalManager				animalManager				= hit.transform.GetComponent<AnimalManager>();				// 動物小屋

				if(fieldManager != null)
				{
					// Accepts either the drop target itself, or any empty field once a seed drag
					// has already planted (m_SeedsFlag), so dragging across neighbouring fields
					// keeps planting.
					if(hit.transform.gameObject == m_HitObj || m_SeedsFlag)
					{
                        if(hit.transform.GetComponent<FieldManager>().m_State == FieldManager.FieldState.NONE)
                        {
                            // wasSeedsFlag records whether this is the first field of the drag.
                            // The empty-seed dialog below is shown only on that first field, so
                            // seeds running out partway through a drag end it without a dialog.
                            bool wasSeedsFlag = m_SeedsFlag;
                            m_SeedsFlag = true;
                            if(m_HitUI!=null){
                                string						seedString			= m_HitUI.transform.name;
                                // The dragged UI object's name must exactly match an ItemList
                                // member; Enum.Parse throws otherwise.
                                ItemList					seedItem			= (ItemList)System.Enum.Parse( typeof(ItemList), seedString );
                                // If a cat is already working on this seed type, planting does not
                                // need another free cat.
                                m_AlreadyFarmingFlag = CatController.IsAlreadyWorking(seedItem);

                                // The focus marker is looked up on m_HitObj, the original drop
                                // target, not on the field just hit.
                                Transform					focusObj			= m_HitObj.transform.FindChild("Focus");						// ドラッグドロップ時のオレンジフォーカスの消去
                                if(focusObj != null)
                                {
                                    focusObj.gameObject.SetActive(false);
                                }
                                //----------------------------------
                                // 所持数が０若しくは種類を作業していなくて、かつフリーな猫が居ないとき
                                //----------------------------------
                                if( (PlayerController.GetItemCount(seedItem) < 1) || (PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag) )
                                {
                                    UIController.HarvestPopUpClose();															// 未だ UI ポップアップが表示してある可能性があるので消去しておく
                                    // This branch fully ends the drag: the UI item returns to its
                                    // start position, plays its release animation if present, and
                                    // m_SeedsFlag and m_HitUI are cleared.
                                    if( PlayerController.GetItemCount(seedItem) < 1 && !wasSeedsFlag )
                                    {
                                        UIController.OpenCautionDialogOfEmptyCrops(seedItem);										// 種が足りないというダイアログを出す
                                        UIController.HarvestPopUpClose();														// 種が足りないという状態でドラッグを行っているのでポップアップを消す
                                        m_HitUI.transform.localPosition = m_MoveUIBeganPos;										// ドラッグ元の場所へ戻す
                                        if( m_HitUI.GetComponent<Animation>() != null )											// ドラッグを離したときのアニメーションを行える状態なら行っておく
                                        {
                                            if(m_HitUI.GetComponent<Animation>()["ReleaseObjectAnimation"] != null)
                                            {
                                                m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
                                            }
                                        }
                                        m_UITouchFlag = false;
                                        m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
                                        m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        m_SeedsFlag = false;
                                        if(m_HitUI != null)
                                        {
                                            m_HitUI = null;
                                        }
                                        if( Property.release == false )
                                        {
                                            Debug.Log("Species is not enough!!");
                                        }
                                    }
                                    else if( PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag )
                                    {
                                        UIController.OpenCatEmptyDialog();														// フリーな猫が居ないというダイアログを出す
                                        m_UITouchFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
                                        m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        if( Property.release == false )
                                        {
                                            Debug.Log("Free cat is not enough!!");
                                        }
                                    }
                                    // m_TouchableFlag is cleared here only when the seed branch
                                    // cleared m_SeedsFlag. When seeds run out mid-drag, the flags
                                    // stay as they were.
                                    if(!m_SeedsFlag){
                                        m_TouchableFlag = false;
                                    }
                                    // Leaves CheckTouchObj entirely, so hits later in the array,
                                    // and the tool sections below, are skipped.
                                    return;
                                }
                                
                                // On success the order is: set the field's crop from the item
                                // name, restore the dragged popup part, then spawn the used-item
                                // effect at the field with the default offset.
                                fieldManager.CheckType(m_HitUI.transform.name);														// 耕した個所であるかどうか
                                UIController.HarvestPopUpPartActiveNon(m_HitUI.gameObject);											// ドラッグオブジェクトのアクティブを起こす
                                CreateUseItems(hit.transform, (ItemList)System.Enum.Parse( typeof(ItemList), m_HitUI.name ));		// 使用したアイテム数減分のエフェクトを生成する
                            }
                        }
					}
				}
				else if(flowerBedManager != null)
				{
					// Mirrors the field logic, using m_IsFlowerBedSeed as the continue-dragging
					// flag and GrowState.NONE as the empty state.
					if(hit.transform.gameObject == m_HitObj || m_IsFlowerBedSeed)
					{
                        if(hit.transform.GetComponent<FlowerBedManager>().m_GrowState == FlowerBedManager.GrowState.NONE)
                        {
                            // Same role as wasSeedsFlag: the empty-seed dialog appears only on the
                            // first bed of a drag.
                            bool wasFlowerBedSeed = m_IsFlowerBedSeed;
                            m_IsFlowerBedSeed = true;
                            if(m_HitUI!=null){
                                string						seedString			= m_HitUI.transform.name;
                                ItemList					seedItem			= (ItemList)System.Enum.Parse( typeof(ItemList), seedString );
                                m_AlreadyFarmingFlag = CatController.IsAlreadyWorking(seedItem);
                                Transform					focusObj			= m_HitObj.transform.FindChild("Focus");						// ドラッグドロップ時のオレンジフォーカスの消去
                                if(focusObj != null)
                                {
                                    focusObj.gameObject.SetActive(false);
                                }
                                //----------------------------------
                                // 所持数が０若しくは種類を作業していなくて、かつフリーな猫が居ないとき
                                //----------------------------------
                                if( (PlayerController.GetItemCount(seedItem) < 1) || (PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag) )
                                {
                                    UIController.FlowerBedPopUpClose();															// 未だ UI ポップアップが表示してある可能性があるので消去しておく
                                    if( PlayerController.GetItemCount(seedItem) < 1 && !wasFlowerBedSeed )
                                    {
                                        UIController.OpenCautionDialogOfEmptyFlowerSeed(seedItem);								// 種が足りないというダイアログを出す
                                        UIController.FlowerBedPopUpClose();														// 種が足りないという状態でドラッグを行っているのでポップアップを消す
                                        m_HitUI.transform.localPosition = m_MoveUIBeganPos;										// ドラッグ元の場所へ戻す
                                        if( m_HitUI.GetComponent<Animation>() != null )											// ドラッグを離したときのアニメーションを行える状態なら行っておく
                                        {
                                            if(m_HitUI.GetComponent<Animation>()["ReleaseObjectAnimation"] != null)
                                            {
                                                m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
                                            }
                                        }
                                        m_UITouchFlag = false;
                                        m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
                                        m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        m_IsFlowerBedSeed = false;
                                        if(m_HitUI != null)
                                        {
                                            m_HitUI = null;
                                        }
                                        if( Property.release == false )
                                        {
                                            Debug.Log("Species is not enough!!");
                                        }
                                    }
                                    else if( PlayerController.GetFreeCatCount() < 1 && !m_AlreadyFarmingFlag )
                                    {
                                        UIController.OpenCatEmptyDialog();														// フリーな猫が居ないというダイアログを出す
                                        m_UITouchFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
                                        m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
                                        if( Property.release == false )
                                        {
                                            Debug.Log("Free cat is not enough!!");
                                        }
                                    }
                                    if(!m_IsFlowerBedSeed){
                                        m_TouchableFlag = false;
                                    }
                                    return;
                                }
                                
                                // The effect here uses the explicit offset (0, 3.5, -7), unlike
                                // the field branch.
                                flowerBedManager.PlantFlowerSeed(m_HitUI.transform.name);											// 花の種を植える
                                UIController.FlowerBedPopUpPartActiveNon(m_HitUI.gameObject);										// ドラッグオプジェクトのアクティブを起こす
                                CreateUseItems(hit.transform, (ItemList)System.Enum.Parse( typeof(ItemList), m_HitUI.name ), new Vector3(0, 3.5f, -7.0f));		// 使用したアイテム数減分のエフェクトを生成する
                            }
                        }
					}
				}
				else if( animalManager != null )
				{
					// Only idle animals accept items, and the watering can is excluded here; it is
					// handled by the watering-can section further down.
					if( animalManager.m_State == AnimalManager.AnimalState.NONE && m_HitUI.transform.name != "WateringCan" )
					{
						if( m_HitUI != null )																						// UI タッチオブジェクトがあれば
						{
							// Only items dragged out of the animal popup count. The item type is
							// read from the sprite's texture name, not from the object name as in
							// the other branches.
							if( m_HitUI.transform.parent == UIController.sInstance.m_AnimalPopUp.transform )						// 飼育小屋用のポップアップの中に UI タッチオブジェクトが入っていれば
							{
								exSprite				uiSprite		= m_HitUI.GetComponent<exSprite>();
								ItemList				animalType		= SpriteUtility.GetItemFromSpriteName( uiSprite.textureName );
								AnimalPopUp				animalPopup		= m_HitUI.transform.parent.GetComponent<AnimalPopUp>();
								// The DomesticAnimalManager is looked up two levels above the hit
								// collider in the hierarchy.
								DomesticAnimalManager	domesAnimalMana	= hit.transform.parent.parent.GetComponent<DomesticAnimalManager>();
								if( animalManager.CheckAnimal( animalType.ToString() ) )											// 選択してある動物に対するエフェクトなら
								{
									if( domesAnimalMana != null )																	// 動物関係のオブジェクトかを確認し
									{
										// IsSameObject confirms the popup was opened for this same
										// animal building, so an item cannot be applied to a
										// different pen.
										if( animalPopup.IsSameObject( domesAnimalMana ) )											// パネルを開いているオブジェクトと動物関係のオブジェクトを確認し
										{
											//----------------------------------
											// この動物の世話を既に猫がしているか
											//----------------------------------
											m_AlreadyAimalCareFlag = CatController.IsAlreadyWorking( animalManager.m_Parent.gameObject );
											//----------------------------------
											// 所持数が０若しくはフリーな猫が居ないとき
											//----------------------------------
											if(PlayerController.GetItemCount(animalType) < 1 || (PlayerController.GetFreeCatCount() < 1 && !m_AlreadyAimalCareFlag) )
											{ 
												UIController.AnimalPopUpClose();
												if( PlayerController.GetItemCount(animalType) < 1 )
												{
													UIController.OpenCautionDialogOfEmptyCrops(animalType);
													UIController.AnimalPopUpClose();
													m_HitUI.transform.localPosition = m_MoveUIBeganPos;								// ドラッグ元の場所へ戻す
													m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
													m_UITouchFlag = false;
													m_TouchableFlag = false;
													m_MoveUIFlag = false;
													if( m_HitUI != null )
													{
														m_HitUI = null;
													}
													if( Property.release == false )
													{
														Debug.Log("Species is not enough!!");
													}
												}
												else if(PlayerController.GetFreeCatCount() < 1 && !m_AlreadyAimalCareFlag) 
												{
													UIController.OpenCatEmptyDialog();
													UIController.AnimalPopUpClose();
													m_HitUI.transform.localPosition = m_MoveUIBeganPos;								// ドラッグ元の場所へ戻す
													m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
													m_UITouchFlag = false;
													m_TouchableFlag = false;
													m_MoveUIFlag = false;
													if( m_HitUI != null )
													{
														m_HitUI = null;
													}
													if( Property.release == false )
													{
														Debug.Log("Free cat is not enough!!");
													}
												}
												// Cleared on every failure path here before
												// returning, which stops the rest of the hits from
												// being processed.
												m_TouchableFlag = false;
												return;
											}

											//----------------------------------
											// タップ範囲が目指している動物であって、動物姿勢がいない時のみ
											//----------------------------------
											string		typeStr				= animalType.ToString();
											// CheckType decides whether the item actually applies.
											// Only then is the care flag set, the effect spawned
											// at offset (1, 3, -1), and the hit object stored.
											if( hit.transform.GetComponent<AnimalManager>().CheckType( typeStr ) )
											{
												m_CareAnimalFlag = true;
												CreateUseItems( hit.transform, (ItemList)System.Enum.Parse( typeof(ItemList), typeStr ) , new Vector3(1, 3, -1) );	// 使用したアイテム数減分のエフェクトを生成する
												UIController.AnimalPopUpPartActiveNon( m_HitUI );																	// UI タッチオブジェクトのアクティブを戻し、ドラッグ時のポップアップを表示中に戻す
												// m_LastHitAnimal keeps the hit object for later
												// checks against this animal.
												m_LastHitAnimal = hit.transform.gameObject;																			// 猫の作業完了というか、猫の下のスプライトを消すか消さないかの判定で使用する
											}
										}
									}
								}
							}
						}
					}
				}
                else if(explorerManager != null)
                {
                    // Exploring only reacts to the exact drop target, so there is no
                    // continue-while-dragging behaviour here.
                    if(hit.transform.gameObject == m_HitObj)
                    {
                        // Requires the site to be idle, no cat already working there, and a
                        // dragged UI item.
                        if(hit.transform.GetComponent<ExplorerManager>().m_ExplorerState == ExplorerManager.ExplorerState.NONE &&  !explorerManager.IsWorkingCat && m_HitUI!=null )
                        {
							ItemList item = (ItemList)System.Enum.Parse (typeof(ItemList), m_HitUI.transform.name);
							// There is no already-working exemption here: a free cat is always
							// required along with at least one tool.
							if(PlayerController.GetItemCount(item) < 1 || ( PlayerController.GetFreeCatCount() < 1))
							{
								UIController.ExplorerPopUpClose();															// 未だ UI ポップアップが表示してある可能性があるので消去しておく
								if( PlayerController.GetItemCount(item) < 1 )
								{
									UIController.OpenCautionDialogOfEmptyExplorerScoop(item);								// 道具が足りないというダイアログを出す
									UIController.ExplorerPopUpClose();														// 道具が足りないという状態でドラッグを行っているのでポップアップを消す
									m_HitUI.transform.localPosition = m_MoveUIBeganPos;										// ドラッグ元の場所へ戻す
									if( m_HitUI.GetComponent<Animation>() != null )											// ドラッグを離したときのアニメーションを行える状態なら行っておく
									{
										if(m_HitUI.GetComponent<Animation>()["ReleaseObjectAnimation"] != null)
										{
											m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
										}
									}
									m_UITouchFlag = false;
									m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
									m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
									if(m_HitUI != null)
									{
										m_HitUI = null;
									}
									if( Property.release == false )
									{
										Debug.Log("Species is not enough!!");
									}
								}
								else if( PlayerController.GetFreeCatCount() < 1 )
								{
									UIController.OpenCatEmptyDialog();														// フリーな猫が居ないというダイアログを出す
									m_UITouchFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
									m_TouchableFlag = false;																// 全てのタッチに対してフラグを戻す
									m_MoveUIFlag = false;																	// ドラッグを停止したので UI タッチフラグを戻す
									if( Property.release == false )
									{
										Debug.Log("Free cat is not enough!!");
									}
								}
								// Both failures return, which ends processing of the remaining
								// hits.
								return;
							}
                            // Start exploring, restore the popup part, then spawn the effect at
                            // offset (0, 3.5, -7).
                            explorerManager.StartExploring(m_HitUI.transform.name);
                            UIController.ExplorerPopUpPartActiveNon(m_HitUI.gameObject);																		// ドラッグオプジェクトのアクティブを起こす
                            CreateUseItems(hit.transform, (ItemList)System.Enum.Parse( typeof(ItemList), m_HitUI.name ), new Vector3(0, 3.5f, -7.0f));			// 使用したアイテム数減分のエフェクトを生成する
                        }
                    }
                }
				else
				{
					//====================
					// 果実
					//====================
					if(m_HitUI.transform.name == "FRUITBASKET")
					{
						// The TreeManager comes from the drop target (the tree), not from the
						// fruit that was hit.
						TreeManager				treeManager					= m_HitObj.GetComponent<TreeManager>();
						for(int i = 0; i < 8; i++)
						{
							if(hit.transform.name == "Fruit_" + i)
							{
								FruitManager		fruitMana		= hit.transform.GetComponent<FruitManager>();
								if(fruitMana != null && treeManager != null)
								{
									m_FruitTouchFlag = true;
									// The fruit is cut first so that CheckFruit sees its new
									// state.
									fruitMana.FruitCut();
									treeManager.CheckFruit();
									UIController.TreePopUpPartActiveNon(m_HitUI);
								}
							}
						}
					}

					//====================
					// ツリーハウス等
					//====================
					if(hit.transform.gameObject == m_HitObj)
					{
						m_FacilityTouchFlag = true;
						m_FacilityTouchObj = m_HitObj;
					}
				}

				//////////////////////////////
				// つるはし
				//////////////////////////////
				if(m_HitUI.transform.name == "PICKAX" && m_HitObj == hit.transform.gameObject)
				{
					RockManager			rockManager			= hit.transform.GetComponent<RockManager>();
					if(rockManager != null && rockManager.GetState() == RockManager.State.NONE)
					{
						// Success consumes one pickax, marks the rock for destruction, sends a cat
						// using the rock's name, and returns the UI item.
						if(PlayerController.GetItemCount(ItemList.PICKAX) > 0 && PlayerController.GetFreeCatCount() > 0)
						{
							PlayerController.AddItemCount(ItemList.PICKAX, (-1));
							rockManager.SetDestroy();
							GoCat(rockManager.name);
							CreateUseTool(hit.transform, "pickax");
							m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							UIController.PickaxPopUpClose();
						}
						else if(PlayerController.GetItemCount(ItemList.PICKAX) < 1)
						{
							// The shortage dialog receives the tool's item id under the key
							// "ItemId".
							var capacityInfo = new Dictionary<string, int>{{"ItemId", 37}};

							UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_TOOL, capacityInfo);
							// This branch does not return, so the loop goes on to the remaining
							// hits. The no-cat branch below returns.
							m_UITouchFlag = false;
							m_TouchableFlag = false;
							m_MoveUIFlag = false;
							m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							UIController.PickaxPopUpClose();
						}
						else if(PlayerController.GetFreeCatCount() < 1)
						{
							UIController.OpenCatEmptyDialog();
							m_HitUI.transform.localPosition = m_MoveUIBeganPos;
							m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
							m_UITouchFlag = false;
							m_TouchableFlag = false;
							m_MoveUIFlag = false;
							UIController.PickaxPopUpClose();
							if(m_HitUI != null)
							{
								m_HitUI = null;
							}
							if( Property.release == false )
							{
								Debug.Log("Free cat is not enough!!");
							}
							return;
						}
					}
				}

				//====================
				// 斧
				//====================
				if(m_HitUI.transform.name == "AX" && m_HitObj == hit.transform.gameObject && !m_CutTreeFlag)
				{
					// Set on the first matching hit before any checks, so other hits in this call
					// skip the ax section for as long as the flag stays true.
					m_CutTreeFlag = true;
					TreeManager				treeManager					= hit.transform.GetComponent<TreeManager>();
					ObstacleTreeManager		highTree					= hit.transform.GetComponent<ObstacleTreeManager>();
					if(PlayerController.GetItemCount(ItemList.AX) > 0 && PlayerController.GetFreeCatCount() > 0)
					{
						if(treeManager != null && hit.transform.gameObject == m_HitObj)
						{
							// Only a dead tree is cut. Its state goes to NONE, and its
							// MeshCollider is disabled with auto-resize off, so later casts and
							// _IsTouchObject no longer hit it.
							if(treeManager.m_State == TreeManager.TreeState.DIE)
							{
								treeManager.m_State = TreeManager.TreeState.NONE;
								MeshCollider		treeCoilder		= treeManager.GetComponent<MeshCollider>();

								if(treeCoilder != null)
								{
									treeCoilder.enabled = false;
									exCollisionHelper	treeHelper		= treeManager.GetComponent<exCollisionHelper>();

									if(treeHelper != null)
									{
										treeHelper.autoResizeCollision = false;
									}
								}

								GoCat("TREEDESTROY");
								CreateUseItems(treeManager.transform, ItemList.AX);
								PlayerController.AddItemCount(ItemList.AX, -1);
								m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
								m_HitUI.transform.localPosition = m_MoveUIBeganPos;
								UIController.AXPopUpClose();
							}
						}
						else if(treeManager == null && highTree != null)
						{
							MeshCollider		treeCoilder		= highTree.GetComponent<MeshCollider>();
							// An obstacle tree is cut only while its collider is still enabled, so
							// the same tree cannot consume a second ax.
							if(treeCoilder!=null && treeCoilder.enabled==true){
	
								treeCoilder.enabled = false;
								exCollisionHelper	treeHelper		= highTree.GetComponent<exCollisionHelper>();
								
							if(treeHelper != null)
							{
								treeHelper.autoResizeCollision = false;
							}
								CreateUseItems(highTree.transform, ItemList.AX);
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
						// Same shortage handling as the pickax, with the tool's item id passed
						// under "ItemId".
						var capacityInfo = new Dictionary<string, int>{{"ItemId", 36}};

						UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_TOOL, capacityInfo);
						m_UITouchFlag = false;
						m_TouchableFlag = false;
						m_MoveUIFlag = false;
						m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
						m_HitUI.transform.localPosition = m_MoveUIBeganPos;
						UIController.AXPopUpClose();
					}
					else if(PlayerController.GetFreeCatCount() < 1)
					{
						UIController.OpenCatEmptyDialog();
						m_HitUI.transform.localPosition = m_MoveUIBeganPos;
						m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
						m_UITouchFlag = false;
						m_TouchableFlag = false;
						m_MoveUIFlag = false;
						UIController.AXPopUpClose();
						if(m_HitUI != null)
						{
							m_HitUI = null;
						}
						if( Property.release == false )
						{
							Debug.Log("Free cat is not enough!!");
						}
						return;
					}
				}

				//====================
				// ジョーロ
				//====================
				if(m_HitUI.transform.name == "WateringCan" && m_HitObj == hit.transform.gameObject)
				{
					TreeManager				treeManager					= hit.transform.GetComponent<TreeManager>();
					// Needs a free cat, unless the tree's grow item is already being worked on by
					// a cat. m_GrowItem is cast to ItemList for that check.
					if( PlayerController.GetFreeCatCount() > 0 || (treeManager!=null && CatController.IsAlreadyWorking((ItemList)treeManager.m_GrowItem)) )
					{
						if(treeManager != null && hit.transform.gameObject == m_HitObj)
						{
							// Growth starts only from WAIT or NONE; other states leave the can
							// dragged without effect.
							if(treeManager.m_State == TreeManager.TreeState.WAIT || treeManager.m_State == TreeManager.TreeState.NONE)
							{
								treeManager.SetGrowStart();
								m_HitUI.GetComponent<Animation>().Play("ReleaseObjectAnimation");
								m_HitUI.transform.localPosition = m_MoveUIBeganPos;
								UIController.TreePopUpClose();
							}
						}
					}
					else
					{
						// Reached whenever no cat is free and no cat is on this tree, including
						// when the hit has no TreeManager.
						UIController.OpenCatEmptyDialog();
						m_HitUI.transform.localPosition = m_MoveUIBeganPos;
						m_HitUI.GetComponent<Animation>().Play( "ReleaseObjectAnimation" );
						m_UITouchFlag = false;
						m_TouchableFlag = false;
						m_MoveUIFlag = false;
						UIController.TreePopUpClose();
						if(m_HitUI != null)
						{
							m_HitUI = null;
						}
						if( Property.release == false )
						{
							Debug.Log("Free cat is not enough!!");
						}
					}
				}
			}
		}

		return;
	}

	/// <summary>
	/// Clears the same three drag flags as the failure paths; m_HitUI and the seed flags are left
	/// unchanged.
	/// </summary>
	public void	ResetUITouchFlags()
	{
		///////////////////////////////////////
		// 小屋・鉱山につけたタッチイベントの停止フラグを戻しておく
		///////////////////////////////////////
		m_UITouchFlag = false;
		m_TouchableFlag = false;
		m_MoveUIFlag = false;
	}

	public void	ButtonCheck( GameObject hitObj, string touchType )
	{
		// Buttons need a ButtonManager; a null touchType does nothing.
		ButtonManager				button					= hitObj.GetComponent<ButtonManager>();

		if(button != null && touchType != null)
		{
			// The phase-name table is built once, on first use.
			if(ktc == null)
			{
				ktc = new Dictionary<string, int>(4)
				{
					{"Began", 0},
					{"Moved", 1},
					{"Ended", 2},
					{"EndedObj", 3},
				};
			}
			int tagResult;
			// Unknown phase names map to -1 and fall into the no-op default.
			switch(ktc.TryGetValue(touchType, out tagResult) ? tagResult : -1)
			{
				// Began always plays Press; the began callback fires only if MethodToInvoke is
				// set.
				case 0:
				{
					if(button.MethodToInvoke != null)
					{
						button.OnTouchBeganCallBack();
					}
					button.StartAnimation("Press");
					break;
				}
				// Moving off a button plays Release, so the button looks released during a drag.
				case 1:
				{
					if(button.MethodToMoved != null)
					{
						button.OnTouchMoveCallBack();
					}
					button.StartAnimation("Release");
					break;
				}
				case 2:
				{
					if(button.MethodToEnded != null)
					{
						button.OnTouchEndCallBack();
					}
					button.StartAnimation("Release");
					break;
				}
				// EndedObj fires the end callback without playing any animation.
				case 3:
				{
					if(button.MethodToEnded != null)
					{
						button.OnTouchEndCallBack();
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}
	}

	//*************************************************
	// 透明部分をTouchできなくする
	//*************************************************
	public bool	TextureAlphaCheck( RaycastHit hitObj )
	{
		////////////////////////////
		// 通常チェック以前(他コンポーネントを持ってたりすし、全体で利用しているので、ここで検知をかける処理が必要)
		////////////////////////////
		if ( hitObj.collider as BoxCollider != null ) {
			// Any BoxCollider hit counts as touched with no pixel test.
			return true;
		}
		

		////////////////////////////
		// 通常
		////////////////////////////

		return _IsTouchObject(hitObj);
	}

	private bool _IsTouchObject( RaycastHit hit )
	{

		// Pixel testing requires both an ObjectManager and an exSprite; without either the hit is
		// rejected.
		if(hit.transform.GetComponent<ObjectManager>() == null)  return false;

		//====================
		// Exceptional case
		//====================
		exSprite							sprite						= hit.transform.GetComponent<exSprite>();

		if(sprite == null)	return false;

		MeshCollider						coilder						= hit.transform.GetComponent<MeshCollider>();

		if(coilder != null)
		{
			// A disabled MeshCollider means the object was switched off, as with cut trees, so it
			// is rejected.
			if(coilder.enabled == false) return false;
		}

		// Uses the atlas's touch texture when there is one. The UV is scaled and clamped: width
		// 256 with u = 0.999 rounds to 256 and clamps to 255. Any nonzero alpha counts as a touch.
		if(sprite.atlas != null && sprite.atlas.touchTexture	!=	null )
		{
			Texture2D						aTexture				= sprite.atlas.touchTexture;
			Vector2							textureCoord			= hit.textureCoord;
			
			//====================
			// カラー値を取得
			//====================
			int								x						= Mathf.Clamp( Mathf.RoundToInt(aTexture.width * textureCoord.x), 0, aTexture.width - 1 );
			int								y						= Mathf.Clamp( Mathf.RoundToInt(aTexture.height * textureCoord.y), 0, aTexture.height - 1 );
			Color							hitColor				= aTexture.GetPixel( x, y );

			return hitColor.a != 0;
		}
		else
		{
			//====================
			// rendererを呼び出しておく
			//====================
			Renderer						renderer				= sprite.GetComponent<Renderer>();

			if(renderer != null && renderer.sharedMaterial != null)
			{
				//====================
				// rendererからテクスチャを取得
				//====================
				Texture						texture					= renderer.sharedMaterial.mainTexture;

				if(texture != null)
				{
					//rendertextureだった場合
					if(texture is RenderTexture){
						//============
						//  ピクセルカラーを取得する
						//============
						var savedActive = RenderTexture.active;
						var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
						RenderTexture.active = texture as RenderTexture;

						Vector2						textureCoord			= hit.textureCoord;
						int							x						= Mathf.Clamp(Mathf.RoundToInt(texture.width * textureCoord.x), 0, texture.width-1);
						int							y						= Mathf.Clamp(Mathf.RoundToInt(texture.height * textureCoord.y), 0, texture.height-1);

						tex.ReadPixels(new Rect(x, y, 1, 1), 0, 0);
						var isClicked = (tex.GetPixel(0, 0).a > 0);
						// The temporary texture is destroyed immediately on each call, so repeated
						// checks do not pile up textures.
						Object.DestroyImmediate(tex);

						RenderTexture.active = savedActive;
						return isClicked;
					}
				}
			}
		}

		// A sprite with neither a touch texture nor a render-texture material is treated as not
		// touched.
		return false;
	}

	/// <summary>
	/// Returns false only when the hit is one of the named background colliders, there is more than
	/// one hit, and some hit has a MeshCollider. That lets the mesh object take the touch. Example:
	/// BushCollider plus a tree with a MeshCollider gives false; BushCollider alone gives true.
	/// </summary>
	public bool UnImportantBoxColliderCheck(RaycastHit hitObj, RaycastHit[] hitObjects){
		//タッチした物体を含む全てのヒット物体配列を利用して、それぞれの当たり判定モジュールがconfiredのモジュールはすぐにreturnして終了。
		if ( hitObjects == null ) {
			return true;
		}
		bool check;

		string hitName = hitObj.transform.name;
		if ( hitName == null ) {
			return true;
		}
		// Both names map to the same case; the table is built once, on first use.
		if ( ktd == null ) {
			ktd = new Dictionary<string, int>(2)
			{
				{"Bg_Wavegradetion", 0},
				{"BushCollider", 0},
			};
		}

		int tempVal;
		switch(ktd.TryGetValue(hitName, out tempVal)? tempVal : -1){
		case 0:
			check = false;
			foreach ( RaycastHit hit in hitObjects ){
				if ( hit.transform.GetComponent<MeshCollider>() != null ){
					check = true;
					break;
				}
			}if( hitObjects.Length > 1 ){
				if( check == true ){return false;}
			}
			
			return true;
		default:
			break;
		}

		return true;
	}
}
