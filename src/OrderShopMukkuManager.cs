/*
 * Runs the Mukku visitor of the order shop through the same per-frame state machine.
 * SetEventCharaParam loads its waypoints and reward, Update dispatches on m_CharaState, and
 * MoveStart walks each waypoint in turn before switching to m_AfterMoveState. The clear and
 * bye-bye motions finish by walking away into WAITDEFAULT. SetCatAnimationVector maps direction
 * and animation type to a Mukku clip and a sprite flip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OrderShopMukkuManager : OrderShopCharaManager
{
	private const float TOUCH_ACTION_TIME = 1f;
	private const float WAIT_POSE_RATE = 0.04f;
	private const float WAIT_JUMP_RATE = 0.04f;

	public OrderShopMukkuManager()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Only MOVESTART, WAITSHOP, CLEARMOTION and BYEBYEMOTION do work each frame.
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
		// This is the same list object as m_SpecialItemList, not a copy.
		data.SpecialItems = m_SpecialItemList;
		return data;
	}
	
	/// <summary>
	/// Requires a non-empty positions list. Its head becomes the first target and is removed, and
	/// because the list is kept by reference, the caller's list shrinks as the walk proceeds.
	/// Passing null specialPresents rolls a new reward.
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
			// The horizontal offset is ±1 with equal odds, while the vertical one is +1 only 5% of
			// the time. The look target is therefore mostly lower, giving MukkuWaitFront.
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
		// Progress per second is speed divided by segment length: speed 3, or 1 once leaving. For
		// example, a 3-unit segment at speed 3 finishes in 1 second; Lerp clamps overshoot.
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
			// Without stopping, the playing clip would block SetCatAnimationVector from switching
			// to the next segment's direction.
			m_SpriteAnimation.Stop();
			m_AnimationTimer = 0;
		}
	}

	protected void SetCatAnimationVector ( Vector3 pos1, Vector3 pos2, AnimationType type) {
		// Facing and clip are only recomputed between clips.
		if (m_SpriteAnimation.IsPlaying(string.Empty)) {
			return;
		}
		
		bool UnizamFlag = false;
		if(0 < ShopLineManager.sInstance.m_VisitCats.Count) {
			// While this cat heads the shop line in WAITSHOP, flagH is forced false.
			UnizamFlag = ShopLineManager.sInstance.m_VisitCats[0] == gameObject && m_CharaState == State.WAITSHOP;
		}
		
		bool flagH = pos1.x < pos2.x && !UnizamFlag;
		bool flagV = pos1.y > pos2.y;
		string animName = string.Empty;

		switch (type) {
		case AnimationType.WAIT:
			if(Singleton<DialogManager>.I.ForefrontPanel == null && GetComponent<Renderer>().isVisible) {
				float rnd = UnityEngine.Random.value;
				// Below 0.04 gives a jump, 0.04 to 0.08 a pose, and the rest a front or back wait.
				// Random clips need a visible renderer and no forefront dialog panel.
				if(rnd < WAIT_JUMP_RATE) {
					animName = "MukkuJump";
				} else if(rnd < WAIT_POSE_RATE * 2) {
					animName = "MukkuPose";
				} else {
					if(flagV) {
						animName = "MukkuWaitFront";
					} else {
						animName = "MukkuWaitBack";
					}
				}
			} else {
				if(flagV) {
					animName = "MukkuWaitFront";
				} else {
					animName = "MukkuWaitBack";
				}
			}
			break;
		case AnimationType.WALK:
			animName = "MukkuWalkFront";
			break;
		case AnimationType.RUN:
			if(flagV) {
				animName = "MukkuRunFront";
			} else {
				animName = "MukkuRunBack";
			}
			break;
		case AnimationType.GLAD:
			animName = "MukkuJump";
			break;
		default:
			if(flagV) {
				animName = "MukkuWaitFront";
			} else {
				animName = "MukkuWaitBack";
			}
			break;
		}
		
		// The flip is toggled only when isHFlipped mismatches the target: flipped for front
		// without flagH, or for back with flagH.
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
			// Draws only if no reward is present yet, using the rate chosen by PKidsSettings.
			if (m_SpecialItemList.Count < 1 && UnityEngine.Random.value < PKidsSettings.ORDER_PKIDSCOIN_RATE) {
				Pair<ItemList, int> result = PKidsSettings.I.LotOrderPKidsCoin();
				m_SpecialItemList.Add (new OrderShopModel.SpecialPresent () {ItemId = (int)result.Key, ItemCount = (int)result.Value});
			}
		}
		
		// Falls back to a -1 entry so the list never ends up empty.
		if (m_SpecialItemList.Count == 0) {
			m_SpecialItemList.Add (new OrderShopModel.SpecialPresent () {ItemId = -1});
		}
	}
}
