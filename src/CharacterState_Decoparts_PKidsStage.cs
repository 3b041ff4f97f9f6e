/*
 * Ties the shared stage-visitor behaviour to the kids' stage. Each override forwards to m_Stage,
 * and Action turns the stage's cue into a React call.
 */
using UnityEngine;

/// <summary>
/// A visitor of the kids' stage (see CharacterState_Decoparts_StageVisitorBase).
/// </summary>
public class CharacterState_Decoparts_PKidsStage : CharacterState_Decoparts_StageVisitorBase<PKidsStage, PKidsStage.Visitor>
{
	public CharacterState_Decoparts_PKidsStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_PKidsStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(PKidsStage.VisitorAction action, long time)
	{
		// None calls React(false, false), Glad calls React(true, true), and any other cue calls
		// React(true, false).
		React(action != PKidsStage.VisitorAction.None, action == PKidsStage.VisitorAction.Glad, time);
	}

	/// <summary>
	/// The slot is written into the routine parameter as well as returned, so param must be a
	/// PKidsStage.RoutineParam.
	/// </summary>
	protected override PKidsStage.Visitor AssignVisitor(object param) { return ((PKidsStage.RoutineParam)param).visitor = m_Stage.AssignVisitor(character, this); }
	protected override void ReleaseVisitor() { m_Stage.ReleaseVisitor(m_Visitor); }
	protected override Vector3 GetVisitorPosition() { return m_Stage.GetVisitorPosition(m_Visitor); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }
	protected override float NextActionInterval() { return Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval); }
	protected override bool NowPerformance() { return m_Stage.NowPerformance; }
}
