/*
 * Ties the shared stage-visitor behaviour to this stage. Each override forwards to m_Stage, and
 * Action turns the stage's cue into a React call. The slot that AssignVisitor takes is the one
 * that ReleaseVisitor hands back.
 */
using UnityEngine;

/// <summary>
/// A visitor of the Funassyi stage (see CharacterState_Decoparts_StageVisitorBase).
/// </summary>
public class CharacterState_Decoparts_FunassyiStage : CharacterState_Decoparts_StageVisitorBase<FunassyiStage, FunassyiStage.Visitor>
{
	public CharacterState_Decoparts_FunassyiStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_FunassyiStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(FunassyiStage.VisitorAction action, long time)
	{
		// None calls React(false, false), Glad calls React(true, true), and any other cue calls
		// React(true, false).
		React(action != FunassyiStage.VisitorAction.None, action == FunassyiStage.VisitorAction.Glad, time);
	}

	/// <summary>
	/// The slot is stored in the routine parameter as well as returned, so param must be this
	/// stage's RoutineParam or the cast throws.
	/// </summary>
	protected override FunassyiStage.Visitor AssignVisitor(object param) { return ((FunassyiStage.RoutineParam)param).visitor = m_Stage.AssignVisitor(character, this); }
	protected override void ReleaseVisitor() { m_Stage.ReleaseVisitor(m_Visitor); }
	protected override Vector3 GetVisitorPosition() { return m_Stage.GetVisitorPosition(m_Visitor); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }
	protected override float NextActionInterval() { return Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval); }
	protected override bool NowPerformance() { return m_Stage.NowPerformance; }
}
