/*
 * Turns touch and mouse input into map interaction each frame. Update checks UI dragging first,
 * then one object-moving handler (fishing, friend island or normal), then pinch zoom. Slide
 * panning and the glide after a slide run only when none of those is active. The shared flags
 * m_UITouchFlag, m_MoveUIFlag, m_ObjTouchFlag and m_PinchFlag decide which handlers run, and
 * m_state (Pinch, Slide, Ready) tells CheckSlide when to re-anchor a drag. Pinch, slide and glide
 * all clamp the game camera with the same region-dependent bounds, which shrink as the
 * orthographic size grows.
 */
using UnityEngine;

public partial class TouchController : MonoBehaviour
{
	private const float OFFSET_OF_ZORDER_FOR_MOVING_HITOBJECT = -9f;

	private const float START_LIFTING_TIME_SEC = 0.1f;

	private const float START_LIFTUP_TIME_SEC = 0.4f;

	private const float SHOW_NAMEPLATE_TIME_SEC = 0.2f;

	private const int DIAMOND_ONE = 1;

	private const int DIAMOND_SIDE_ONE = 1;

	private const int DIAMOND_FOUR = 4;

	private const int DIAMOND_SIDE_FOUR = 2;

	private const int DIAMOND_NINE = 9;

	private const int DIAMOND_SIDE_NINE = 3;

	private const int DIAMOND_SIXTEEN = 16;

	private const int DIAMOND_SIDE_SIXTEEN = 4;

	/// <summary>
	/// These four values equal the literals 80, 68, 40 and 30 that CheckPinch, CheckSlide and
	/// UpdateReverb write inline in their camera bounds.
	/// </summary>
	private const float CAMERA_X_LIMIT = 80f;

	private const float CAMERA_Y_LIMIT = 68f;

	private const float CAMERA_X_OFFSET = 40f;

	private const float CAMERA_Y_OFFSET = 30f;

	/// <summary>
	/// Assigned in Awake. SetPinchVal and SetCameraCenterPos dereference it, so they can only be
	/// called after this component has awoken.
	/// </summary>
	public static TouchController sInstance;

	public MapController m_MapController;

	public GameController m_GameController;

	public Camera m_GameCamera;

	public Camera m_UICamera;

	public Camera m_TouchAssistCamera;

	private int m_MapRow;

	private int m_MapCol;

	private float m_SelectPointX;

	private float m_SelectPointY;

	/// <summary>
	/// Normal zoom range for orthographicSize. CheckPinch lets a pinch overshoot to m_PinchMax + 5
	/// or m_PinchMin - 1, and PinchOverLimitCheck eases the size back inside once the pinch stops.
	/// </summary>
	private float m_PinchMax = 14f;

	private float m_PinchMin = 5f;

	/// <summary>
	/// Divides the change in finger distance per frame: fingers moving 60 px apart give a size
	/// change of 60 / 30 = -2.
	/// </summary>
	private float m_PinchSmooth = 30f;

	/// <summary>
	/// CheckSlide treats any state other than Slide as the start of a new drag, so setting Ready at
	/// the end of a pinch re-anchors the next slide.
	/// </summary>
	private TouchController.TouchState m_state;

	private ItemList m_HitObjectItem;

	/// <summary>
	/// Added to both horizontal camera bounds, shifting the allowed x range sideways without
	/// changing its width.
	/// </summary>
	private float m_CameraCenterPos;

	/// <summary>
	/// Finger distance in pixels from the previous pinch frame, never below 1.
	/// </summary>
	private float backDist;

	private float downSize;

	private float m_Distance;

	private Vector2 m_SlideTouchBeganPos;

	private Vector2 m_SlideTouchNowPos;

	private Vector2 m_SlideTouchOldNowPos;

	private Vector3 CapsulePos1 = Vector3.zero;

	private Vector3 m_CameraTouchBeganPos;

	private Vector3 m_CameraTouchNowPos;

	private Vector3 m_SlideMouseBeganPos;

	private Vector3 m_SlideMouseNowPos;

	private Vector3 m_CameraMouseBeganPos;

