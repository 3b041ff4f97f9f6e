/*
 * Ties the shared stage-visitor behaviour to the stage. Each override forwards to m_Stage, and
 * Action maps the stage's cue onto React.
 */
using UnityEngine;

/// <summary>
/// A visitor of the stage (see CharacterState_Decoparts_StageVisitorBase).
/// </summary>
public class CharacterState_Decoparts_Stage : CharacterState_Decoparts_StageVisitorBase<Stage, Stage.Visitor>
{
	public CharacterState_Decoparts_Stage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_Stage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(Stage.VisitorAction action, long time)
	{
		// Only None makes the first flag false, and only Glad makes the second true.
		React(action != Stage.VisitorAction.None, action == Stage.VisitorAction.Glad, time);
	}

	/// <summary>
	/// The slot is kept in the routine parameter as well as returned, so param must be a
	/// Stage.RoutineParam.
	/// </summary>
	protected override Stage.Visitor AssignVisitor(object param) { return ((Stage.RoutineParam)param).visitor = m_Stage.AssignVisitor(character, this); }
	protected override void ReleaseVisitor() { m_Stage.ReleaseVisitor(m_Visitor); }
	protected override Vector3 GetVisitorPosition() { return m_Stage.GetVisitorPosition(m_Visitor); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }
	protected override float NextActionInterval() { return Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval); }
	protected override bool NowPerformance() { return m_Stage.NowPerformance; }
}
