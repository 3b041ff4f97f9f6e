/*
 * Sends a character to a building under construction and keeps it working until the building is
 * done. It runs to the building's entry grid, climbs from a low to a high offset over one second,
 * hammers while following the building's turn flag and position, then returns to the entry grid
 * with a glad motion, repeating this cycle. Processing facilities use the 2x2 offsets and
 * amusement buildings the 3x3 ones, and a facility takes precedence when both components exist.
 */
using System.Collections;
using UnityEngine;

public class CharacterState_Build : CharacterStateBase {
	//ゲームオブジェクト作成に掛ける時間は一秒間(変更したい時はここをいじって下さい)
	const float MOVE_TIME = 1.0f;

	//ゲームオブジェクトを作ることができるのか(作っているときはFalse,作った時True)
	private bool m_IsBuilding;

	//ゲームオブジェクト
	private GameObject m_GameObject;

    //遊具施設
	private AmuseBuildingManager m_Amuse;

    //加工場
    private ProcessingFacilityManager m_Facility;

    //建設物に乗っているスクリプトを得る
    private ObjectManager m_ObjManager;

    private Transform facilityTransform;

    //キャラクターの場所の座標
    private Vector3 m_2x2UpPosition = new Vector3(-0.2f, 4.7f, -0.1f);
    /// <summary>
    /// Each down offset is the climb's start and the matching up offset its end, both added to the
    /// building's local position; they differ only in height.
    /// </summary>
    private Vector3 m_2x2DownPosition = new Vector3(-0.2f, 1.9f, -0.1f);
    private Vector3 m_3x3UpPosition = new Vector3(-0.3f, 5.7f, -0.05f);
    private Vector3 m_3x3DownPosition = new Vector3(-0.3f, 2.9f, -0.05f);

	public CharacterState_Build(Character chara, CharacterAnimeManager anime)
		:base(chara, anime, CharacterState.Build, CharacterStateType.Work) {
	}

    private Vector3 _GetFacilityPosition() {
        return facilityTransform.localPosition;
    }

    /// <summary>
    /// Facility is checked before amusement; with neither, it logs an error and returns the zero
    /// vector.
    /// </summary>
    private Vector3 _GetWorkPosition() {
        if (m_Facility != null) {
            return facilityTransform.localPosition + m_2x2UpPosition;
        } else if (m_Amuse != null) {
            return facilityTransform.localPosition + m_3x3UpPosition;
        }
        Debug.LogError("Invalid facility or amusement.");
        return Vector3.zero;
    }

    private void _SetWorkingDirection() {
        character.Direction = Character.IfLRTurn(Character.DIRECTION.Left, _IsTurned());
    }

    private bool _IsTurned() {
        return m_ObjManager.TurnFlag;
    }

    public override IEnumerator Routine(object param, bool resumed) {
        // The parameter must be the building's GameObject, carrying an ObjectManager and one of
        // the two manager components.
        m_GameObject = (GameObject)param;

        facilityTransform = m_GameObject.transform;
        m_ObjManager      = m_GameObject.GetComponent<ObjectManager>();
        m_Facility        = m_GameObject.GetComponent<ProcessingFacilityManager>();
        m_Amuse           = m_GameObject.GetComponent<AmuseBuildingManager>();

        int entryGrid = m_ObjManager.m_MapId;

		// 帰り道で移動対象として登録する建設物.
		RegisterMoveTarget(m_ObjManager);

        // Resumed runs teleport to the entry grid instead of running there.
        if (resumed) {
            SetPosition(MapController.GetPositionByMapID(entryGrid));
        } else {
	        int size = m_ObjManager.EdgeLength();
			// Waypoints are relative to the building's edge length: for an edge of 3 they are (-2,
			// 2) and then (-1, 3).
			var wayPoint = new [] {
				new Vector2Int(-size + 1, size - 1),
				new Vector2Int(-size + 2, size),
			};
			GotoRunning(
				m_ObjManager,
				wayPoint
			);
            yield return null;
        }

		// 建設物への移動終了.
		UnregisterMoveTarget();

        //建設作業
        if (m_Facility != null) {
            while (m_Facility.IsBuilding) {
                RunAsyncAndBlockedResume(_GotoWorkPoint(resumed, m_2x2UpPosition, m_2x2DownPosition));
                yield return null;

                RunAsyncAndBlockedResume(_PlayFacilityWorkAnimation(m_Facility));
                yield return null;

                RunAsyncAndBlockedResume(_BackToEntry());
                yield return null;

                // Only the first cycle after a resume skips the climb; later cycles animate it
                // again.
                resumed = false;
            }
        }else if(m_Amuse != null) {
            while (m_Amuse.IsBuilding) {
                RunAsyncAndBlockedResume(_GotoWorkPoint(resumed, m_3x3UpPosition, m_3x3DownPosition)); 
                yield return null;

                RunAsyncAndBlockedResume(_PlayAmuseWorkAnimation(m_Amuse));
                yield return null;

                RunAsyncAndBlockedResume(_BackToEntry());
                yield return null;

                resumed = false;
            }
        }
        yield return null;
    }

