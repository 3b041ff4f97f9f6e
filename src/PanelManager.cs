/*
 * Runs modal UI panels one at a time through a shared open and close state machine, and handles
 * touch, scrolling and flick paging inside a panel. Every instance reads the same static fields:
 * the current panel, its state, and two parallel stacks holding panels covered by a newer one
 * together with the state each was in. Each instance's Update acts only when it is the current
 * panel; it steps through START_OPEN, OPEN, FINISH_OPEN, OPENED and START_CLOSE, CLOSE,
 * FINISH_CLOSE, calling the matching virtual hook at each step. PlayOpenAnimation and
 * PlayCloseAnimation start these sequences, and FINISH_CLOSE pops the covered panel back to the
 * front. CheckTouch, UpdateReverb and OverLimitCheck are protected helpers that Update does not
 * call; between them they turn raycast hits into button callbacks, drag scroll content, and coast
 * or snap it after release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UI;

public class PanelManager : MonoBehaviour {

	/// <summary>
	/// Decay applied to the coasting speed on each non-flick UpdateReverb call: a speed of 10
	/// becomes 9, then 8.1, then 7.29, shrinking geometrically without reaching zero.
	/// </summary>
	float		m_ReverbRate					= 0.9f;
	Vector3		m_TargetPos						= Vector3.zero;
	/// <summary>
	/// Set in Awake by every instance, so it refers to whichever panel woke last, not necessarily
	/// the current one.
	/// </summary>
	public static PanelManager			sInstance						= null;
	/// <summary>
	/// The only panel whose Update runs the state machine; null means no panel is showing, which is
	/// what IsVisible reports.
	/// </summary>
	public static PanelManager			m_CurrentPanel					= null;
	/// <summary>
	/// Kept in step with m_OldStateList: each push adds one panel and its state, and FINISH_CLOSE
	/// pops them together.
	/// </summary>
	public static Stack<PanelManager>	m_OldPanelList					= new Stack<PanelManager>();
	public static PanelState			m_CurrentState					= PanelState.NONE;
	public static Stack<PanelState>		m_OldStateList					= new Stack<PanelState>();
	/// <summary>
	/// Uses the UI camera when there is one, otherwise the title camera; CheckTouch raycasts
	/// through it and converts screen points to world points with it.
	/// </summary>
	private Camera						m_UICamera						{
		get
		{
			Camera c = UICamera.Get();
			if(c != null)
			{
				return c;
			}
			return TitleCamera.Get();
		}
	}

	/// <summary>
	/// Returns the shared state to empty, discarding covered panels without running any of their
	/// close hooks.
	/// </summary>
	public static void ResetStaticValues()
	{
		m_OldStateList.Clear();
		m_OldPanelList.Clear();
		m_CurrentPanel = null;
		m_CurrentState = PanelState.NONE;
		PanelManager.m_ReservePanel = string.Empty;
	}

	/// <summary>
	/// True from START_OPEN until the panel starts closing or is ended by EndClose.
	/// </summary>
	public bool		Visiable						{ get ; private set; }
	/// <summary>
	/// Overriding either flag to true skips only playing the clip; m_NowPlayAnimName is still set,
	/// so OPEN or CLOSE moves on as soon as that clip is not playing.
	/// </summary>
	protected virtual bool	DontPlayOpenAnimation	{
		get
		{
			return false;
		}
	}
	protected virtual bool	DontPlayCloseAnimation	{
		get
		{
			return false;
		}
	}
	/// <summary>
	/// CLOSE stays in place while this is true, so an override decides how long the close lasts.
	/// </summary>
	protected virtual bool IsCloseAnimationPlaying	{
		get
		{
			return animation.IsPlaying(m_NowPlayAnimName);
		}
	}
	/// <summary>
	/// Caches UIController's background in uiSpriteBorder. The object found by name is returned
	/// without caching, so that Find repeats on every access while UIController is absent.
	/// </summary>
	private exSpriteBorder	m_BackGround	{
		get
		{
			if(uiSpriteBorder != null)
			{
				return uiSpriteBorder;
			}
			if(UIController.sInstance != null)
			{
				return uiSpriteBorder = UIController.sInstance.m_BackGround;
			}
			GameObject go = GameObject.Find("BgParent/Bg");
			if(go != null)
			{
				exSpriteBorder b = go.GetComponent<exSpriteBorder>();
				if(b != null)
				{
					return b;
				}
			}
			return null;
		}
	}

	protected void Awake()
	{
		PanelManager.sInstance = this;
	}

	/// <summary>
	/// Creates a child button whose callback target is this panel; OnEscape hands it to
	/// ButtonReleased, so the back key goes through the same handler as a tapped close button.
	/// </summary>
	protected virtual void Start()
	{
		this.dummyBackKeyButton = new GameObject("CloseButton");
		ButtonManager button = this.dummyBackKeyButton.AddComponent<ButtonManager>();
		button.CallBackClass = this.gameObject;
		this.dummyBackKeyButton.transform.parent = this.gameObject.transform;
	}

	public static bool IsVisible()
	{
		return (PanelManager.m_CurrentPanel != null);
	}

	/// <summary>
	/// Most states advance one step per frame. The guard in each case makes every non-current
	/// instance return without touching the shared state.
	/// </summary>
	protected virtual void Update()
	{
		switch(PanelManager.m_CurrentState)
		{
		case PanelState.START_OPEN:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			if(!this.m_TutorialFlag)
			{
				// Puts the background 3 units beyond the new panel in z and clears its color,
				// unless the panel is in tutorial mode.
				if(PanelManager.m_CurrentPanel != null && this.m_BackGround != null)
				{
					Vector3 pos = this.m_BackGround.transform.position;
					this.m_BackGround.transform.position = new Vector3(pos.x, pos.y, PanelManager.m_CurrentPanel.transform.position.z + 3.0f);
					this.m_BackGround.color = Color.clear;
				}
				if(BackGroundAnimation.sInstance != null)
				{
					BackGroundAnimation.sInstance.SetBg(true);
				}
			}
			// Touch stays off for the whole open animation; FINISH_CLOSE turns it back on.
			UIController.CloseShutter(true);
			TouchController.m_TouchableFlag = false;
			this.Visiable = true;
			this.StartOpen();
			// Drops any coasting speed left from the previous time this panel was shown.
			ResetReverb();
			PanelManager.SetState(PanelState.OPEN);
			break;
		case PanelState.OPEN:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			this.Open();
			// A clip that never started reads as not playing, so a skipped or missing open
			// animation reaches FINISH_OPEN on the next frame.
			if(!animation.IsPlaying(this.m_NowPlayAnimName))
			{
				PanelManager.SetState(PanelState.FINISH_OPEN);
			}
			break;
		case PanelState.FINISH_OPEN:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			this.FinishOpen();
			PanelManager.SetState(PanelState.OPENED);

			TutorialController.OnFinishOpenDialog(this.gameObject.name);
			break;
		case PanelState.OPENED:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			this.Opened();
			break;
		case PanelState.START_CLOSE:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			this.Visiable = false;
			this.StartClose();
			// When a covered panel will return, the background moves behind that panel; when none
			// remains, the background goes back to its resting local position and the background
			// animation is switched off.
			if(!this.m_TutorialFlag)
			{
				if(PanelManager.m_OldPanelList.Count > 0)
				{
					if(this.m_BackGround != null)
					{
						Vector3 pos = this.m_BackGround.transform.position;
						this.m_BackGround.transform.position = new Vector3(pos.x, pos.y, m_OldPanelList.Peek().transform.position.z + 3.0f);
					}
				}
				else
				{
					if(this.m_BackGround != null)
					{
						this.m_BackGround.transform.localPosition = new Vector3(0.0f, 0.0f, 440.0f);
					}
					if(BackGroundAnimation.sInstance != null)
					{
						BackGroundAnimation.sInstance.SetBg(false);
					}
				}
			}
			PanelManager.SetState(PanelState.CLOSE);
			break;
		case PanelState.CLOSE:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			this.Close();
			if(!this.IsCloseAnimationPlaying)
			{
				PanelManager.SetState(PanelState.FINISH_CLOSE);
			}
			break;
		case PanelState.FINISH_CLOSE:
			if(PanelManager.m_CurrentPanel != this.GetComponent<PanelManager>())
			{
				return;
			}
			// Touch comes back only if no speech is running and no shop-extension purchase is in
			// progress.
			if(SpeechManager.m_SpeechingFlag == false
				&& ShopDialog.m_BuyExtendShop == false
			)
			{
				TouchController.m_TouchableFlag = true;
			}
			this.FinishClose();
			m_CurrentPanel = null;
			// The covered panel becomes current again and resumes in the state it was pushed with,
			// so a panel covered while OPENED goes straight back to calling Opened each frame.
			// Touch is switched off again for that hand-over.
			if(PanelManager.m_OldPanelList.Count > 0)
			{
				TouchController.m_TouchableFlag = false;
				m_CurrentPanel = PanelManager.m_OldPanelList.Pop();
				// A panel with this name always resumes as OPENED, whatever state it was covered
				// in.
				if(m_CurrentPanel.name != "DialogLoginBonus")
				{
					PanelManager.m_CurrentState = PanelManager.m_OldStateList.Pop();
				}
				else
				{
					PanelManager.m_CurrentState = PanelState.OPENED;
				}
			}
			// Balances the _LoadTexture call made when this panel was opened.
			this._UnloadTexture();
			// A panel name reserved by ClosePanelReserve is closed only after this panel has fully
			// finished closing.
			if(m_ReservePanel != string.Empty)
			{
				UIController.CloseDialog(m_ReservePanel);
				m_ReservePanel = string.Empty;
			}
			// The action runs last, after the stacks have been popped, so it sees the restored
			// panel as current.
			if(m_AfterCloseAction != null)
			{
				m_AfterCloseAction();
				m_AfterCloseAction = null;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Update calls StartOpen, FinishOpen, StartClose and FinishClose once each. It calls Open on
	/// every frame of OPEN, Opened on every frame of OPENED and Close on every frame of CLOSE.
	/// </summary>
	protected virtual void StartOpen()
	{
	}
	protected virtual void Open()
	{
	}
	protected virtual void FinishOpen()
	{
	}
	protected virtual void Opened()
	{
	}
	protected virtual void StartClose()
	{
	}
	protected virtual void Close()
	{
	}
	protected virtual void FinishClose()
	{
	}
	public virtual void ButtonReleased(ButtonManager iButton)  {}

	/// <summary>
	/// Writes the shared state with no check of which panel is current.
	/// </summary>
	public static void SetState(PanelState state)
	{
		m_CurrentState = state;
	}
	public static PanelState GetState()
	{
		return m_CurrentState;
	}

	/// <summary>
	/// Retains this panel's textures, then makes the given panel current in START_OPEN. Example:
	/// panel A is OPENED and B opens with an animation, so A and OPENED are pushed; when B finishes
	/// closing, A returns as current in OPENED. With a null animation name, or a panel named
	/// DialogShopOrder, nothing is pushed, so the replaced panel does not come back.
	/// </summary>
	public void PlayOpenAnimation(string animationName, PanelManager panel)
	{
		this._LoadTexture();
		Action closed = null;
		if(animationName != null && panel.name != "DialogShopOrder")
		{
			m_NowPlayAnimName = animationName;
			if(!DontPlayOpenAnimation)
			{
				animation.Play(m_NowPlayAnimName);
			}
			// A panel that has begun to close is not kept under the new one: its close ends here
			// (its close animation had already taken it off the screen); its after-close action
			// runs once the new panel is in front.
			if(PanelManager.m_CurrentPanel != null && PanelManager.m_CurrentPanel != panel
				&& (PanelManager.m_CurrentState == PanelState.START_CLOSE || PanelManager.m_CurrentState == PanelState.CLOSE))
			{
				closed = PanelManager.m_CurrentPanel.EndClose();
			}
			else if(PanelManager.m_CurrentPanel != null && PanelManager.m_CurrentPanel.name != "DialogCaution")
			{
				PanelManager.m_OldPanelList.Push(m_CurrentPanel);
				PanelManager.m_OldStateList.Push(PanelManager.m_CurrentState);
			}
		}
		// If the given panel is already current, its open sequence starts again from START_OPEN.
		PanelManager.m_CurrentPanel = panel;
		PanelManager.SetState(PanelState.START_OPEN);
		if(closed != null)
		{
			closed();
		}
	}
	/// <summary>
	/// A null afterAct leaves any action stored earlier in place.
	/// </summary>
	public void PlayCloseAnimation(string animationName, Action afterAct = null)
	{
		if(afterAct != null)
		{
			this.m_AfterCloseAction = afterAct;
		}
		// A panel that another has already replaced in front (e.g. a caution that has just opened
		// the ruby dialog) closes at once, out of the stack; the panel in front stays. A panel that
		// is not showing has nothing to close.
		if(PanelManager.m_CurrentPanel != null && PanelManager.m_CurrentPanel != this)
		{
			if(this.gameObject.activeSelf)
			{
				CloseBehind();
			}
			return;
		}
		// With a null name, m_NowPlayAnimName keeps the last clip name, and
		// IsCloseAnimationPlaying tests that clip.
		if(animationName != null)
		{
			m_NowPlayAnimName = animationName;
			if(!DontPlayCloseAnimation)
			{
				animation.Play(m_NowPlayAnimName);
			}
		}
		PanelManager.SetState(PanelState.START_CLOSE);
	}
	/// <summary>
	/// Update calls StartClose only when it leaves START_CLOSE, so the hook runs here only if that
	/// has not happened yet; the per-frame Close hook is skipped. The after-close action is handed
	/// back instead of run, and the stacks and current panel are left to the caller.
	/// </summary>
	Action EndClose()
	{
		this.Visiable = false;
		if(PanelManager.m_CurrentState == PanelState.START_CLOSE)
		{
			this.StartClose();
		}
		this.FinishClose();
		this._UnloadTexture();
		Action act = m_AfterCloseAction;
		m_AfterCloseAction = null;
		return act;
	}
	/// <summary>
	/// Stack.ToArray lists items top first, so walking the array from its last index and pushing
	/// rebuilds the original order. Example: bottom-to-top A, B, C gives the array C, B, A;
	/// removing B pushes A, then C, leaving A, C. An entry with no state at the same index is
	/// dropped along with this panel.
	/// </summary>
	void CloseBehind()
	{
		PanelManager[] panels = PanelManager.m_OldPanelList.ToArray();
		PanelState[] states = PanelManager.m_OldStateList.ToArray();
		PanelManager.m_OldPanelList.Clear();
		PanelManager.m_OldStateList.Clear();
		for(int i = panels.Length - 1; i >= 0; i--)
		{
			if(panels[i] != this && i < states.Length)
			{
				PanelManager.m_OldPanelList.Push(panels[i]);
				PanelManager.m_OldStateList.Push(states[i]);
			}
		}
		this.FinishClose();
		if(m_AfterCloseAction != null)
		{
			Action act = m_AfterCloseAction;
			m_AfterCloseAction = null;
			act();
		}
	}

	/// <summary>
	/// Sets START_CLOSE for whichever panel is current, without an animation, so CLOSE passes as
	/// soon as no clip is playing. The background animation is switched off at once, even if
	/// covered panels remain.
	/// </summary>
	public void CloseNonAnimation(Action afterAct = null)
	{
		if(afterAct != null)
		{
			this.m_AfterCloseAction = afterAct;
		}
		PanelManager.SetState(PanelState.START_CLOSE);
		if(BackGroundAnimation.sInstance != null)
		{
			BackGroundAnimation.sInstance.SetBg(false);
		}
	}

	/// <summary>
	/// One slot only: a later call replaces an earlier name before it is used.
	/// </summary>
	public static void ClosePanelReserve(string panelName)
	{
		PanelManager.m_ReservePanel = panelName;
	}

	// タッチ状態の管理
	protected void	CheckTouch()
	{
		// One ray per call from the mouse position. When it hits nothing, only the Escape check at
		// the end runs.
		Ray iTouchRay_ = this.m_UICamera.ScreenPointToRay(Input.mousePosition);
		// 作成したRayとオブジェクトのColliderが交差しているかを調べる
		RaycastHit		oRaycastHit_;
		if(Physics.Raycast(iTouchRay_, out oRaycastHit_))
		{
			// Canceled matches none of the branches below, so a frame with no press, hold or
			// release does nothing.
			TouchPhase	iTouchController_					= TouchPhase.Canceled;
			Vector3	iPosition_								= Vector3.zero;
			// タッチ状態の確認
			if(Input.touchCount > 0)
			{
				iTouchController_						= Input.GetTouch(0).phase;
				iPosition_								= Input.GetTouch(0).position;
			}
			else if(Input.GetMouseButtonDown(0))
			{
				iTouchController_						= TouchPhase.Began;
				this.m_PrevInputPosition				= Input.mousePosition;
			}
			else if(this.m_PrevInputPosition == Input.mousePosition && Input.GetMouseButton(0))
			{
				iTouchController_						= TouchPhase.Stationary;
				iPosition_								= Input.mousePosition;
			}
			else if(this.m_PrevInputPosition != Input.mousePosition && Input.GetMouseButton(0))
			{
				iTouchController_						= TouchPhase.Moved;
				iPosition_								= Input.mousePosition;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				iTouchController_						= TouchPhase.Ended;
			}
			// タッチ開始
			if(iTouchController_ == TouchPhase.Began)
			{
				ButtonManager	oButton_	= oRaycastHit_.transform.GetComponent<ButtonManager>();
				this.m_LastTouchObj							= oRaycastHit_.transform.gameObject;
				// For a touch, the press position is recorded here, so both touches and the mouse
				// start from m_PrevInputPosition.
				if(Input.touchCount > 0)
				{
					this.m_PrevInputPosition				= iPosition_;
				}
				// This world point is the start for both scroll dragging and UIObject dragging.
				this.m_ScrollTouchBeganPos					= this.m_UICamera.ScreenToWorldPoint(this.m_PrevInputPosition);
				if(this.m_ScrollState != ScrollState.NONE && this.m_ScrollObj != null)
				{
					this.m_TouchObjBeganPos					= this.m_ScrollObj.transform.localPosition;
				}
				// The tag picks the handling: pressed buttons get callbacks and a press animation,
				// NonAnimButton skips the animation, TransparentButton gets only its began
				// callback, and UIObject starts a drag unless the order tutorial is playing.
				switch(oRaycastHit_.transform.tag)
				{
				case "Button":
				case "ScrollerButton":
					if(oButton_ != null)
					{
						this.ButtonCheck(oButton_, "Began");
					}
					break;
				case "NonAnimButton":
					if(oButton_ != null)
					{
						this.ButtonCheck(oButton_, "Began", true);
					}
					break;
				case "TransparentButton":
					if(oButton_ != null)
					{
						oButton_.OnTouchBeganCallBack();
					}
					break;
				case "UIObject":
					if(!TutorialController.PlayingOrderTutorial())
					{
						this.m_MoveUIFlag							= true;
						this.m_MoveUIBeganPos						= this.m_LastTouchObj.transform.localPosition;
						this.m_LastTouchObj.animation.Play("SelectObjectAnimation");
						{
							OrderUserItem	oOrderUserItem_				= oRaycastHit_.transform.GetComponent<OrderUserItem>();
							if(oOrderUserItem_ != null)
							{
								oOrderUserItem_.SetVisiblity(true);
							}
						}
					}
					break;
				}
				// Counters are reset for each new gesture. A last-add time of 0.1 means the first
				// long-press add comes once the timer passes 0.2 seconds.
				this.m_TouchMoveCount						= 0;
				this.m_TouchStayCount						= 0;
				this.m_Reverb_X								= 0;
				this.m_Reverb_Y								= 0;
				this.m_ScrollFlag							= false;
				// 長押しオーダー時間の初期化
				this.m_LongTouchUIObjectTimer				= 0.0f;
				this.m_LastAddUIObjectTime					= 0.1f;
				// Setting the snap time to its maximum stops UpdateReverb from snapping while the
				// finger is down.
				this.ResetFlick();
			}
			// スワイプ中
			else if(
				iTouchController_ == TouchPhase.Moved
				|| iTouchController_ == TouchPhase.Stationary
			)
			{
				// タッチしているオブジェクトを移動させる
				if(this.m_MoveUIFlag)
				{
					// The dragged object keeps its start position plus the finger's world
					// movement, raised by 30 in y.
					if(this.m_LastTouchObj.tag != "UIObject")
					{
						this.m_MoveUIFlag						= false;
					}
					else
					{
						// 移動先の位置を割り出す
						this.m_MoveUITouchNowPos				= this.m_UICamera.ScreenToWorldPoint(iPosition_);
						Vector3	iTouchMovePosition_						= this.m_MoveUITouchNowPos - this.m_ScrollTouchBeganPos;
						float	fPosition_X								= iTouchMovePosition_.x + this.m_MoveUIBeganPos.x;
						float	fPosition_Y								= iTouchMovePosition_.y + this.m_MoveUIBeganPos.y + 30.0f;
						if(this.m_LastTouchObj != null)
						{
							// どのくらい長押ししているか計測
							this.m_LongTouchUIObjectTimer				+= Time.deltaTime;
							// タッチ中のオブジェクトを移動させる
							this.m_LastTouchObj.transform.localPosition	= new Vector3(fPosition_X, fPosition_Y, this.m_MoveUIBeganPos.z);
							// 移動が無ければ長押し命令を下す
							if(Vector3.Distance(this.m_MoveUITouchNowPos, this.m_ScrollTouchBeganPos) < 100.0f)
							{
								// 前回生成した時間より0.1秒以上経ったら生成。
								if(this.m_LongTouchUIObjectTimer > this.m_LastAddUIObjectTime + 0.1f)
								{
									OrderUserItem	oOrderUserItem_							= this.m_LastTouchObj.GetComponent<OrderUserItem>();
									if(oOrderUserItem_ != null)
									{
										oOrderUserItem_.AddItemSingle();
									}
									this.m_LastAddUIObjectTime								= this.m_LongTouchUIObjectTimer;
								}
							}
						}
					}
				}
				else
				{
					ButtonManager	oButton_				= oRaycastHit_.transform.GetComponent<ButtonManager>();
					this.m_ScrollTouchNowPos				= this.m_UICamera.ScreenToWorldPoint(iPosition_);
					Vector2	iTouchMovePosition_				= this.m_ScrollTouchNowPos - this.m_ScrollTouchBeganPos;
					// スクロールが有効な状態で尚且つスクロールの上でスワイプしているとき
					if(oRaycastHit_.transform.tag == "Scroller"
						|| oRaycastHit_.transform.tag == "ScrollerButton")
					{
						if(oButton_ != null)
						{
							if(this.m_LastTouchObj != oRaycastHit_.transform.gameObject)
							{
								if(this.m_LastTouchObj != null)
								{
									ButtonManager oButtonManager					= this.m_LastTouchObj.GetComponent<ButtonManager>();
									if(oButtonManager != null)
									{
										oButtonManager.StartAnimation("Release");
									}
								}
								this.m_LastTouchObj					= oRaycastHit_.transform.gameObject;
							}
							oButton_.OnTouchMoveCallBack();
						}
						if((this.m_ScrollState & ScrollState.WIDTH) != 0 && this.m_ScrollObj != null)
						{
							// 動かせるオブジェクトの制限
							float	fPosition_X						= iTouchMovePosition_.x + this.m_TouchObjBeganPos.x;
							this.m_ScrollObj.transform.localPosition = new Vector3(
								fPosition_X,
								this.m_ScrollObj.transform.localPosition.y,
								this.m_ScrollObj.transform.localPosition.z);
							// For negative x the page is floor(|x| / |size|), plus one when the
							// remainder passes half a page. Example: size 600 and x -950 give a
							// remainder of 350, which is over 300, so the page is 1 + 1 = 2, then
							// clamped to 0 through max - 1. Zero or positive x is page 0.
							if(m_Flick.m_IsFlickEnable)
							{
								if(fPosition_X < 0)
								{
									float	fPageAbsX					= Mathf.Abs(fPosition_X) % Mathf.Abs(this.m_Flick.m_PageSize);
									if(fPageAbsX > Mathf.Abs(this.m_Flick.m_PageSize) / 2.0f)
									{
										m_Flick.m_PageIndex			= Mathf.FloorToInt(Mathf.Abs(fPosition_X) / Mathf.Abs(this.m_Flick.m_PageSize));
										m_Flick.m_PageIndex			+= 1;
									}
									else
									{
										m_Flick.m_PageIndex			= Mathf.FloorToInt(Mathf.Abs(fPosition_X) / Mathf.Abs(this.m_Flick.m_PageSize));
									}
									if(this.m_Flick.m_PageIndex <  0)
									{
										this.m_Flick.m_PageIndex	 = 0;
									}
									if(this.m_Flick.m_MaxPageNum <= this.m_Flick.m_PageIndex)
									{
										this.m_Flick.m_PageIndex	= this.m_Flick.m_MaxPageNum - 1;
									}
								}
								else
								{
									this.m_Flick.m_PageIndex		= 0;
								}
							}
						}
						if((this.m_ScrollState & ScrollState.HEIGHT) != 0 && this.m_ScrollObj != null)
						{
							float	fPosition_Y						= iTouchMovePosition_.y + this.m_TouchObjBeganPos.y;
							this.m_ScrollObj.transform.localPosition = new Vector3(
								this.m_ScrollObj.transform.localPosition.x,
								fPosition_Y,
								this.m_ScrollObj.transform.localPosition.z);
						}
					}
					else
					{
						// Once the finger leaves the pressed button, the pressed object is cleared
						// so Ended will not fire on it. If the button has FocusOutIsReleaseFlag
						// set, it gets a Moved check at once.
						ButtonManager oButtonManager = null;
						if(this.m_LastTouchObj != null)
						{
							oButtonManager					= this.m_LastTouchObj.GetComponent<ButtonManager>();
						}
						if(this.m_LastTouchObj != oRaycastHit_.transform.gameObject && oButtonManager != null)
						{
							this.m_LastTouchObj				= null;
							if(oButtonManager.FocusOutIsReleaseFlag)
							{
								this.ButtonCheck(oButtonManager, "Moved", oButtonManager.tag == "NonAnimButton"); 
							}
						}
					}
					// Each drag frame adds 1; a frame that moves under 0.3 units adds another 1000
					// and counts as a stay. A later frame moving over 1.0 resets the count to the
					// stay count. Example: a count of 1006 with 1 stay, then a fast frame, gives
					// 1007 and then 1.
					this.m_TouchMoveCount						+= 1;
					if(Vector2.Distance(this.m_ScrollTouchOldNowPos, this.m_ScrollTouchNowPos) < 0.3f)
					{
						this.m_TouchMoveCount					+= 1000;
						this.m_TouchStayCount					+= 1;
					}
					if(Vector2.Distance(this.m_ScrollTouchOldNowPos, this.m_ScrollTouchNowPos) > 1.0f && this.m_TouchMoveCount > 1000)
					{
						this.m_TouchMoveCount					= this.m_TouchStayCount;
					}
					// More than 100 units from the start marks the gesture as a scroll. Ended then
					// ignores ScrollerButton and TransparentButton hits.
					if(Vector2.Distance(this.m_ScrollTouchBeganPos, this.m_ScrollTouchNowPos) > 100.0f)
					{
						this.m_ScrollFlag						= true;
					}
					this.m_ScrollTouchOldNowPos					= this.m_ScrollTouchNowPos;
				}
			}
			// タッチ終了
			else if(iTouchController_ == TouchPhase.Ended)
			{
				// タッチしているオブジェクトを移動させる
				if(this.m_MoveUIFlag)
				{
					if(this.m_LastTouchObj != null)
					{
						OrderUserItem	oOrderUserItem_							= this.m_LastTouchObj.GetComponent<OrderUserItem>();
						if(oOrderUserItem_ != null)
						{
							oOrderUserItem_.AddItemSingle();
							oOrderUserItem_.ResetPosition();
							this.m_LastTouchObj.animation.Play("ReleaseObjectAnimation");
						}
					}
					this.m_MoveUIFlag					= false;
				}
				else
				{
					ButtonManager	oButton_	= oRaycastHit_.transform.GetComponent<ButtonManager>();
					if(this.m_ScrollFlag == false)
					{
						switch(oRaycastHit_.transform.tag)
						{
						case "Button":
							if(oButton_ != null && this.m_LastTouchObj != null && this.m_LastTouchObj == oRaycastHit_.transform.gameObject)
							{
								this.m_LastTouchObj			= null;
								this.ButtonCheck(oButton_, "Ended");
							}
							break;
						case "NonAnimButton":
							if(oButton_ != null && this.m_LastTouchObj != null && this.m_LastTouchObj == oRaycastHit_.transform.gameObject)
							{
								this.m_LastTouchObj			= null;
								this.ButtonCheck(oButton_, "Ended", true);
							}
							break;
						case "ScrollerButton":
							if(oButton_ != null)
							{
								this.m_LastTouchObj			= null;
								this.ButtonCheck(oButton_, "Ended");
							}
							break;
						case "TransparentButton":
							if(oButton_ != null)
							{
								oButton_.OnTouchEndCallBack();
							}
							break;
						case "UIObject":
							if(this.m_LastTouchObj != null)
							{
								OrderUserItem	oOrderUserItem_		= this.m_LastTouchObj.GetComponent<OrderUserItem>();
								if(oOrderUserItem_ != null)
								{
									oOrderUserItem_.ResetPosition();
								}
							}
							break;
						}
					}
					else
					{
						switch(oRaycastHit_.transform.tag)
						{
						case "Button":
							if(oButton_ != null && this.m_LastTouchObj != null && this.m_LastTouchObj == oRaycastHit_.transform.gameObject)
							{
								this.m_LastTouchObj			= null;
								this.ButtonCheck(oButton_, "Ended");
							}
							break;
						case "NonAnimButton":
							if(oButton_ != null && this.m_LastTouchObj != null && this.m_LastTouchObj == oRaycastHit_.transform.gameObject)
							{
								this.m_LastTouchObj			= null;
								this.ButtonCheck(oButton_, "Ended", true);
							}
							break;
						case "UIObject":
							if(this.m_LastTouchObj != null)
							{
								OrderUserItem	oOrderUserItem_		= this.m_LastTouchObj.GetComponent<OrderUserItem>();
								if(oOrderUserItem_ != null)
								{
									oOrderUserItem_.ResetPosition();
								}
							}
							break;
						}
					}
					// Restores any scale left by a press animation, so the object ends at normal
					// size.
					if(this.m_LastTouchObj != null)
					{
						this.m_LastTouchObj.transform.localScale = Vector3.one;
						this.m_LastTouchObj				= null;
					}
					// With flicks on, a quick gesture (count below m_EnableFlickCount) that
					// carried the content more than m_EnableFlickTravel past the page start steps
					// one page. Example: size -600, page 1 and x -750 give -150, so the page
					// becomes 2 and the target -1200. Without flicks, the coasting speed is the
					// drag distance divided by the count: 300 units over 10 frames gives 30.
					if(this.m_TouchMoveCount != 0)
					{
						if(m_Flick.m_IsFlickEnable)
						{
							if(this.m_TouchMoveCount < this.m_Flick.m_EnableFlickCount)
							{
								float	currentPos					= this.m_ScrollObj.transform.localPosition.x - m_Flick.m_PageIndex * m_Flick.m_PageSize;
								if(currentPos < 0 && Mathf.Abs(currentPos) > m_Flick.m_EnableFlickTravel)
								{
									m_Flick.m_PageIndex += 1;
								}
								else if(currentPos > 0 && Mathf.Abs(currentPos) > m_Flick.m_EnableFlickTravel)
								{
									m_Flick.m_PageIndex--;
								}
								if(this.m_Flick.m_PageIndex <  0)
								{
									this.m_Flick.m_PageIndex	 = 0;
								}
								if(this.m_Flick.m_MaxPageNum <= this.m_Flick.m_PageIndex)
								{
									this.m_Flick.m_PageIndex	= this.m_Flick.m_MaxPageNum - 1;
								}

							}
							this.m_Flick.m_TargetPos = this.m_Flick.m_PageIndex * this.m_Flick.m_PageSize;
							this.m_Flick.m_StoreTime = 0.0f;
						}
						else
						{
							this.m_Reverb_X				= (this.m_ScrollTouchNowPos.x - this.m_ScrollTouchBeganPos.x) / this.m_TouchMoveCount;
							this.m_Reverb_Y				= (this.m_ScrollTouchNowPos.y - this.m_ScrollTouchBeganPos.y) / this.m_TouchMoveCount;
						}
					}
				}
			}
		}
		// Checked on every call, whether or not the ray hit anything.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			this.OnEscape();
		}
	}
	// ボタン判定
	// タッチしたボタンが有効なものかの判定を行うメソッド
	public void	ButtonCheck(ButtonManager button, string touchType, bool nonAnim = false)
	{
		if(button != null)
		{
			switch(touchType)
			{
			case "Began":
				if(button.MethodToInvoke != null)
				{
					button.OnTouchBeganCallBack();
				}
				if(!nonAnim)
				{
					button.StartAnimation("Press");
				}
				break;
			case "Moved":
				if(button.MethodToMoved != null)
				{
					button.OnTouchMoveCallBack();
				}
				if(!nonAnim)
				{
					button.StartAnimation("Release");
				}
				break;
			case "Ended":
				if(button.MethodToEnded != null)
				{
					button.OnTouchEndCallBack();
				}
				if(!nonAnim)
				{
					button.StartAnimation("Release");
				}
				break;
			}
		}
	}

	// 跳ね返りの更新
	protected void UpdateReverb()
	{
		// Each call interpolates from the current position, not the start, by StoreTime /
		// ExcursionTime, so the motion eases out and lands on the target once the ratio reaches 1.
		// After that the snap idles until a new target resets StoreTime.
		if(m_Flick.m_IsFlickEnable)
		{
			if(m_Flick.m_StoreTime < m_Flick.m_ExcursionTime)
			{
				m_Flick.m_StoreTime			+= Time.deltaTime;
				Vector3 sourPos				= this.m_ScrollObj.transform.localPosition;
				Vector3 sourcePos			= sourPos;
				Vector3 desPos				= new Vector3(m_Flick.m_TargetPos, sourPos.y, sourPos.z);

				this.m_ScrollObj.transform.localPosition = Vector3.Lerp(sourcePos, desPos, m_Flick.m_StoreTime / m_Flick.m_ExcursionTime);
			}
		}
		else
		{
			float	fPosition_X							= 0.0f;
			float	fPosition_Y							= 0.0f;
			// The speed is added and then decayed, so the content drifts ever more slowly in the
			// direction of the release.
			if((this.m_ScrollState & ScrollState.WIDTH) != 0 && this.m_ScrollObj != null)
			{
				fPosition_X							= this.m_ScrollObj.transform.localPosition.x + this.m_Reverb_X;
				this.m_ScrollObj.transform.localPosition = new Vector3(
					fPosition_X,
					this.m_ScrollObj.transform.localPosition.y,
					this.m_ScrollObj.transform.localPosition.z);
				this.m_Reverb_X						*= m_ReverbRate;
			}
			if((this.m_ScrollState & ScrollState.HEIGHT) != 0 && this.m_ScrollObj != null)
			{
				fPosition_Y							= this.m_ScrollObj.transform.localPosition.y + this.m_Reverb_Y;
				this.m_ScrollObj.transform.localPosition = new Vector3(
					this.m_ScrollObj.transform.localPosition.x,
					fPosition_Y,
					this.m_ScrollObj.transform.localPosition.z);
				this.m_Reverb_Y						*= m_ReverbRate;
			}
		}
	}
	protected void ResetFlick()
	{
		this.m_Flick.m_TargetPos			= 0;
		this.m_Flick.m_StoreTime			= float.MaxValue;
	}
	protected void ResetReverb()
	{
		this.m_Reverb_X						= 0;
		this.m_Reverb_Y						= 0;
	}
	/// <summary>
	/// One-based while flicks are on; 0 means paging is off.
	/// </summary>
	protected int GetPageIndex()
	{
		if(m_Flick.m_IsFlickEnable)
		{
			return m_Flick.m_PageIndex + 1;
		}
		return 0;
	}
	/// <summary>
	/// Moving before the first page is undone by the clamp in SetPageIndex: from page 0 it stays at
	/// 0.
	/// </summary>
	protected void PrevPage()
	{
		if(m_Flick.m_IsFlickEnable)
		{
			m_Flick.m_PageIndex--;
			this.SetPageIndex(m_Flick.m_PageIndex);
		}
	}
	protected void NextPage()
	{
		if(m_Flick.m_IsFlickEnable)
		{
			m_Flick.m_PageIndex++;
			this.SetPageIndex(m_Flick.m_PageIndex);
		}
	}
	/// <summary>
	/// Clamps m_Flick.m_PageIndex to 0 through m_MaxPageNum - 1, then starts a snap to that page.
	/// </summary>
	protected void SetPageIndex(int index)
	{
		if(m_Flick.m_IsFlickEnable)
		{
			if(this.m_Flick.m_PageIndex <  0)
			{
				this.m_Flick.m_PageIndex							= 0;
			}
			if(this.m_Flick.m_MaxPageNum <= this.m_Flick.m_PageIndex)
			{
				this.m_Flick.m_PageIndex							= this.m_Flick.m_MaxPageNum - 1;
			}
			m_Flick.m_TargetPos									= m_Flick.m_PageIndex * m_Flick.m_PageSize;
			m_Flick.m_StoreTime									= 0.0f;
		}
	}
	/// <summary>
	/// Serialized so it can be set per panel. m_TargetPos and m_StoreTime hold the state of the
	/// snap while it runs.
	/// </summary>
	[Serializable]
	public class	FlickerParam
	{
		public bool					m_IsFlickEnable					= false;		// フリックが有効?
		public float				m_EnableFlickCount				= 10.0f;		// フリックが可能な間隔
		public float				m_EnableFlickTravel				= 100.0f;		// フリックが可能な距離
		public int					m_MaxPageNum;									// 最大ページ数
		public float				m_PageSize;										// 1ページの大きさ
		public int					m_PageIndex;									// 現在のページ番号
		public float				m_ExcursionTime					= 1.0f;			// 移動時間
		public float				m_TargetPos						= 0;
		public float				m_StoreTime						= 0;
	}

	/// <summary>
	/// The same limit is used for both axes in OverLimitCheck.
	/// </summary>
	protected void			SetLimit(float limit)
	{
		this.m_Limit = limit;
	}
	/// <summary>
	/// The horizontal range runs from m_Limit up to 0, and the vertical range from 0 up to m_Limit.
	/// Content outside the range is pulled 30% of the way back on each call: x = 50 goes to 35,
	/// then 24.5, and so on.
	/// </summary>
	protected void			OverLimitCheck()
	{
		if(this.m_ScrollObj != null)
		{
			Vector3	position			= this.m_ScrollObj.transform.localPosition;
			Vector3	positionLimit		= Vector3.zero;
			float	WIDTHLimit			= 0.0f;
			float	HEIGHTLimit			= 0.0f;
			if((this.m_ScrollState & ScrollState.WIDTH) != 0)
			{
				WIDTHLimit				= this.m_Limit;

				if(this.m_ScrollObj.transform.localPosition.x > 0.1f)
				{
					positionLimit			= new Vector3(0, position.y, position.z );

					this.m_ScrollObj.transform.localPosition = Vector3.Lerp(position, positionLimit, position.x < 0.1f ? 1.0f : 0.3f);
				}
				else if(this.m_ScrollObj.transform.localPosition.x < WIDTHLimit)
				{
					positionLimit			= new Vector3(WIDTHLimit, position.y, position.z );
					this.m_ScrollObj.transform.localPosition = Vector3.Lerp(position, positionLimit, position.x > WIDTHLimit ? 1.0f : 0.3f);
				}
			}
			if((this.m_ScrollState & ScrollState.HEIGHT) != 0)
			{
				HEIGHTLimit				= this.m_Limit;
				if(this.m_ScrollObj.transform.localPosition.y < -0.1f)
				{
					positionLimit			= new Vector3(position.x, 0, position.z );
					this.m_ScrollObj.transform.localPosition = Vector3.Lerp(position, positionLimit, position.y > -0.1 ? 1.0f : 0.3f);
				}
				else if(this.m_ScrollObj.transform.localPosition.y > HEIGHTLimit)
				{
					positionLimit			= new Vector3(position.x, HEIGHTLimit, position.z );
					this.m_ScrollObj.transform.localPosition = Vector3.Lerp(position, positionLimit, position.y < HEIGHTLimit ? 1.0f : 0.3f);
				}
			}
		}
	}

	// クリッピングのために子要素のPlaneの情報を取得するメソッド
	protected void Clipping(exClipping clipObj, Transform clipping)
	{
		// Walks the whole subtree, including children of skipped planes. Any plane whose name
		// starts with "Tutorial" is left out.
		foreach(Transform child in clipping)
		{
			exPlane p = child.GetComponent<exPlane>();
			if(p != null && p.name.IndexOf("Tutorial") != 0)
			{
				clipObj.AddPlane(p);
			}
			Clipping(clipObj, child);
		}
	}

	/// <summary>
	/// Called from PlayOpenAnimation; each material retained here is released by _UnloadTexture
	/// when the panel closes.
	/// </summary>
	protected void _LoadTexture()
	{
		foreach(Material _mat in this.m_usedMaterial)
		{
			TextureManager.Retain(_mat);
		}
	}

	protected void _UnloadTexture()
	{
		foreach(Material _mat in this.m_usedMaterial)
		{
			TextureManager.Release(_mat);
		}
	}

	public virtual void	OnEscape()
	{
		if(this.dummyBackKeyButton != null)
		{
			this.ButtonReleased(this.dummyBackKeyButton.GetComponent<ButtonManager>());
		}
	}

	/// <summary>
	/// When true, opening and closing leave the background as it is.
	/// </summary>
	public bool					m_TutorialFlag					= false;
	/// <summary>
	/// The object under the press. Clearing it once a release fires gives one release per press.
	/// </summary>
	public GameObject			m_LastTouchObj					= null;
	/// <summary>
	/// Bit flags: WIDTH and HEIGHT each enable scrolling on that axis.
	/// </summary>
	public ScrollState			m_ScrollState					= ScrollState.NONE;			// スクロールデータ
	public GameObject			m_ScrollObj						= null;						// スクロールオブジェクト
	public FlickerParam			m_Flick;														// フリック
	public Material[]			m_usedMaterial;
	
	private exSpriteBorder				uiSpriteBorder						= null;
	private float				m_AlphaTimer						= 0.0f;
	private string				m_NowPlayAnimName;
	private GameObject			dummyBackKeyButton					= null;
	private Action				m_AfterCloseAction					= null;
	/// <summary>
	/// The screen position where the press began, for both touches and the mouse.
	/// </summary>
	private Vector3				m_PrevInputPosition					= Vector3.zero;
	private Vector3				m_ScrollTouchBeganPos				= Vector3.zero;				// スワイプ開始位置
	private Vector3				m_ScrollTouchNowPos					= Vector3.zero;				// スワイプ終了位置
	private Vector3				m_TouchObjBeganPos					= Vector3.zero;
	private Vector3				m_ScrollTouchOldNowPos				= Vector3.zero;				// スワイプ中のひとつ前の移動位置
	/// <summary>
	/// Shared by all panels; it holds one panel name to close once the current panel finishes
	/// closing.
	/// </summary>
	public static string		m_ReservePanel						= "";
	private float				m_Reverb_X							= 0.0f;						// 跳ね返りのX座標
	private float				m_Reverb_Y							= 0.0f;						// 跳ね返りのY座標
	/// <summary>
	/// Drag frames, inflated by 1000 for each stall; on release it divides the drag distance for
	/// coasting and gates flicks.
	/// </summary>
	private int					m_TouchMoveCount					= 0;
	private int					m_TouchStayCount					= 0;
	private float				m_Limit								= 0;
	/// <summary>
	/// True once a drag has gone more than 100 units from its start.
	/// </summary>
	private bool				m_ScrollFlag						= false;
	private bool				m_ShowBg							= false;
	private bool				m_DialogEnable						= false;
	private bool				m_MoveUIFlag						= false;
	private Vector3				m_MoveUIBeganPos					= Vector3.zero;
	private Vector3				m_MoveUITouchNowPos					= Vector3.zero;
	private float				m_LongTouchUIObjectTimer			= 0.0f;
	private float				m_LastAddUIObjectTime				= 0.0f;
}