	private Vector3 m_CameraMouseNowPos;

	private float m_NowCameraSize;

	private bool m_ScrollFlag;

	private bool m_ObjTouchFlag;

	private bool m_UITouchFlag;

	private bool m_PinchFlag;

	private bool m_SlideFlag;

	private bool m_OthersTouchFlag;

	private bool m_AlreadyFarmingFlag;

	private bool m_AlreadyAimalCareFlag;

	public GameObject m_GameObj;

	public GameObject m_GrowMeter;

	private float m_Reverb_X;

	private float m_Reverb_Y;

	/// <summary>
	/// Applied to the glide velocity every frame. A value below 1 decays the glide, so 0.9 turns
	/// 0.5 into 0.45 on the next frame.
	/// </summary>
	public float m_ReverbRate;

	/// <summary>
	/// Divisor for the glide velocity at release. Each frame where the drag barely moves adds 1000,
	/// so pausing before lifting the finger makes the glide almost zero.
	/// </summary>
	private int m_TouchMoveCount;

	private int m_TouchStayCount;

	private Vector3 m_PrevInputPosition;

	/// <summary>
	/// Global gate for all input handling in Update.
	/// </summary>
	public static bool m_TouchableFlag;

	private bool m_ReverbPositiveFlag_X;

	private bool m_ReverbPositiveFlag_Y;

	private GameObject m_HitObj;

	private GameObject m_OldHitObj;

	private float m_Deltatime;

	private Vector3 m_MoveMouseBeganPos;

	private Vector3 m_MoveMouseNowPos;

	private Vector3 m_MoveTouchBeganPos;

	private Vector3 m_MoveTouchNowsPos;

	private Vector3 m_MoveTouachNowsPos;

	private GameObject m_MovingObjInfo;

	private bool m_MovingModeFlag;

	private bool m_MovingObjFlag;

	private bool m_MoveGameObjectBeganFlag;

	private GameObject m_HitUI;

	private GameObject m_OldHitUI;

	private bool m_MoveUIFlag;

	private Vector3 m_MoveUIMouseBeganPos;

	private Vector3 m_MoveUIMouseNowPos;

	private Vector3 m_MoveUITouchBeganPos;

	private Vector3 m_MoveUITouchNowPos;

	private Vector3 m_MoveUIBeganPos;

	private bool m_MoveUIObjectBeganFlag;

	public GameObject m_SpriteCharaBox;

	public GameObject m_SmoothMovesCharaBox;

	private bool m_CanPutFlag;

	private int m_ChoiceObjectMapId;

	private int m_HitObjOldId;

	private bool m_ObjButtonTouchFlag;

	public exAtlas m_MainAtlas;

	private bool m_PurchaseFlag;

	private bool m_RubyPurchaseFlag;

	private bool m_RubyPurchaseOKFlag;

	private bool m_RubyPurchaseTransmitting;

	private bool m_RepositFlag;

	private bool m_FacilityTouchFlag;

	private GameObject m_FacilityTouchObj;

	private bool m_FruitTouchFlag;

	public GameObject m_UseItemSprite;

	public bool m_IsMoved;

	public bool m_TouchingFlag;

	private float m_OldTransZ;

	public GameObject m_FieldCautionText;

	public GameObject m_UICautionText;

	public GameObject m_Ripple;

	public AssistArrow m_ObjectMoveAssist;

	private bool m_StartHarvest;

	private bool m_SelectOrderCat;

	private bool m_PushDisideButtonFlag;

	private bool m_CareAnimalFlag;

	private GameObject m_LastHitAnimal;

	private bool m_AreaFlag;

	private bool m_AreaTapMoveFlag;

	private GameObject m_AreaObject;

	private bool m_CutTreeFlag;

	public GameObject m_PurchaseParticle;

	public int id;

	private Vector3 beganDistancePos;

	private Vector3 moveDistancePos;

	private Vector3 moveOldDistancePos;

	private Vector3 moveCameraPos;

	private Vector3 beganCameraPos;

	private bool m_SeedsFlag;

