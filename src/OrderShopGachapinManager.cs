/*
 * Runs an order-shop visitor as a per-frame state machine. SetEventCharaParam seeds its waypoints
 * and reward, Update dispatches on m_CharaState, and MoveStart walks the waypoints before entering
 * m_AfterMoveState. ClearMotion and ByeByeMotion both end by walking off into WAITDEFAULT.
 * SetCatAnimationVector chooses the Gachapin clip and the sprite flip from the direction between
 * two points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OrderShopGachapinManager : OrderShopCharaManager
{
	private const float TOUCH_ACTION_TIME = 1f;
	private const float WAIT_POSE_RATE = 0.04f;
	private const float WAIT_JUMP_RATE = 0.04f;

	public OrderShopGachapinManager()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// WAITDEFAULT and MOVEEND are idle; each other state runs one step per frame.
		switch (m_CharaState) {
		case State.WAITDEFAULT:
			break;
		case State.MOVESTART:
			MoveStart ();
			break;
		case State.WAITSHOP:
			WaitShop ();
			break;
		case State.CLEARMOTION:
			ClearMotion ();
			break;
		case State.BYEBYEMOTION:
			ByeByeMotion ();
			break;
		case State.MOVEEND:
			break;
		}
	}

	public OrderShopModel.EventVisitor GetSaveData() {
		OrderShopModel.EventVisitor data = new OrderShopModel.EventVisitor();
		
		data.OrderId = m_OrderId;
		Vector3 pos = gameObject.transform.localPosition;
		data.x = pos.x;
		data.y = pos.y;
		data.z = pos.z;
		// The saved record shares the live reward list; it is not copied.
		data.SpecialItems = m_SpecialItemList;
		return data;
	}
	
	/// <summary>
	/// positions needs at least one point. Its first entry becomes the target and is removed, and
	/// since the list is stored by reference, the caller's list is consumed. A null specialPresents
	/// rolls a fresh reward.
	/// </summary>
	public void SetEventCharaParam(int orderId, State state, List<Vector3> positions, List<OrderShopModel.SpecialPresent> specialPresents = null) {
		m_OrderId = orderId;
		m_CatLooks = new CatLooks (this);
		SetCharaState(state);
		m_LastPos = gameObject.transform.localPosition;
		m_TargetPosList = positions;
		m_TargetPos = m_TargetPosList[0];
		m_TargetPosList.RemoveAt(0);
		m_AfterMoveState = State.WAITSHOP;
		m_SpecialItemList.Clear();
		if (specialPresents == null) {
			SetSpecialItem();
		} else {
			m_SpecialItemList = specialPresents;
		}

		m_RndSeed = Mathf.CeilToInt(1000 * UnityEngine.Random.value);
	}

	protected void WaitShop() {
		m_AnimationTimer += Time.deltaTime;
		SetCatAnimationVector(gameObject.transform.localPosition, m_RandomVector, AnimationType.WAIT);
		if(m_AnimationTimer >= m_ChangeTime) {	//一定期間たったらランダムで向きを変える
			m_AnimationTimer = 0;
			m_ChangeTime = UnityEngine.Random.Range (2f, 10f);
			Vector3 pos = gameObject.transform.localPosition;
			// x moves ±1 at even odds, but y rises only 5% of the time. So the look target is
			// usually below, and the front wait clip is chosen.
			m_RandomVector = new Vector3(pos.x + (UnityEngine.Random.value < 0.5f ? 1 : -1), pos.y + (UnityEngine.Random.value < 0.05f ? 1 : -1), pos.z);
		}
	}

	protected void ClearMotion() {
		m_AnimationTimer += Time.deltaTime;
		Vector3 pos = gameObject.transform.localPosition;
		SetCatAnimationVector(pos, new Vector3(pos.x-1, pos.y-1, pos.z), AnimationType.GLAD);
		if(m_AnimationTimer >= 4) {
			m_AnimationTimer = 0;
			m_AfterMoveState = State.WAITDEFAULT;
			SetCharaState(State.MOVESTART);

		}
	}
	
	protected void ByeByeMotion() {
		m_AnimationTimer += Time.deltaTime;
		Vector3 pos = gameObject.transform.localPosition;
		SetCatAnimationVector(pos, new Vector3(pos.x-1, pos.y-1, pos.z), AnimationType.WAIT);
		if(m_AnimationTimer >= 3) {
			m_AnimationTimer = 0;
			m_ByeByeFlag = true;
			m_AfterMoveState = State.WAITDEFAULT;
			SetCharaState(State.MOVESTART);
		}
	}
	
	protected void MoveStart() {
		// Dividing by segment length keeps the speed constant: 3 units per second, or 1 when
		// leaving. A 6-unit segment at speed 3 takes 2 seconds, and Lerp clamps any overshoot past
		// 1.
		m_AnimationTimer += Time.deltaTime * (m_ByeByeFlag?1:3) / Vector3.Distance(m_LastPos, m_TargetPos);
		gameObject.transform.localPosition = Vector3.Lerp(m_LastPos, m_TargetPos, m_AnimationTimer);
		SetCatAnimationVector(m_LastPos, m_TargetPos, m_ByeByeFlag?AnimationType.WALK:AnimationType.RUN);
		if(1 <= m_AnimationTimer) {
			if(m_TargetPosList.Count > 0) {
				m_LastPos = m_TargetPos;
				m_TargetPos = m_TargetPosList[0];
				m_TargetPosList.RemoveAt(0);
				SetCharaState(State.MOVESTART);
			} else {
				m_TargetPos = new Vector3();
				m_RandomVector = new Vector3(gameObject.transform.localPosition.x-1, gameObject.transform.localPosition.y-1, m_LastPos.z);
				SetCharaState(m_AfterMoveState);
				m_ByeByeFlag = false;
			}
			// Stopping the clip lets the next SetCatAnimationVector call pick a clip for the new
			// direction.
			m_SpriteAnimation.Stop();
			m_AnimationTimer = 0;
		}
	}

	protected void SetCatAnimationVector ( Vector3 pos1, Vector3 pos2, AnimationType type) {
		// Clip and facing change only when nothing is playing.
		if (m_SpriteAnimation.IsPlaying(string.Empty)) {
			return;
		}
		
		bool UnizamFlag = false;
		if(0 < ShopLineManager.sInstance.m_VisitCats.Count) {
			// The first cat in the shop line never gets flagH while it waits at the shop.
			UnizamFlag = ShopLineManager.sInstance.m_VisitCats[0] == gameObject && m_CharaState == State.WAITSHOP;
		}
		
		bool flagH = pos1.x < pos2.x && !UnizamFlag;
		bool flagV = pos1.y > pos2.y;
		string animName = string.Empty;

		switch (type) {
		case AnimationType.WAIT:
			if(Singleton<DialogManager>.I.ForefrontPanel == null && GetComponent<Renderer>().isVisible) {
				float rnd = UnityEngine.Random.value;
				// rnd below 0.04 jumps, 0.04 up to 0.08 poses, and anything else gives a
				// directional wait. Random clips play only when no dialog panel is in front and
				// the renderer is visible.
				if(rnd < WAIT_JUMP_RATE) {
					animName = "GachapinJump";
				} else if(rnd < WAIT_POSE_RATE * 2) {
					animName = "GachapinPose";
				} else {
					if(flagV) {
						animName = "GachapinWaitFront";
					} else {
						animName = "GachapinWaitBack";
					}
				}
			} else {
				if(flagV) {
					animName = "GachapinWaitFront";
				} else {
					animName = "GachapinWaitBack";
				}
			}
			break;
		case AnimationType.WALK:
			animName = "GachapinWalkFront";
			break;
		case AnimationType.RUN:
			if(flagV) {
				animName = "GachapinRunFront";
			} else {
				animName = "GachapinRunBack";
			}
			break;
		case AnimationType.GLAD:
			animName = "GachapinJump";
			break;
		default:
			if(flagV) {
				animName = "GachapinWaitFront";
			} else {
				animName = "GachapinWaitBack";
			}
			break;
		}
		
		// scale.x is negated only when isHFlipped differs from the wanted state. The wanted state
		// is flipped when facing front without flagH, or when facing back with flagH.
		if(flagV) {
			if(m_Sprite.isHFlipped && flagH) {
				m_Sprite.scale = new Vector2(m_Sprite.scale.x * -1, m_Sprite.scale.y);
			} else if(!m_Sprite.isHFlipped && !flagH) {
				m_Sprite.scale = new Vector2(m_Sprite.scale.x * -1, m_Sprite.scale.y);
			}
		} else {
			if(!m_Sprite.isHFlipped && flagH) {
				m_Sprite.scale = new Vector2(m_Sprite.scale.x * -1, m_Sprite.scale.y);
			} else if(m_Sprite.isHFlipped && !flagH) {
				m_Sprite.scale = new Vector2(m_Sprite.scale.x * -1, m_Sprite.scale.y);
			}
		}

		m_SpriteAnimation.Play(animName);
		SetOptionVector(flagV, flagH, animName);
	}

	public void TapFunassyi () {
		if (FriendIslandController.In ()) {
		}
	}

	private void SetSpecialItem () {
		OrderList.InnerClass defOrder = GameController.sInstance.m_OrderList.Param[m_OrderId];
		
		if (EventController.IsPKidsCoinEventEnable()) {
			// Rolls only while the list is empty, at the rate PKidsSettings selects.
			if (m_SpecialItemList.Count < 1 && UnityEngine.Random.value < PKidsSettings.ORDER_PKIDSCOIN_RATE) {
				Pair<ItemList, int> result = PKidsSettings.I.LotOrderPKidsCoin();
				m_SpecialItemList.Add (new OrderShopModel.SpecialPresent () {ItemId = (int)result.Key, ItemCount = (int)result.Value});
			}
		}
		
		// A -1 placeholder keeps the list non-empty when no coin is drawn.
		if (m_SpecialItemList.Count == 0) {
			m_SpecialItemList.Add (new OrderShopModel.SpecialPresent () {ItemId = -1});
		}
	}
}