    /// <summary>
    /// 作業位置まで移動.
    /// </summary>
    private IEnumerator _GotoWorkPoint(bool resumed, Vector3 upPosition, Vector3 downPosition) {
        if (resumed) {
            // A resumed call snaps straight to the top without animating.
            SetPosition(m_GameObject.transform.localPosition + upPosition);
        } else {
            character.SetFront();
            PlayLoop(CharaAnime.Wait);
            yield return null;

            float now = 0.0f;
            Vector3 fromPos = m_GameObject.transform.localPosition + downPosition;
            Vector3 toPos = m_GameObject.transform.localPosition + upPosition;
            // The blend factor is the elapsed time clamped to 0..1, matching MOVE_TIME's one
            // second; e.g. at 0.5 s the character is halfway up. The final SetPosition lands
            // exactly on the top even if the last frame overshot.
            while (now < MOVE_TIME) {
                now += Time.deltaTime;
                SetPosition(Vector3.Lerp(fromPos, toPos, Mathf.Clamp01(now)));
                yield return null;
            }
            SetPosition(m_GameObject.transform.localPosition + upPosition);
        }
    }

    /// <summary>
    /// 施設建造UI非表示になったら作業中止.
    /// </summary>
    private IEnumerator _PlayFacilityWorkAnimation(ProcessingFacilityManager facility) {
        // Remembers the turn flag so the facing is only reset when the building is flipped during
        // work.
        bool isTurned = _IsTurned();
        _SetWorkingDirection();
        animeManager.PlayLoop(CharaAnime.Hammer, false);
        yield return null;

        exSprite hammeSprite = character.transform.FindChild("hamme").GetComponent<exSprite>();
        while (facility.IsBuilding) {
            if (isTurned != _IsTurned()) {
                _SetWorkingDirection();
                isTurned = _IsTurned();
            }
            // Re-applied every frame so the character follows the building if it moves.
            SetPosition(_GetWorkPosition());
            // The cover animation is driven by the hammer sprite's current texture, tying it to
            // one hammer frame.
            if ( hammeSprite.textureName == "hamme02" )
            {
                facility.m_BuildingCoverAnimationManager.AnimateChildren( facility.m_BuildingCoverAnimationManager.transform );
            }
            yield return null;
        }
    }

    /// <summary>
    /// 遊具建造UI非表示になったら作業中止.
    /// </summary>
    private IEnumerator _PlayAmuseWorkAnimation(AmuseBuildingManager amuse) {
        // Same loop as the facility version, but watching the amusement building's IsBuilding and
        // cover.
        bool isTurned = _IsTurned();
        _SetWorkingDirection();
        animeManager.PlayLoop(CharaAnime.Hammer, false);
        yield return null;

        exSprite hammeSprite = character.transform.FindChild("hamme").GetComponent<exSprite>();
        while (amuse.IsBuilding) {
            if (isTurned != _IsTurned()) {
                _SetWorkingDirection();
                isTurned = _IsTurned();
            }
            SetPosition(_GetWorkPosition());
            if ( hammeSprite.textureName == "hamme02" )
            {
                amuse.m_BuildingCoverAnimationManager.AnimateChildren( amuse.m_BuildingCoverAnimationManager.transform );
            }
            yield return null;
        }
    }

    /// <summary>
    /// エントリーに戻る.
    /// </summary>
    private IEnumerator _BackToEntry() {
        // Returns to the entry grid by snapping, not walking, then plays Glad.
        SetPosition(GetPositionByMapId(m_ObjManager.m_MapId));
        PlayAnimeAsync(CharaAnime.Glad, 3, false);
        yield return null;
    }

}
