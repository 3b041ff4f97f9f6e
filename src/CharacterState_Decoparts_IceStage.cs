/*
 * Ties the shared stage-visitor behaviour to the ice stage. Each override forwards to m_Stage, and
 * Action maps the stage's cue onto React.
 */
using UnityEngine;

/// <summary>
/// A visitor of the ice stage (see CharacterState_Decoparts_StageVisitorBase).
/// </summary>
public class CharacterState_Decoparts_IceStage : CharacterState_Decoparts_StageVisitorBase<IceStage, IceStage.Visitor>
{
	public CharacterState_Decoparts_IceStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_IceStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(IceStage.VisitorAction action, long time)
	{
		// Only None makes the first flag false, and only Glad makes the second true.
		React(action != IceStage.VisitorAction.None, action == IceStage.VisitorAction.Glad, time);
	}

	/// <summary>
	/// The slot also goes into the routine parameter, which must be an IceStage.RoutineParam.
	/// </summary>
	protected override IceStage.Visitor AssignVisitor(object param) { return ((IceStage.RoutineParam)param).visitor = m_Stage.AssignVisitor(character, this); }
	protected override void ReleaseVisitor() { m_Stage.ReleaseVisitor(m_Visitor); }
	protected override Vector3 GetVisitorPosition() { return m_Stage.GetVisitorPosition(m_Visitor); }
	protected override Vector3 GetLookPoint() { return m_Stage.GetLookPoint(); }
	/// <summary>
	/// Unity's float Random.Range includes both limits, so the interval may equal either one.
	/// </summary>
	protected override float NextActionInterval() { return Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval); }
	protected override bool NowPerformance() { return m_Stage.NowPerformance; }
}
