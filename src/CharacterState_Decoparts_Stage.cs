using System.Collections;
using UnityEngine;

/// <summary>
/// A visitor of the stage: takes a seat of the audience, watches the show and reacts to it, then
/// leaves when the stage lets its audience go.
/// </summary>
public class CharacterState_Decoparts_Stage : CharacterState_DecopartsBase
{
	Stage m_Stage;
	Stage.Visitor m_Visitor;
	Stage.VisitorAction m_Action = Stage.VisitorAction.None;
	long m_ActionTime;
	bool m_Quit;

	public CharacterState_Decoparts_Stage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_Stage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(Stage.VisitorAction action, long time)
	{
		m_Action = action;
		m_ActionTime = time;
	}

	/// <summary>
	/// Leaves the stage.
	/// </summary>
	public void Quit()
	{
		m_Quit = true;
	}

	public override void OnFinished()
	{
		base.OnFinished();
		Release();
	}

	void Release()
	{
		if (m_Visitor != null && m_Stage != null)
		{
			m_Stage.ReleaseVisitor(m_Visitor);
		}
		m_Visitor = null;
	}

	protected override IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		m_Stage = (Stage)decoparts;
		var routineParam = (Stage.RoutineParam)param;
		m_Visitor = m_Stage.AssignVisitor(character, this);
		routineParam.visitor = m_Visitor;
		if (m_Visitor == null)
		{
			yield break;
		}
		playing = true;
		float nextAction = Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval);
		while (!m_Quit && !RequestingAbort())
		{
			// The seat moves when the audience grows or shrinks.
			Vector3 seat = m_Stage.GetVisitorPosition(m_Visitor);
			if (((Vector2)(seat - GetPosition())).sqrMagnitude > 0.0001f)
			{
				GotoWalkLinerNoNormalize(seat);
				yield return null;
				continue;
			}
			SetLookDirection(m_Stage.GetLookPoint());
			if (m_Action != Stage.VisitorAction.None && GameController.GetNowTime() <= m_ActionTime)
			{
				var action = m_Action;
				m_Action = Stage.VisitorAction.None;
				PlayAnimeAsync(action == Stage.VisitorAction.Glad ? CharaAnime.Glad : CharaAnime.Angry, 1, false);
				yield return null;
				continue;
			}
			m_Action = Stage.VisitorAction.None;
			// Now and then the cat cheers by itself while a show is on.
			nextAction -= Time.deltaTime;
			if (nextAction <= 0f)
			{
				nextAction = Random.Range(m_Stage.minVisitorActionInterval, m_Stage.maxVisitorActionInterval);
				if (m_Stage.NowPerformance)
				{
					PlayAnimeAsync(CharaAnime.Glad, 1, false);
					yield return null;
					continue;
				}
			}
			animeManager.PlayLoop(CharaAnime.Wait, true);
			yield return null;
		}
		playing = false;
		Release();
	}
}
