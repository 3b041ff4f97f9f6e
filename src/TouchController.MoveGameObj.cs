using System.Collections.Generic;
using UnityEngine;

public partial class TouchController : MonoBehaviour
{
	// Lookup tables of the string switches in ButtonCheck (ktc) and UnImportantBoxColliderCheck
	// (ktd); each is built on its first use.
	private static Dictionary<string, int> ktc;
	private static Dictionary<string, int> ktd;

	/// <summary>
	/// Handles touches on the objects of the player's own island: picking, moving and placing them.
	/// Update calls it each frame while no UI element has the touch. A tap hands the object to its
	/// own handler (popup, grow meter, harvest, OnTap ...); a press held START_LIFTUP_TIME_SEC on a
	/// movable object lifts it into moving mode, where dragging it snaps it to the grid.
	/// </summary>
	public void CheckMoveGameObj()
	{
		Vector3 inputPosition = Vector3.zero;
		TouchPhase fingerOption = TouchPhase.Canceled;

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			inputPosition = touch.position;
			fingerOption = touch.phase;
		}
		else if (Input.GetMouseButtonDown(0))
		{
			fingerOption = TouchPhase.Began;
			m_PrevInputPosition = Input.mousePosition;
			inputPosition = Input.mousePosition;
		}
		else if (m_PrevInputPosition == Input.mousePosition && Input.GetMouseButton(0))
		{
			fingerOption = TouchPhase.Stationary;
			inputPosition = Input.mousePosition;
		}
		else if (m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0))
		{
			fingerOption = TouchPhase.Moved;
			inputPosition = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			fingerOption = TouchPhase.Ended;
			inputPosition = Input.mousePosition;
		}

		if (fingerOption == TouchPhase.Began)
		{
			if (Input.touchCount > 0)
			{
				m_PrevInputPosition = inputPosition;
			}
			_BeganGameObj(inputPosition);
		}
		else if (fingerOption == TouchPhase.Moved || fingerOption == TouchPhase.Stationary)
		{
			_HoldGameObj(inputPosition);
		}
		else if (fingerOption == TouchPhase.Ended)
		{
			_EndedGameObj(inputPosition);
		}
	}

	// The press: picks the object under the finger (the nearest that passes the same checks as on
	// a friend's island), or, in moving mode, tells whether the moving object was taken.
	void _BeganGameObj(Vector3 inputPosition)
	{
		m_SlideTouchBeganPos = m_TouchAssistCamera.ScreenToWorldPoint(inputPosition);
		m_SlideTouchNowPos = m_SlideTouchBeganPos;
		m_CameraTouchBeganPos = m_GameCamera.transform.position;
		m_TouchMoveCount = 0;
		m_Reverb_X = 0.0f;
		m_Reverb_Y = 0.0f;
		m_ObjTouchFlag = false;
		m_AreaTapMoveFlag = false;
		m_OthersTouchFlag = true;
		m_StartHarvest = false;
		m_SelectOrderCat = false;
		m_MovingObjFlag = false;
		m_Deltatime = 0.0f;

		Ray ray = m_GameCamera.ScreenPointToRay(inputPosition);
		if (!m_MovingModeFlag)
		{
			m_HitObj = null;
			RaycastHit[] hits = Physics.RaycastAll(ray);
			List<GameObject> gameObjects = new List<GameObject>();
			GameObject chara = null;
			foreach (RaycastHit hit in hits)
			{
				string tag = hit.transform.tag;
				ObjectManager oM = hit.transform.GetComponent<ObjectManager>();
				if (tag == "GameObject" || tag == "NonColorChangGameObject" || tag == "CATFOOD")
				{
					if ((TextureAlphaCheck(hit) || oM == null) && UnImportantBoxColliderCheck(hit, hits) && !gameObjects.Contains(hit.transform.gameObject))
					{
						gameObjects.Add(hit.transform.gameObject);
					}
				}
				else if (tag == "Chara" || tag == "OrderChara")
				{
					if (chara == null)
					{
						chara = hit.transform.gameObject;
					}
				}
				else if (tag == "FieldAnimal")
				{
					ButterflyAnimationManager butterfly = hit.transform.GetComponent<ButterflyAnimationManager>();
					if (butterfly != null)
					{
						butterfly.TouchAnimal();
					}
				}

				ButtonOnGame button = hit.transform.GetComponent<ButtonOnGame>();
				if (button != null && button.touchType == ButtonOnGame.TouchType.Begin)
				{
					button.Touch(inputPosition);
				}
			}

			// Cats walk in front of the objects, so a cat under the finger takes the tap.
			if (chara != null)
			{
				m_HitObj = chara;
				m_ObjTouchFlag = true;
				m_SelectOrderCat = chara.tag == "OrderChara";
			}
			else
			{
				// As on a friend's island: the cat house gives way to what stands on it, and a
				// tile gives way to anything else.
				bool catHouse = gameObjects.Count > 1 && gameObjects.Exists(o => o.name == "CATHOUSE");
				foreach (GameObject obj in gameObjects)
				{
					if (gameObjects.Count > 1 && obj.name == "CATHOUSE") continue;
					if (obj.GetComponent<DecoPartTile>() != null && !catHouse && gameObjects.Count > 1) continue;
					m_HitObj = obj;
					break;
				}
				// A fruit stands for its tree.
				if (m_HitObj != null && m_HitObj.GetComponent<FruitManager>() != null && m_HitObj.transform.parent != null
					&& m_HitObj.transform.parent.GetComponent<TreeManager>() != null)
				{
					m_HitObj = m_HitObj.transform.parent.gameObject;
				}
				if (m_HitObj != null)
				{
					m_ObjTouchFlag = true;
					m_ObjButtonTouchFlag = true;
					ObjectManager oM = m_HitObj.GetComponent<ObjectManager>();
					m_HitObjectItem = oM != null ? oM.m_Item : ItemList.NONE;
				}
			}
		}
		else
		{
			// In moving mode only the moving object can be taken; any other press is a touch
			// elsewhere, which MovingModeEnd may take as the decision.
			foreach (RaycastHit hit in Physics.RaycastAll(ray))
			{
				if (m_MovingObjInfo != null && hit.transform.gameObject == m_MovingObjInfo)
				{
					m_MovingObjFlag = true;
					m_ObjTouchFlag = true;
					m_OthersTouchFlag = false;
					break;
				}
			}
		}

		UIController.AllPopUpClose();
	}

	// The finger held or moved: lifts a held movable object, drags the moving object over the grid,
	// or turns the press into a slide of the camera.
	void _HoldGameObj(Vector3 inputPosition)
	{
		m_SlideTouchNowPos = m_TouchAssistCamera.ScreenToWorldPoint(inputPosition);
		bool slid = Vector2.Distance(m_SlideTouchBeganPos, m_SlideTouchNowPos) > 0.3f;

		if (m_MovingModeFlag)
		{
			if (m_MovingObjFlag)
			{
				_DragMovingObject(inputPosition);
			}
			else if (slid)
			{
				// A slide in moving mode moves the camera and decides nothing.
				m_OthersTouchFlag = false;
			}
			return;
		}

		if (m_HitObj == null || !m_ObjTouchFlag)
		{
			return;
		}
		if (slid)
		{
			ObjectManager slideManager = m_HitObj.GetComponent<ObjectManager>();
			if (slideManager != null)
			{
				slideManager.m_StartLifting = false;
				slideManager.TapWhite();
				slideManager.SetDefaultScale();
			}
			m_ObjTouchFlag = false;
			m_AreaTapMoveFlag = true;
			m_Deltatime = 0.0f;
			return;
		}

		// The hold counts only while the finger stays on the pressed object.
		bool onObject = false;
		foreach (RaycastHit hit in Physics.RaycastAll(m_GameCamera.ScreenPointToRay(inputPosition)))
		{
			if (hit.transform.gameObject == m_HitObj)
			{
				onObject = true;
				break;
			}
		}
		ObjectManager oM = m_HitObj.GetComponent<ObjectManager>();
		if (!onObject || oM == null || !oM.m_MoveObjectFlag || m_StartHarvest || m_SelectOrderCat)
		{
			return;
		}
		m_Deltatime += Time.deltaTime;
		if (!PlayerController.IsMoveModeActived())
		{
			m_Deltatime = 0.0f;
			return;
		}
		if (m_Deltatime > START_LIFTING_TIME_SEC && !oM.m_StartLifting)
		{
			oM.m_StartLifting = true;
		}
		if (m_Deltatime > START_LIFTUP_TIME_SEC)
		{
			_LiftObject(oM);
		}
	}

	// Long press: the object leaves its cells and moving mode starts with the assist around it.
	void _LiftObject(ObjectManager oM)
	{
		m_MovingObjInfo = m_HitObj;
		m_MovingModeFlag = true;
		m_MovingObjFlag = true;
		m_OthersTouchFlag = false;
		m_PurchaseFlag = false;
		m_RepositFlag = false;
		m_RubyPurchaseFlag = false;

		UIController.AllPopUpClose();
		ColliderChange(oM, true);

		oM.IsLifted();
		oM.m_IsBlink = true;
		Transform focus = m_HitObj.transform.Find("Focus");
		if (focus != null)
		{
			focus.gameObject.SetActive(false);
		}

		// The old cells read as free while the object is placed again.
		MapController.SetObjectType(oM.m_MapId, oM.EdgeLength(), -1, oM, string.Empty, ItemList.NONE, false);
		m_CanPutFlag = true;
		oM.TapWhite();
		oM.m_OldMapId = oM.m_MapId;
		ObjectManager.m_MovingObject = oM;

		OpenObjectMoveAssist(m_MovingObjInfo.transform.position, oM.m_SideDiamond, m_MovingObjInfo, m_PurchaseFlag);
	}

	// The moving object follows the finger from cell to cell; red where it cannot be put.
	void _DragMovingObject(Vector3 inputPosition)
	{
		if (m_MovingObjInfo == null)
		{
			return;
		}
		ObjectManager oM = m_MovingObjInfo.GetComponent<ObjectManager>();
		if (oM == null)
		{
			return;
		}
		Vector3 touchPoint = m_GameCamera.ScreenToWorldPoint(inputPosition);
		CheckNearPoint(touchPoint);
		if (id == oM.m_MapId)
		{
			return;
		}
		oM.m_MapId = id;
		oM.SetDefaultPosition();
		Vector3 p = oM.transform.localPosition;
		oM.transform.localPosition = new Vector3(p.x, p.y, p.z + OFFSET_OF_ZORDER_FOR_MOVING_HITOBJECT);

		m_CanPutFlag = MapController.IsSpaced(id, oM.EdgeLength(), oM);
		if (m_CanPutFlag)
		{
			oM.TapWhite();
		}
		else
		{
			oM.TapRed();
		}
		MoveObjectMoveAssist(oM.transform.position);
	}

	// The release: a tap goes to the object's handler; moving mode ends as MovingModeEnd decides.
	void _EndedGameObj(Vector3 inputPosition)
	{
		if (!m_MovingModeFlag && m_ObjTouchFlag && m_HitObj != null)
		{
			GameObject target = m_HitObj;
			ObjectManager oM = target.GetComponent<ObjectManager>();
			if (oM != null)
			{
				oM.m_BlinkColorFlag = false;
				oM.m_StartLifting = false;
				oM.RemoveBlink();
				oM.SetDefaultScale();
			}
			_TapGameObj(target, inputPosition);
		}

		if (m_MovingModeFlag && !m_PushDisideButtonFlag)
		{
			MovingModeEnd(false);
		}

		m_MovingObjFlag = false;
		m_ObjTouchFlag = false;
		m_Deltatime = 0.0f;
	}

	// Hands a tapped object to its own handler.
	void _TapGameObj(GameObject target, Vector3 inputPosition)
	{
		// A quiz balloon on the tapped object opens its question.
		QuizWindow.CheckTap(target);
		Vector3 screenPos = m_GameCamera.WorldToScreenPoint(target.transform.position);
		Vector3 uiPos = m_UICamera.ScreenToWorldPoint(screenPos);
		Vector3 meterPos = new Vector3(uiPos.x, uiPos.y, -50f);

		// Cats: a reaction, and the name plate when the cat's state allows it.
		Character chara = target.GetComponent<Character>();
		if (chara != null)
		{
			chara.TapReaction();
			if (AccessoryUtil.IsNamePlateEnableState(chara.State))
			{
				ShowCharacterNamePlate(chara, target, m_GameCamera, m_UICamera);
			}
			return;
		}
		OrderShopCharaManager orderCat = target.GetComponent<OrderShopCharaManager>();
		if (orderCat != null)
		{
			UIController.OpenShopOrderDialog(orderCat);
			return;
		}
		OrderShopFunassyiManager funassyi = target.GetComponent<OrderShopFunassyiManager>();
		if (funassyi != null)
		{
			if (EventController.IsFunassyiPearEventEnable())
			{
				funassyi.TapFunassyi();
			}
			return;
		}

		if (m_StartHarvest == false)
		{
			GameController.SetCameraPositionDiff(target.transform.position, target.transform);
		}

		if (m_ObjButtonTouchFlag)
		{
			m_ObjButtonTouchFlag = false;
			ButtonCheck(target, "EndedObj");
		}
		ButtonOnGame button = target.GetComponent<ButtonOnGame>();
		if (button != null && button.touchType == ButtonOnGame.TouchType.Ended)
		{
			button.Touch(inputPosition);
		}
		ShipController ship = target.GetComponent<ShipController>();
		if (ship != null)
		{
			ship.OnPushShip();
		}
		FacilityCharaManager facilityChara = target.GetComponent<FacilityCharaManager>();
		if (facilityChara != null && facilityChara.GetParentFacility() != null)
		{
			facilityChara.GetParentFacility().OnTap();
			SoundManager.GetInstance().Play(SoundManager.SE.CommonTap, -1);
			return;
		}
		if (target.name == "Bg_Wavegradetion")
		{
			CreateRipple(target.transform, m_GameCamera.ScreenToWorldPoint(inputPosition), true);
			return;
		}
		CatFood catFood = target.GetComponent<CatFood>();
		if (catFood != null)
		{
			catFood.Tap();
			return;
		}
		FieldCautionSpawner caution = target.GetComponent<FieldCautionSpawner>();
		if (caution != null)
		{
			caution.Spawn();
			return;
		}
		BrokenSlopeCautionCollider slope = target.GetComponent<BrokenSlopeCautionCollider>();
		if (slope != null)
		{
			CreateFieldCaution(target.transform, slope.GetCautionText(), Color.black, slope.GetCautionIconCount());
			return;
		}
		BrokenExplorerCave cave = target.GetComponent<BrokenExplorerCave>();
		if (cave != null)
		{
			cave.OnTap();
			return;
		}
		BrokenFishingObject fishingPoint = target.GetComponent<BrokenFishingObject>();
		if (fishingPoint != null)
		{
			fishingPoint.OnTap();
			return;
		}
		// The broken fishery harbour (shown once the fishery is open): its repair, or its meter while it runs.
		ExtendBuildingObject harbor = target.GetComponent<ExtendBuildingObject>();
		if (harbor != null && harbor.BuildingType == ExtendBuildingObject.ExtendBuildingType.FISHERY)
		{
			if (harbor.IsExtending()) UIController.GrowMeterActiveOn(harbor, meterPos);
			else UIController.OpenFisheryExtendDialog(harbor);
			return;
		}
		ExtendFieldManager extend = target.GetComponent<ExtendFieldManager>();
		if (extend != null)
		{
			_TapExtendField(extend, target, meterPos);
			return;
		}

		FieldManager field = target.GetComponent<FieldManager>();
		if (field != null)
		{
			switch (field.m_State)
			{
				case FieldManager.FieldState.NONE:
					_ShowFocus(target);
					UIController.HarvestPopUpOpen(screenPos);
					break;
				case FieldManager.FieldState.WithCrops:
					UIController.GrowMeterActiveOn(field, meterPos);
					break;
				default:
					field.Harvest();
					break;
			}
			return;
		}
		FlowerBedManager flowerBed = target.GetComponent<FlowerBedManager>();
		if (flowerBed != null)
		{
			if (flowerBed.m_GrowState == FlowerBedManager.GrowState.NONE)
			{
				UIController.FlowerBedPopUpOpen(screenPos);
			}
			else
			{
				UIController.GrowMeterActiveOn(flowerBed, meterPos);
			}
			return;
		}
		TreeManager tree = target.GetComponent<TreeManager>();
		if (tree != null)
		{
			_TapTree(tree, screenPos, meterPos);
			return;
		}
		ObstacleTreeManager obstacleTree = target.GetComponent<ObstacleTreeManager>();
		if (obstacleTree != null)
		{
			_ShowFocus(target);
			UIController.AXPopUpOpen(screenPos);
			return;
		}
		RockManager rock = target.GetComponent<RockManager>();
		if (rock != null)
		{
			if (rock.GetState() != RockManager.State.DESTROY)
			{
				_ShowFocus(target);
				UIController.PickaxPopUpOpen(screenPos);
			}
			return;
		}
		AnimalManager animal = target.GetComponent<AnimalManager>();
		DomesticAnimalManager pen = target.GetComponent<DomesticAnimalManager>();
		if (animal != null && animal.m_Parent != null)
		{
			pen = animal.m_Parent.GetComponent<DomesticAnimalManager>();
		}
		if (pen != null)
		{
			_TapAnimal(pen, animal, target, screenPos, meterPos);
			return;
		}
		ExplorerManager explorer = target.GetComponent<ExplorerManager>();
		if (explorer != null)
		{
			if (explorer.m_ExplorerState == ExplorerManager.ExplorerState.NONE && !explorer.IsWorkingCat)
			{
				UIController.ExplorerPopUpOpen(screenPos);
			}
			else if (explorer.m_ExplorerState == ExplorerManager.ExplorerState.EXPLORING)
			{
				UIController.GrowMeterActiveOn(explorer, meterPos);
			}
			else
			{
				explorer.OnTap();
			}
			return;
		}
		FisheryManager fishery = target.GetComponent<FisheryManager>();
		if (fishery != null)
		{
			// at sea or under repair the meter (time left, ruby skip); a broken boat its repair dialog
			if (fishery.IsDisplayTime() || FisheryManager.IsUsingBoatRepairing()) UIController.GrowMeterActiveOn(fishery, meterPos);
			else if (FisheryManager.IsBrokenUsingBoat()) UIController.sInstance.OpenFisheryBoatBrokenDialog();
			else fishery.OnTap();
			return;
		}
		ProcessingFacilityManager facility = target.GetComponent<ProcessingFacilityManager>();
		if (facility != null)
		{
			// under construction a building shows the time left (and its ruby skip)
			if (facility.IsBuilding) UIController.GrowMeterActiveOn(facility, meterPos);
			else facility.OnTap();
			return;
		}
		AmuseBuildingManager amuse = target.GetComponent<AmuseBuildingManager>();
		if (amuse != null)
		{
			if (amuse.IsBuilding) UIController.GrowMeterActiveOn(amuse, meterPos);
			else amuse.OnTap(inputPosition);
			return;
		}
		Akindo akindo = target.GetComponent<Akindo>();
		if (akindo != null)
		{
			akindo.TapAction();
		}

		// Decorations: the tap sound, their animation and a cat comes to use them.
		ObjectManager objectManager = target.GetComponent<ObjectManager>();
		if (objectManager != null && IsObjectDecoParts(target))
		{
			SoundManager.GetInstance().Play(SoundManager.SE.CommonTap, -1);
			if (objectManager.GetComponent<DecopartsManager>() != null)
			{
				objectManager.SetDefaultPosition();
			}
			_TapDecoparts(objectManager);
		}
	}

	// A signboard or the broken bridge / staircase: the meter while it is being extended, a caution
	// below its level, else the extend dialog.
	void _TapExtendField(ExtendFieldManager extend, GameObject target, Vector3 meterPos)
	{
		if (extend.m_IsExtending)
		{
			UIController.GrowMeterActiveOn(extend, meterPos);
			return;
		}
		int level = extend.GetUnlockLevel();
		if (PlayerController.GetLevel() < level)
		{
			CreateFieldCaution(target.transform, string.Format(GameString.GetString("FIELDCAUTION0"), level), Color.black, -1);
			return;
		}
		extend.SetExtendParam();
	}

	// A fruit tree: the watering can while it waits, the meter while it grows, the basket when it
	// bears fruit, the axe when it is dead.
	void _TapTree(TreeManager tree, Vector3 screenPos, Vector3 meterPos)
	{
		switch (tree.m_State)
		{
			case TreeManager.TreeState.NONE:
			case TreeManager.TreeState.WAIT:
				_OpenTreePopUp("WateringCan", screenPos);
				break;
			case TreeManager.TreeState.GROW:
				UIController.GrowMeterActiveOn(tree, meterPos);
				break;
			case TreeManager.TreeState.FRUIT:
				_OpenTreePopUp("FRUITBASKET", screenPos);
				break;
			case TreeManager.TreeState.DIE:
				UIController.AXPopUpOpen(screenPos);
				break;
		}
	}

	// The orange focus on the object a popup works on (the drop hides it again).
	void _ShowFocus(GameObject target)
	{
		Transform focus = target.transform.Find("Focus");
		if (focus != null)
		{
			focus.gameObject.SetActive(true);
		}
	}

	void _OpenTreePopUp(string tool, Vector3 screenPos)
	{
		foreach (Transform child in UIController.sInstance.m_TreePopUp.transform)
		{
			if (child.tag == "UIObject")
			{
				child.gameObject.SetActive(child.name == tool);
			}
		}
		UIController.TreePopUpOpen(screenPos);
	}

	// A pen or one of its animals: finished products are collected; otherwise the feed popup,
	// and the meter of a growing animal.
	void _TapAnimal(DomesticAnimalManager pen, AnimalManager animal, GameObject target, Vector3 screenPos, Vector3 meterPos)
	{
		if (pen.GetCompletionItemCount() > 0)
		{
			pen.Harvest();
			return;
		}
		if (animal != null && animal.m_State == AnimalManager.AnimalState.GROWING)
		{
			UIController.GrowMeterActiveOn(animal, meterPos, animal.m_State.ToString());
			return;
		}
		UIController.AnimalPopUpOpen(screenPos, false, pen.m_DomesticAnimalId, target);
	}
}
