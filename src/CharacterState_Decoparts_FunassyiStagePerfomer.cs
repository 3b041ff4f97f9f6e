/*
 * Ties the shared stage-performer behaviour to this stage. The base drives the show and calls
 * these overrides, which forward to m_Stage for the slot, wait point, routes, mic stand, singer
 * role and action lists, and play each action as an animation. The constructor passes Player as
 * the started flag, Standby for both gone and done, no flag ((mk)0) for walking to the waiting
 * point, and Wait for waiting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A performer of the Funassyi stage (see CharacterState_Decoparts_StagePerformerBase).
/// </summary>
public class CharacterState_Decoparts_FunassyiStagePerfomer
	: CharacterState_Decoparts_StagePerformerBase<CharacterState_Decoparts_FunassyiStagePerfomer.mk, FunassyiStage, FunassyiStage.Performer, FunassyiStage.Performance, FunassyiStage.PerformerAction>
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum mk
	{
		Standby = 1,
		Wait = 2,
		Player = 4,
	}

	// Flags of: the show started, gone, walking to the waiting point, waiting, done with the show.
	public CharacterState_Decoparts_FunassyiStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_FunassyiStagePerfomer, mk.Player, mk.Standby, (mk)0, mk.Wait, mk.Standby)
	{
	}

	protected override FunassyiStage.Performer AssignPerformer() { return m_Stage.AssignPerformer(character, this); }
	protected override void ReleasePerformer() { m_Stage.ReleasePerformer(m_Performer); m_Stage.NotifyLeave(this); }
	protected override int PerformerIndex() { return m_Performer.index; }
	protected override bool FullPerformer() { return m_Stage.FullPerformer(m_Performer); }
	protected override Vector3 GetPerformerWaitPoint() { return m_Stage.GetPerformerWaitPoint(m_Performer); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }
	/// <summary>
	/// index is not used, so every index walks the whole in or out route through the base Walk,
	/// whose result is returned.
	/// </summary>
	protected override bool WalkRoute(bool outRoute, int index) { return Walk(outRoute ? m_Stage.perfomerOutRoute : m_Stage.perfomerInRoute); }
	protected override Vector3[] RepeatRoute() { return m_Stage.perfomerRepeatRoute; }
	protected override Vector3[] LastPoint() { return m_Stage.perfomerLastPoint; }
	protected override GameObject SetActiveMicstand() { return m_Stage.SetActiveMicstand(m_Performer); }
	protected override void SetInactiveMicstand(GameObject micstand) { m_Stage.SetInactiveMicstand(micstand); }
	protected override bool IsSinger() { return m_Stage.IsSinger(m_Performer); }
	protected override Vector3[] StartPoint(FunassyiStage.Performance p) { return p.startPoint; }
	protected override int LoopCount(FunassyiStage.Performance p) { return p.loopCount; }
	/// <summary>
	/// A new six-element array is built on each call and indexed by part: 0 to 2 are first, loop
	/// and last, and 3 to 5 are the singer's first, loop and last. Part 4 yields singerLoopActions,
	/// and a part outside 0..5 throws.
	/// </summary>
	protected override List<FunassyiStage.PerformerAction> Part(FunassyiStage.Performance p, int part) { return new[] { p.firstActions, p.loopActions, p.lastActions, p.singerFirstActions, p.singerLoopActions, p.singerLastActions }[part]; }
	/// <summary>
	/// Besides the music, this stage switches its light objects on here and off again in ShowEnds.
	/// </summary>
	protected override void ShowStarts() { m_Stage.PlayStageBGM(); m_Stage.SetActiveLightObject(); }
	protected override void ShowEnds() { m_Stage.StopStageBGM(); m_Stage.SetInactiveLightObject(); }

	protected override void Act(FunassyiStage.PerformerAction action)
	{
		// A turned stage mirrors the side, so an action with left true on a turned stage sets
		// direction false.
		SetDirection(m_Stage.IsTurned() ? !action.left : action.left);
		PlayAnimeAsync(action.anime, action.loopCount, false);
	}
}
