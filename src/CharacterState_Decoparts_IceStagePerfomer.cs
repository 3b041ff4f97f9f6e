/*
 * Ties the shared stage-performer behaviour to the ice stage, with the base driving the show
 * through these overrides that forward to m_Stage. Unlike the other stages, routes are walked per
 * index with optional jumps, and actions may jump or move. The constructor passes Encoring as
 * started, Quited as gone, Exit for both walking to the waiting point and done, and Wait for
 * waiting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A performer of the ice stage (see CharacterState_Decoparts_StagePerformerBase).
/// </summary>
public class CharacterState_Decoparts_IceStagePerfomer
	: CharacterState_Decoparts_StagePerformerBase<CharacterState_Decoparts_IceStagePerfomer.qp, IceStage, IceStage.Performer, IceStage.Performance, IceStage.PerformerAction>
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum qp
	{
		Wait = 1,
		Encoring = 2,
		// IceStage.IsAllStandby tests the mask 12 (Exit | Quited).
		Exit = 4,
		Quited = 8,
	}

	// Flags of: the show started, gone, walking to the waiting point, waiting, done with the show.
	public CharacterState_Decoparts_IceStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_IceStagePerfomer, qp.Encoring, qp.Quited, qp.Exit, qp.Wait, qp.Exit)
	{
	}

	protected override IceStage.Performer AssignPerformer() { return m_Stage.AssignPerformer(character, this); }
	protected override void ReleasePerformer() { m_Stage.ReleasePerformer(m_Performer); m_Stage.NotifyLeave(this); }
	protected override int PerformerIndex() { return m_Performer.index; }
	protected override bool FullPerformer() { return m_Stage.FullPerformer(m_Performer); }
	protected override Vector3 GetPerformerWaitPoint() { return m_Stage.GetPerformerWaitPoint(m_Performer); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }

	protected override bool WalkRoute(bool outRoute, int index)
	{
		IceStage.Route[] route = outRoute ? m_Stage.perfomerOutRoute : m_Stage.perfomerInRoute;
		// With no route, an index past the end, or a step without points, the method returns false
		// before moving anything.
		if (route == null || index >= route.Length || route[index].routes == null)
		{
			return false;
		}
		// Points are handled in order, each passed through m_Stage.TransformPoint, and an empty
		// point list still returns true.
		foreach (var point in route[index].routes)
		{
			Vector3 position = m_Stage.TransformPoint(point.routePosition);
			if (point.isjumpMove)
			{
				// Steps flagged isjumpMove jump at DEFAULT_JUMP_SPEED, and the rest walk straight
				// to the point.
				PlayJumpMotionAsync(position, DEFAULT_JUMP_SPEED, 1f);
			}
			else
			{
				GotoWalkLinerNoNormalize(position);
			}
		}
		return true;
	}

	protected override Vector3[] RepeatRoute() { return m_Stage.perfomerRepeatRoute; }
	protected override Vector3[] LastPoint() { return m_Stage.perfomerLastPoint; }
	protected override GameObject SetActiveMicstand() { return m_Stage.SetActiveMicstand(m_Performer); }
	protected override void SetInactiveMicstand(GameObject micstand) { m_Stage.SetInactiveMicstand(micstand); }
	protected override bool IsSinger() { return m_Stage.IsSinger(m_Performer); }
	protected override Vector3[] StartPoint(IceStage.Performance p) { return p.startPoint; }
	protected override int LoopCount(IceStage.Performance p) { return p.loopCount; }
	/// <summary>
	/// Uses the same six-part order as the other stages: first, loop and last, then the singer's
	/// three. A part outside 0..5 throws.
	/// </summary>
	protected override List<IceStage.PerformerAction> Part(IceStage.Performance p, int part) { return new[] { p.firstActions, p.loopActions, p.lastActions, p.singerFirstActions, p.singerLoopActions, p.singerLastActions }[part]; }
	protected override void ShowStarts() { m_Stage.PlayIceStageBGM(); }
	protected override void ShowEnds() { m_Stage.StopIceStageBGM(); }

	protected override void Act(IceStage.PerformerAction action)
	{
		// On a turned stage the side is mirrored, so left true becomes direction false.
		SetDirection(m_Stage.IsTurned() ? !action.left : action.left);
		// withJump wins over withMove, and a jump ignores the action's anime and loopCount. A move
		// plays the anime while heading to the transformed moveTo; otherwise only the anime plays,
		// with loopCount.
		if (action.withJump)
		{
			PlayJumpMotionAsync(m_Stage.TransformPoint(action.moveTo), DEFAULT_JUMP_SPEED, 1f);
		}
		else if (action.withMove)
		{
			PlayAnimeAndMoveAsync(action.anime, m_Stage.TransformPoint(action.moveTo), -1f);
		}
		else
		{
			PlayAnimeAsync(action.anime, action.loopCount, false);
		}
	}
}