	private bool m_IsFlowerBedSeed;

	private Vector3 CapsulePos2;

	private int m_FieldSoundCount;

	public bool CanPut
	{
		get
		{
			return this.m_CanPutFlag;
		}
	}

	/// <summary>
	/// Restores the static touch gate to enabled, since static fields outlive scene reloads.
	/// </summary>
	public static void ResetStaticValues()
	{
		TouchController.m_TouchableFlag = true;
	}

	public GameObject HitObj
	{
		get
		{
			return this.m_HitObj;
		}
	}

	public bool Holds
	{
		get
		{
			return this.m_MoveUIFlag;
		}
	}

	private void Awake()
	{
		TouchController.sInstance = this;
	}

	/// <summary>
	/// During a start boot the gate is left as it is, so whatever else drives the boot decides when
	/// touch turns on.
	/// </summary>
	private void Start()
	{
		if (!GameController.IsStartBoot())
		{
			TouchController.m_TouchableFlag = true;
		}
	}

	/// <summary>
	/// The order of steps matters. CheckMoveUIObj runs first so the UI flags it may change gate the
	/// object and slide handlers in the same frame. PinchOverLimitCheck is skipped while pinching
	/// so a pinch can overshoot the zoom range. Slide and glide run only when no object, UI, pinch
	/// or UI drag holds the input.
	/// </summary>
	private void Update()
	{
		bool inFriendIsland = FriendIslandController.In();
		bool isActive = FishingPoint.IsActive;
		if (TouchController.m_TouchableFlag)
		{
			this.CheckMoveUIObj();
			if (!this.m_UITouchFlag && !this.m_MoveUIFlag)
			{
				if (isActive)
				{
					this.CheckMoveGameObjInFishing();
				}
				else if (inFriendIsland)
				{
					this.CheckMoveGameObjInFriendIsland();
				}
				else
				{
					this.CheckMoveGameObj();
				}
			}
			this.CheckPinch();
			if (!this.m_PinchFlag)
			{
				this.PinchOverLimitCheck();
			}
			if (!this.m_ObjTouchFlag && !this.m_UITouchFlag && !this.m_PinchFlag && !this.m_MoveUIFlag)
			{
				this.CheckSlide();
				this.UpdateReverb();
			}
			if (!inFriendIsland && this.m_MoveUIFlag)
			{
				this.CheckTouchObj();
			}
		}
	}

	public static void SetPinchVal(float min, float max)
	{
		TouchController.sInstance.m_PinchMin = min;
		TouchController.sInstance.m_PinchMax = max;
	}

	public static void SetCameraCenterPos(float center)
	{
		TouchController.sInstance.m_CameraCenterPos = center;
	}

