/*
 * Drives one visiting character in the order shop as a per-frame state machine. SetFunaParam sets
 * up the order id, the waypoint path and the special items, and Update then dispatches on
 * m_CharaState. MoveStart walks the waypoints and then switches to m_AfterMoveState. ClearMotion
 * and ByeByeMotion each run a timed animation and then hand back to MOVESTART with WAITDEFAULT as
 * the end state. SetCatAnimationVector picks each sprite clip from direction and type. TapFunassyi
 * plays a voice and can request an item once through WebRequest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class OrderShopFunassyiManager : OrderShopCharaManager
{
	//ランダムアクションの時間設定
	private const float TOUCH_ACTION_TIME = 1.0f;
	//待機アクションごとの割合
	[SerializeField]
	private float WAIT_HEADBANGING;
	/// <summary>
	/// WAIT_HEADBANGING and WAIT_JUMPING are compared against a single Random.value, with jumping
	/// taking the band right after headbanging. Their sum should stay at or below 1 if the plain
	/// wait clips are to keep any share.
	/// </summary>
	[SerializeField]
	private float WAIT_JUMPING;
	//タップ演出を行ったかどうか
	private bool m_WasTapped = false;
	//ヘッドバギングSE回数
	[SerializeField]
	private int HEADBANGING_SE_HYAHHA_COUNT = 2;
	//ヘッドバギングSEインターバル
	[SerializeField]
	private float HEADBANGING_SE_HYAHHA_INTERVAL = 1.0f;
	//ヘッドバギングSE回数
	[SerializeField]
	private int HEADBANGING_SE_SYU_COUNT = 4;
	//ヘッドバギングSEインターバル
	[SerializeField]
	private float HEADBANGING_SE_SYU_INTERVAL = 0.1f;

	/// <summary>
	/// 注文のセーブ
	/// </summary>
	public OrderShopModel.Funa GetSaveData()
	{
		OrderShopModel.Funa ret = new OrderShopModel.Funa();
		ret.id = m_OrderId;
		ret.x = transform.localPosition.x;
		ret.y = transform.localPosition.y;
		ret.z = transform.localPosition.z;
		// The list object itself is stored, not a copy, so Add or Clear calls made on
		// m_SpecialItemList afterwards also show in this save data.
		ret.specialItems = m_SpecialItemList;
		return ret;
	}
	// Update is called once per frame
	void Update()
	{
		// WAITDEFAULT and MOVEEND do no per-frame work; the character stays idle until something
		// calls SetCharaState.
		switch (m_CharaState)
		{
			case State.WAITDEFAULT:
				break;
			case State.MOVESTART:
				MoveStart();
				break;
			case State.WAITSHOP:
				WaitShop();
				break;
			case State.CLEARMOTION:
				ClearMotion();
				break;
			case State.BYEBYEMOTION:
				ByeByeMotion();
				break;
			case State.MOVEEND:
				break;
		}
	}

	/// <summary>
	/// キャラのパラメータを設定する(ウインドウ回復用)
	/// </summary>
	/// <param name="orderId">The order identifier.</param>
	/// <param name="state">State.</param>
	/// <param name="positions">Positions.</param>
	/// <param name="specialPresent">Special presents.</param>
	public void SetFunaParam(int orderId, State state, List<Vector3> positions, List<OrderShopModel.SpecialPresent> specialPresents = null)
	{
		m_OrderId = orderId;
		m_CatLooks = new CatLooks(this);
		SetCharaState(state);
		m_LastPos = transform.localPosition;
		// The caller's list is kept and consumed. Its first entry becomes the current target and
		// is removed, so it must hold at least one position or the indexer throws.
		m_TargetPosList = positions;
		m_TargetPos = m_TargetPosList[0];
		m_TargetPosList.RemoveAt(0);
		m_AfterMoveState = State.WAITSHOP;
		// Clearing first means the Count check in SetPearFunassyi always sees an empty list on a
		// fresh order. A non-null specialPresents instead restores the saved items as they are.
		m_SpecialItemList.Clear();
		if(specialPresents == null)
		{
			SetPearFunassyi();
		}
		else
		{
			m_SpecialItemList = specialPresents;
		}
		// Random.value includes both 0 and 1, so the seed is an integer from 0 to 1000.
		m_RndSeed = Mathf.CeilToInt(1000.0f * Random.value);
	}

	/// <summary>
	/// ショップ開店中待機
	/// </summary>
	protected void WaitShop()
	{
		m_AnimationTimer += Time.deltaTime;
		SetCatAnimationVector(transform.localPosition, m_RandomVector, AnimationType.WAIT);
		// Every m_ChangeTime seconds, redrawn between 2 and 10, the facing target is picked again.
		if (m_AnimationTimer >= m_ChangeTime)
		{
			m_AnimationTimer = 0.0f;
			m_ChangeTime = Random.Range(2.0f, 10.0f);
			Vector3 pos = transform.localPosition;
			// The head of the line aims at +x/+y with 95% odds per axis, and the others aim at
			// -x/-y. For the head, forward is forced false in SetCatAnimationVector anyway, so
			// (x+1, y+1) gives "FunassyiWaitBack".
			if (ShopLineManager.sInstance.m_VisitCats.Count > 0 && name == ShopLineManager.sInstance.m_VisitCats[0].name)
			{
				m_RandomVector = new Vector3(pos.x + (Random.value < 0.05f ? -1.0f : 1.0f), pos.y + (Random.value < 0.05f ? -1.0f : 1.0f), pos.z);
			}
			else
			{
				m_RandomVector = new Vector3(pos.x + (Random.value < 0.05f ? 1.0f : -1.0f), pos.y + (Random.value < 0.05f ? 1.0f : -1.0f), pos.z);
			}
		}
	}

	/// <summary>
	/// クリアモーション
	/// </summary>
	protected void ClearMotion()
	{
		m_AnimationTimer += Time.deltaTime;
		Vector3 pos = transform.localPosition;
		SetCatAnimationVector(pos, new Vector3(pos.x - 1.0f, pos.y - 1.0f, pos.z), AnimationType.GLAD);
		// With TOUCH_ACTION_TIME at 1, the glad animation runs 4 seconds before walking off.
		if (m_AnimationTimer >= TOUCH_ACTION_TIME * 4.0f)
		{
			m_AnimationTimer = 0.0f;
			m_AfterMoveState = State.WAITDEFAULT;
			SetCharaState(State.MOVESTART);
		}
	}
	/// <summary>
	/// バイバイモーション
	/// </summary>
	protected void ByeByeMotion()
	{
		m_AnimationTimer += Time.deltaTime;
		Vector3 pos = transform.localPosition;
		SetCatAnimationVector(pos, new Vector3(pos.x - 1.0f, pos.y - 1.0f, pos.z), AnimationType.WAIT);
		if (m_AnimationTimer >= TOUCH_ACTION_TIME * 3.0f)
		{
			m_AnimationTimer = 0.0f;
			// This flag makes MoveStart use RUN clips at 1 unit per second instead of WALK at 3. A
			// 6-unit segment takes 6 seconds instead of 2.
			m_ByeByeFlag = true;
			m_AfterMoveState = State.WAITDEFAULT;
			SetCharaState(State.MOVESTART);
		}
	}

	/// <summary>
	/// 移動の開始処理
	/// </summary>
	protected void MoveStart()
	{
		// The timer is the fraction of the current segment covered. A zero-length segment divides
		// by zero, the result is infinity, and the segment finishes in one frame.
		m_AnimationTimer += Time.deltaTime * ((m_ByeByeFlag ? 1.0f : 3.0f)/ Vector3.Distance(m_LastPos, m_TargetPos));
		transform.localPosition = Vector3.Lerp(m_LastPos, m_TargetPos, m_AnimationTimer);
		SetCatAnimationVector(m_LastPos, m_TargetPos, (m_ByeByeFlag ? AnimationType.RUN : AnimationType.WALK));
		if (m_AnimationTimer >= 1.0f)
		{
			// Another waypoint remains, so the next segment starts from the point just reached.
			if (m_TargetPosList.Count > 0)
			{
				m_LastPos = m_TargetPos;
				m_TargetPos = m_TargetPosList[0];
				m_TargetPosList.RemoveAt(0);
				SetCharaState(State.MOVESTART);
			}
			else
			{
				// Path finished: the stored after-move state takes over, and the flag is reset so
				// later moves walk at normal speed.
				m_TargetPos = new Vector3();
				m_RandomVector = new Vector3(transform.localPosition.x - 1.0f, transform.localPosition.y - 1.0f, m_LastPos.z);
				SetCharaState(m_AfterMoveState);
				m_ByeByeFlag = false;
			}
		
			// Stopping the clip lets the next SetCatAnimationVector call, which skips while a clip
			// plays, choose a new clip right away.
			m_SpriteAnimation.Stop();
			m_AnimationTimer = 0.0f;
		}
	}

	/// <summary>
	/// キャラアニメーションの設定
	/// </summary>
	/// <param name="pos1">Position1.</param>
	/// <param name="pos2">Position2.</param>
	/// <param name="type">Type.</param>
	protected void SetCatAnimationVector(Vector3 pos1, Vector3 pos2, AnimationType type)
	{
		// A new clip is only chosen once the current one has ended or been stopped, so a direction
		// change shows up after the running clip finishes.
		if (m_SpriteAnimation.IsPlaying(string.Empty)) return;

		bool currentFunassyi = false;
		if (0 < ShopLineManager.sInstance.m_VisitCats.Count)
		{
			// The character at the head of the line keeps forward false while waiting in the shop,
			// so only the Turn or Back variants play.
			currentFunassyi = ShopLineManager.sInstance.m_VisitCats[0] == gameObject &&
				m_CharaState == OrderShopCharaManager.State.WAITSHOP;
		}

		// forward means the target lies toward +x. higher means the target is lower on screen
		// (pos1.y greater than pos2.y).
		bool forward = pos1.x < pos2.x && !currentFunassyi;
		bool higher = pos1.y > pos2.y;
		string catAnim = string.Empty;

		switch (type)
		{
			case AnimationType.WAIT:

				//フォアグラウンドにダイアログがなく、画面内にいる場合のみ振動可能にする
				if(Singleton<DialogManager>.I.ForefrontPanel == null && GetComponent<Renderer>().isVisible)
				{
					// Example: with WAIT_HEADBANGING 0.1 and WAIT_JUMPING 0.2, rnd 0.05 headbangs,
					// rnd 0.25 jumps and rnd 0.5 plays a plain wait clip. These special clips are
					// reachable only with no front dialog and a visible renderer.
					float rnd = Random.value;
					if (rnd < WAIT_HEADBANGING)
					{
						if (forward)
							catAnim = "FunassyiHeadbanging";
						else
							catAnim = "FunassyiHeadbangingTurn";
					}
					else if( rnd < WAIT_HEADBANGING + WAIT_JUMPING)
					{
						if (forward)
							catAnim = "FunassyiJump";
						else
							catAnim = "FunassyiJumpTurn";
					}
					else if (higher && forward == true)
						catAnim = "FunassyiWaitFront";
					else if (higher && !forward)
						catAnim = "FunassyiWaitFrontTurn";
					else if (!higher && forward == true)
						catAnim = "FunassyiWaitBackTurn";
					else if (!higher && !forward)
						catAnim = "FunassyiWaitBack";
				}
				else if (higher && forward == true)
					catAnim = "FunassyiWaitFront";
				else if (higher && !forward)
					catAnim = "FunassyiWaitFrontTurn";
				else if (!higher && forward == true)
					catAnim = "FunassyiWaitBackTurn";
				else if (!higher && !forward)
					catAnim = "FunassyiWaitBack";
				break;
			case AnimationType.WALK:
				if (higher && forward == true)
					catAnim = "FunassyiWalkFront";
				else if (higher && !forward)
					catAnim = "FunassyiWalkFrontTurn";
				else if (!higher && forward == true)
					catAnim = "FunassyiWalkBackTurn";
				else if (!higher && !forward)
					catAnim = "FunassyiWalkBack";
				break;
			case AnimationType.RUN:
				if (higher && forward == true)
					catAnim = "FunassyiRunFront";
				else if (higher && !forward)
					catAnim = "FunassyiRunFrontTurn";
				else if (!higher && forward == true)
					catAnim = "FunassyiRunBackTurn";
				else if (!higher && !forward)
	 				catAnim = "FunassyiRunBack";
				break;
			case AnimationType.GLAD:
				if (forward)
					catAnim = "FunassyiJump";
				else
					catAnim = "FunassyiJumpTurn";
				break;
			default:
				if (higher && forward == true)
					catAnim = "FunassyiWaitFront";
				else if (higher && !forward)
					catAnim = "FunassyiWaitFrontTurn";
				else if (!higher && forward == true)
					catAnim = "FunassyiWaitBackTurn";
				else if (!higher && !forward)
					catAnim = "FunassyiWaitBack";
				break;
		}
		
		m_SpriteAnimation.Play(catAnim);
		SetOptionVector(higher,forward,catAnim);
	}
	
	/// <summary>
	/// ヘッドバギングのSEを再生
	/// </summary>
	/// <returns>The update.</returns>
	private IEnumerator _HeadBangingSEHyahha()
	{
		// Plays the sound HEADBANGING_SE_HYAHHA_COUNT times with the interval between plays, by
		// default 2 plays 1 second apart. The Syu variant defaults to 4 plays 0.1 second apart.
		for(int i=0; i<HEADBANGING_SE_HYAHHA_COUNT; i++)
		{
			EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetSEHeadBanging1());
			yield return new WaitForSeconds(HEADBANGING_SE_HYAHHA_INTERVAL);
		}
	}
	/// <summary>
	/// ヘッドバギングのSEを再生
	/// </summary>
	/// <returns>The update.</returns>
	private IEnumerator _HeadBangingSESyu()
	{
		for(int i=0; i<HEADBANGING_SE_SYU_COUNT; i++)
		{
			EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetSEHeadBanging2());
			yield return new WaitForSeconds(HEADBANGING_SE_SYU_INTERVAL);
		}
	}

	/// <summary>
	/// フナッシー白のタップ演出
	/// </summary>
	public void TapFunassyi()
	{
		//フレンド島・フナッシー来訪中ならタップ音を鳴らす
		if(FriendIslandController.In())
		{
			// Each branch draws a fresh Random.value. That gives Funassyi01 30%, Funassyi07 35%,
			// Funassyi21 17.5% and Funassyi23 17.5%.
			if (Random.value > 0.7f)
			{
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi01);
			}
			else if (Random.value > 0.5f)
			{
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi07);
			}
			else if (Random.value > 0.5f)
			{
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi21);
			}
			else
			{
				EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi23);
			}

			//実質的にしろフナッシーの来訪中はアイテムをもらいに行く
			if(FriendIslandController.IsFunassyi && !m_WasTapped)
			{
				// Touch stays disabled until a callback runs. On success m_WasTapped blocks any
				// further request from this instance; on failure it stays false so a later tap can
				// try again.
				TouchController.m_TouchableFlag = false;
				WebRequest.sInstance.GetFunassyiItem((res) =>
				{
					m_WasTapped = true;
					StartCoroutine(_DelayOpenOkDialog());
					TouchController.m_TouchableFlag = true;
				},
				() =>
				{
					m_WasTapped = false;
					TouchController.m_TouchableFlag = true;
				});
			}
		}
	}

	private IEnumerator _DelayOpenOkDialog()
	{
		// Waits TOUCH_ACTION_TIME, 1 second, before showing the item-received dialog.
		yield return new WaitForSeconds(TOUCH_ACTION_TIME);

		UIController.OpenOkDialogStartCoroutine(
			null, GameString.GetString("FUNASSYIPEAR_GET_TEXT"),null,
			null,
			false);
	}

	private void SetPearFunassyi()
	{
		OrderList.InnerClass orderValue = GameController.sInstance.m_OrderList.Param[m_OrderId];

		// A special item is rolled only while the event is enabled and no special item is held
		// yet, at the chance ORDER_PEARFUNASSYI_RATE.
		if(EventController.IsFunassyiPearEventEnable() && m_SpecialItemList.Count < 1)
		{
			if (Random.value < FunassyiSettings.ORDER_PEARFUNASSYI_RATE)
			{
				Pair<ItemList, int> item = FunassyiSettings.I.LotOrderPearFunassyi();
				m_SpecialItemList.Add(new OrderShopModel.SpecialPresent
					{ ItemId = (int)item.Key, ItemCount = item.Value});
			}
		}
		// When nothing was rolled, an entry with ItemId -1 is added, so the list always holds at
		// least one entry after this call.
		if(m_SpecialItemList.Count == 0)
		{
			m_SpecialItemList.Add(new OrderShopModel.SpecialPresent { ItemId = -1});
		}
	}
}