	/// <summary>
	/// Pinch is active with exactly two touches, or with Fire2 held. In the Fire2 case the screen
	/// centre stands in for the first finger and the mouse for the second.
	/// </summary>
	public void CheckPinch()
	{
		if (Input.touchCount != 2 && !Input.GetButton("Fire2"))
		{
			this.m_PinchFlag = false;
			return;
		}
		this.m_PinchFlag = true;
		TouchPhase touchPhase = TouchPhase.Canceled;
		Vector3 zero = Vector3.zero;
		Vector3 zero2 = Vector3.zero;
		// When reading touches, Began on either finger wins over Ended, and Ended wins over Moved.
		// Stationary leaves the phase as Canceled, so nothing happens that frame.
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
			{
				touchPhase = TouchPhase.Began;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
			{
				touchPhase = TouchPhase.Ended;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				touchPhase = TouchPhase.Moved;
			}
			zero = Input.GetTouch(0).position;
			zero2 = Input.GetTouch(1).position;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				touchPhase = TouchPhase.Began;
				this.m_PrevInputPosition = Input.mousePosition;
			}
			else if (this.m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0))
			{
				touchPhase = TouchPhase.Moved;
			}
			else if (Input.GetMouseButtonUp(0) || Input.GetButtonUp("Fire2"))
			{
				touchPhase = TouchPhase.Ended;
			}
			zero = new Vector3((float)Screen.width / 2f, (float)Screen.height / 2f);
			zero2 = Input.mousePosition;
		}
		switch (touchPhase)
		{
		// Records the finger distance, the world midpoint through the assist camera and the camera
		// position. Later Moved frames pan relative to these values.
		case TouchPhase.Began:
			this.m_state = TouchController.TouchState.Pinch;
			this.backDist = Vector2.Distance(zero, zero2);
			if (this.backDist < 1f)
			{
				this.backDist = 1f;
			}
			this.beganDistancePos = this.m_TouchAssistCamera.ScreenToWorldPoint(new Vector3((zero.x + zero2.x) / 2f, (zero.y + zero2.y) / 2f, 0f));
			this.beganCameraPos = this.m_GameCamera.transform.position;
			// Starting a pinch closes popups and hides the Focus child of the hit object unless an
			// object is being moved.
			if (!this.m_UITouchFlag)
			{
				UIController.AllPopUpClose();
				if (this.m_HitObj != null && !this.m_MovingModeFlag)
				{
					Transform transform = this.m_HitObj.transform.FindChild("Focus");
					if (transform != null)
					{
						transform.gameObject.SetActive(false);
						UIController.CloseShutter(true);
					}
				}
			}
			break;
		case TouchPhase.Moved:
		{
			float fingerDistance = Vector2.Distance(zero, zero2);
			if (fingerDistance < 1f)
			{
				fingerDistance = 1f;
			}
			// Spreading the fingers gives a negative change, which zooms in. For example, backDist
			// 200, now 260 and smooth 30 give -2; size 10 targets 8, and the 0.5 lerp sets 9 this
			// frame.
			float sizeChange = (this.backDist - fingerDistance) / this.m_PinchSmooth;
			if (sizeChange != 0f)
			{
				float newSize = this.m_GameCamera.orthographicSize + sizeChange;
				this.m_GameCamera.orthographicSize = Mathf.Lerp(this.m_GameCamera.orthographicSize, newSize, 0.5f);
				this.m_TouchAssistCamera.orthographicSize = Mathf.Lerp(this.m_TouchAssistCamera.orthographicSize, newSize, 0.5f);
				// The hard clamp is decided from the unsmoothed target, not from the lerped size.
				// The assist camera is held 0.5 lower at the minimum.
				if (newSize >= this.m_PinchMax + 5f)
				{
					this.m_GameCamera.orthographicSize = this.m_PinchMax + 5f;
					this.m_TouchAssistCamera.orthographicSize = this.m_PinchMax + 5f;
				}
				else if (this.m_PinchMin - 1f >= newSize)
				{
					this.m_GameCamera.orthographicSize = this.m_PinchMin - 1f;
					this.m_TouchAssistCamera.orthographicSize = this.m_PinchMin - 1.5f;
				}
				this.backDist = fingerDistance;
				this.m_OldTransZ = sizeChange;
			}
			this.moveDistancePos = this.m_TouchAssistCamera.ScreenToWorldPoint(new Vector3((zero.x + zero2.x) / 2f, (zero.y + zero2.y) / 2f, 0f));
			// The midpoint's world drift since Began is added to the start camera position, so the
			// map stays under the fingers as they move together.
			Vector3 pinchMove = new Vector3(this.beganDistancePos.x - this.moveDistancePos.x, this.beganDistancePos.y - this.moveDistancePos.y, this.beganDistancePos.z - this.moveDistancePos.z);
			Vector3 cameraTarget = new Vector3(this.beganCameraPos.x + pinchMove.x, this.beganCameraPos.y + pinchMove.y, this.beganCameraPos.z);
			float x = cameraTarget.x;
			float y = cameraTarget.y;
			float limitX = 0f;
			float limitY = 0f;
			// Bounds shrink as the view widens. Size 10 gives limitX 80 - 16 = 64 and limitY 68 -
			// 16 = 52.
			limitX = 80f - 1.6f * this.m_GameCamera.orthographicSize;
			limitY = 68f - 1.6f * this.m_GameCamera.orthographicSize;
			// Lower-right region with slanted bounds. For example, size 10, x 20, y -10: limitY
			// becomes 52/104*20 - 52 = -42 and limitX becomes 104/-42*(-52) ≈ 128.8. Since y is
			// above -21 it is kept, and x is kept too.
			if (x > 0f && y < 0f)
			{
				limitY = limitY / (limitX + 40f) * x - limitY;
				limitX = (limitX + 40f) / limitY * (y + limitY);
				if (x > limitX + this.m_CameraCenterPos)
				{
					x = limitX + this.m_CameraCenterPos;
				}
				if (y < limitY / 2f)
				{
					y = limitY / 2f;
				}
				// If the clamp pushes y out of this region, the frame's pan is dropped, and the
				// return also skips the assist-button update below.
				if (y >= 0f)
				{
					return;
				}
				cameraTarget = new Vector3(x, y, cameraTarget.z);
				this.m_GameCamera.transform.position = Vector3.Lerp(this.m_GameCamera.transform.position, cameraTarget, 0.5f);
			}
			else if (x < 0f && y > 0f)
			{
				limitY = (limitY + 30f) * x / limitX + (limitY + 30f);
				if (1f - (y + 30f) / (limitY + 30f) <= 0f)
				{
					limitX = -(80f - 1.6f * this.m_GameCamera.orthographicSize);
				}
				else
				{
					limitX = x / (1f - (y + 30f) / (limitY + 30f));
				}
				if (x < limitX + this.m_CameraCenterPos)
				{
					x = limitX + this.m_CameraCenterPos;
				}
				if (y > (limitY + 30f) / 2f)
				{
					y = (limitY + 30f) / 2f;
				}
				if (y <= 0f)
				{
					return;
				}
				cameraTarget = new Vector3(x, y, cameraTarget.z);
				this.m_GameCamera.transform.position = Vector3.Lerp(this.m_GameCamera.transform.position, cameraTarget, 0.5f);
			}
			else if (x > 0f && y > 0f)
			{
				x = Mathf.Clamp(x, -limitX + 40f + this.m_CameraCenterPos, limitX + 40f + this.m_CameraCenterPos);
				if (y > 30f)
				{
					y = Mathf.Clamp(y, -limitY / 2f + 30f, limitY / 2f + 30f);
				}
				cameraTarget = new Vector3(x, y, cameraTarget.z);
				this.m_GameCamera.transform.position = Vector3.Lerp(this.m_GameCamera.transform.position, cameraTarget, 0.5f);
			}
			else
			{
				if (x > limitX + this.m_CameraCenterPos)
				{
					x = limitX + this.m_CameraCenterPos;
				}
				else if (x < -limitX + this.m_CameraCenterPos)
				{
					x = -limitX + this.m_CameraCenterPos;
				}
				if (y > limitY / 2f)
				{
					y = limitY / 2f;
				}
				else if (y < -limitY / 2f)
				{
					y = -limitY / 2f;
				}
				cameraTarget = new Vector3(x, y, cameraTarget.z);
				this.m_GameCamera.transform.position = Vector3.Lerp(this.m_GameCamera.transform.position, cameraTarget, 0.5f);
			}
			// Keeps the move-assist buttons attached to the object being moved while the camera
			// shifts.
			if (this.m_MovingObjInfo != null)
			{
				UIController.MoveObjectMoveAssistButtons(this.m_MovingObjInfo.transform.position);
			}
			break;
		}
		case TouchPhase.Ended:
			// Clearing the glide keeps the camera from drifting with stale slide velocity after
			// the fingers lift.
			this.m_state = TouchController.TouchState.Ready;
			this.m_PinchFlag = false;
			this.m_Reverb_X = 0f;
			this.m_Reverb_Y = 0f;
			break;
		}
	}

	/// <summary>
	/// Runs only outside a pinch. Each frame it closes 20% of the gap to the nearest zoom bound, so
	/// size 20 with max 14 becomes 18.8, then 17.84.
	/// </summary>
	private void PinchOverLimitCheck()
	{
		// The shop effect animation is left to drive the camera size on its own.
		if (GameCamera.IsPlayingShopExpEffect())
		{
			return;
		}
		if (this.m_GameCamera.orthographicSize < this.m_PinchMin)
		{
			this.m_GameCamera.orthographicSize = Mathf.Lerp(this.m_GameCamera.orthographicSize, this.m_PinchMin, 0.2f);
			this.m_TouchAssistCamera.orthographicSize = Mathf.Lerp(this.m_TouchAssistCamera.orthographicSize, this.m_PinchMin, 0.2f);
		}
		else if (this.m_GameCamera.orthographicSize > this.m_PinchMax)
		{
			this.m_GameCamera.orthographicSize = Mathf.Lerp(this.m_GameCamera.orthographicSize, this.m_PinchMax, 0.2f);
			this.m_TouchAssistCamera.orthographicSize = Mathf.Lerp(this.m_TouchAssistCamera.orthographicSize, this.m_PinchMax, 0.2f);
		}
	}

	public void CheckSlide()
	{
		// Multi-touch belongs to CheckPinch, so slide ignores it.
		if (Input.touchCount > 1)
		{
			return;
		}
		Vector3 mouse = Vector3.zero;
		Vector3 zero = Vector3.zero;
		TouchPhase touchPhase = TouchPhase.Canceled;
		if (Input.touchCount > 0)
		{
			// Any touch while the state is not Slide restarts the drag. This re-anchors the camera
			// after a pinch or after the state was reset elsewhere.
			touchPhase = ((this.m_state != TouchController.TouchState.Slide) ? TouchPhase.Began : Input.GetTouch(0).phase);
			Touch touch = Input.GetTouch(0);
			mouse = touch.position;
			if (Input.touchCount == 2)
			{
				zero = Input.GetTouch(1).position;
			}
		}
		else if (Input.GetMouseButtonDown(0) || this.m_state != TouchController.TouchState.Slide)
		{
			touchPhase = TouchPhase.Began;
		}
		else if (Input.GetMouseButton(0))
		{
			touchPhase = TouchPhase.Moved;
			mouse = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			touchPhase = TouchPhase.Ended;
		}
		if (touchPhase == TouchPhase.Began)
		{
			if (Input.touchCount > 0)
			{
				this.m_PrevInputPosition = mouse;
			}
			else
			{
				this.m_PrevInputPosition = Input.mousePosition;
			}
			// The anchor is stored in world space through the assist camera, so the drag math uses
			// world units rather than pixels.
			this.m_SlideTouchBeganPos = this.m_TouchAssistCamera.ScreenToWorldPoint(this.m_PrevInputPosition);
			this.m_CameraTouchBeganPos = this.m_GameCamera.transform.position;
			if (!this.m_UITouchFlag)
			{
				UIController.AllPopUpClose();
				if (this.m_HitObj != null)
				{
					Transform transform = this.m_HitObj.transform.FindChild("Focus");
					if (transform != null && !this.m_MovingModeFlag)
					{
						transform.gameObject.SetActive(false);
					}
				}
			}
			// Assumed to be a tap until a frame moves more than 1 world unit.
			this.m_OthersTouchFlag = true;
			this.m_TouchMoveCount = 0;
			this.m_TouchStayCount = 0;
			this.m_Reverb_X = 0f;
			this.m_Reverb_Y = 0f;
			this.m_state = TouchController.TouchState.Slide;
		}
		else if (touchPhase == TouchPhase.Moved)
		{
			this.m_SlideTouchNowPos = this.m_TouchAssistCamera.ScreenToWorldPoint(mouse);
			// The camera moves opposite to the finger from its start position, so the map follows
			// the finger. The same regional bounds as in CheckPinch are used, but the position is
			// set directly with no lerp.
			Vector2 slide = this.m_SlideTouchBeganPos - this.m_SlideTouchNowPos;
			float cameraX = slide.x + this.m_CameraTouchBeganPos.x;
			float cameraY = slide.y + this.m_CameraTouchBeganPos.y;
			float limitX = 0f;
			float limitY = 0f;
			limitX = 80f - 1.6f * this.m_GameCamera.orthographicSize;
			limitY = 68f - 1.6f * this.m_GameCamera.orthographicSize;
			if (cameraY < 0f && 0f < cameraX)
			{
				limitY = limitY / (limitX + 40f) * cameraX - limitY;
				limitX = (limitX + 40f) / limitY * (cameraY + limitY);
				if (cameraX > limitX + this.m_CameraCenterPos)
				{
					cameraX = limitX + this.m_CameraCenterPos;
				}
				if (cameraY < limitY / 2f)
				{
					cameraY = limitY / 2f;
				}
				if (cameraY >= 0f)
				{
					return;
				}
				this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
			}
			else if (cameraX < 0f && cameraY > 0f)
			{
				limitY = (limitY + 30f) * cameraX / limitX + (limitY + 30f);
				if (1f - (cameraY + 30f) / (limitY + 30f) <= 0f)
				{
					limitX = -(80f - 1.6f * this.m_GameCamera.orthographicSize);
				}
				else
				{
					limitX = cameraX / (1f - (cameraY + 30f) / (limitY + 30f));
				}
				if (cameraX < limitX + this.m_CameraCenterPos)
				{
					cameraX = limitX + this.m_CameraCenterPos;
				}
				if (cameraY > (limitY + 30f) / 2f)
				{
					cameraY = (limitY + 30f) / 2f;
				}
				if (cameraY <= 0f)
				{
					return;
				}
				this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
			}
			else if (cameraX > 0f && cameraY > 0f)
			{
				cameraX = Mathf.Clamp(cameraX, -limitX + 40f + this.m_CameraCenterPos, limitX + 40f + this.m_CameraCenterPos);
				if (cameraY > 30f)
				{
					cameraY = Mathf.Clamp(cameraY, -limitY / 2f + 30f, limitY / 2f + 30f);
				}
				this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
			}
			else
			{
				cameraX = Mathf.Clamp(cameraX, -limitX + this.m_CameraCenterPos, limitX + this.m_CameraCenterPos);
				cameraY = Mathf.Clamp(cameraY, -limitY / 2f, limitY / 2f);
				this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
			}
			if (this.m_MovingObjInfo != null)
			{
				UIController.MoveObjectMoveAssistButtons(this.m_MovingObjInfo.transform.position);
			}
			// A frame moving less than 0.3 units counts as 1001. For example, 5 fast frames then 3
			// still frames give 5 + 3*1001 = 3008, so the glide is nearly zero. A later fast frame
			// replaces the count with the still-frame count.
			this.m_TouchMoveCount++;
			if (Vector2.Distance(this.m_SlideTouchOldNowPos, this.m_SlideTouchNowPos) < 0.3f)
			{
				this.m_TouchMoveCount += 1000;
				this.m_TouchStayCount++;
			}
			if (Vector2.Distance(this.m_SlideTouchOldNowPos, this.m_SlideTouchNowPos) > 1f)
			{
				this.m_OthersTouchFlag = false;
				if (this.m_TouchMoveCount > 1000)
				{
					this.m_TouchMoveCount = this.m_TouchStayCount;
				}
			}
			this.m_SlideTouchOldNowPos = this.m_SlideTouchNowPos;
		}
		else if (touchPhase == TouchPhase.Ended)
		{
			// The glide velocity is the average world shift per counted frame: 10 units over 5
			// frames gives 2 per frame.
			if (this.m_TouchMoveCount != 0)
			{
				this.m_Reverb_X = (this.m_SlideTouchBeganPos.x - this.m_SlideTouchNowPos.x) / (float)this.m_TouchMoveCount;
				this.m_Reverb_Y = (this.m_SlideTouchBeganPos.y - this.m_SlideTouchNowPos.y) / (float)this.m_TouchMoveCount;
			}
			if (this.m_SlideTouchBeganPos.x - this.m_SlideTouchNowPos.x > 0f)
			{
				this.m_ReverbPositiveFlag_X = true;
			}
			else
			{
				this.m_ReverbPositiveFlag_X = false;
			}
			if (this.m_SlideTouchBeganPos.y - this.m_SlideTouchNowPos.y > 0f)
			{
				this.m_ReverbPositiveFlag_Y = true;
			}
			else
			{
				this.m_ReverbPositiveFlag_Y = false;
			}
			// A drag that never moved more than 1 unit in one frame is treated as a tap and gets
			// no glide.
			if (this.m_OthersTouchFlag)
			{
				this.m_Reverb_X = 0f;
				this.m_Reverb_Y = 0f;
			}
		}
	}

	/// <summary>
	/// Runs every frame that slide handling runs, including during a drag while the glide is still
	/// zero. It adds the glide to the camera and applies the same regional bounds as slide.
	/// </summary>
	public void UpdateReverb()
	{
		float cameraX = 0f;
		float cameraY = 0f;
		float limitX = 0f;
		float limitY = 0f;
		Vector3 localPosition = this.m_GameCamera.transform.localPosition;
		cameraX = localPosition.x + this.m_Reverb_X;
		cameraY = this.m_GameCamera.transform.localPosition.y + this.m_Reverb_Y;
		limitX = 80f - 1.6f * this.m_GameCamera.orthographicSize;
		limitY = 68f - 1.6f * this.m_GameCamera.orthographicSize;
		if (cameraY < 0f && 0f < cameraX)
		{
			limitY = limitY / (limitX + 40f) * cameraX - limitY;
			limitX = (limitX + 40f) / limitY * (cameraY + limitY);
			if (cameraX > limitX + this.m_CameraCenterPos)
			{
				cameraX = limitX + this.m_CameraCenterPos;
			}
			if (cameraY < limitY / 2f)
			{
				cameraY = limitY / 2f;
			}
			// As in slide, a step that would leave the region is skipped, but the glide still
			// decays below only when this return is not taken.
			if (cameraY >= 0f)
			{
				return;
			}
			this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
		}
		else if (cameraX < 0f && cameraY > 0f)
		{
			// Same upper-left bound as in slide, written with the division in a different order
			// but giving the same value.
			limitY = (limitY + 30f) / limitX * cameraX + (limitY + 30f);
			if (1f - (cameraY + 30f) / (limitY + 30f) <= 0f)
			{
				limitX = -(80f - 1.6f * this.m_GameCamera.orthographicSize);
			}
			else
			{
				limitX = cameraX / (1f - (cameraY + 30f) / (limitY + 30f));
			}
			if (cameraX < limitX + this.m_CameraCenterPos)
			{
				cameraX = limitX + this.m_CameraCenterPos;
			}
			if (cameraY > (limitY + 30f) / 2f)
			{
				cameraY = (limitY + 30f) / 2f;
			}
			if (cameraY <= 0f)
			{
				return;
			}
			this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
		}
		else if (cameraX > 0f && cameraY > 0f)
		{
			cameraX = Mathf.Clamp(cameraX, -limitX + 40f + this.m_CameraCenterPos, limitX + 40f + this.m_CameraCenterPos);
			if (cameraY > 30f)
			{
				cameraY = Mathf.Clamp(cameraY, -limitY / 2f + 30f, limitY / 2f + 30f);
			}
			this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
		}
		else
		{
			cameraX = Mathf.Clamp(cameraX, -limitX + this.m_CameraCenterPos, limitX + this.m_CameraCenterPos);
			cameraY = Mathf.Clamp(cameraY, -limitY / 2f, limitY / 2f);
			this.m_GameCamera.transform.position = new Vector3(cameraX, cameraY, this.m_CameraTouchBeganPos.z);
		}
		if (this.m_MovingObjInfo != null)
		{
			UIController.MoveObjectMoveAssistButtons(this.m_MovingObjInfo.transform.position);
		}
		// Decays the glide geometrically. It never reaches exactly zero unless a new drag, a pinch
		// end or a tap resets it.
		this.m_Reverb_X *= this.m_ReverbRate;
		this.m_Reverb_Y *= this.m_ReverbRate;
	}
}
