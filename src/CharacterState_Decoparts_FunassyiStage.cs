using System.Collections;
using UnityEngine;

/// <summary>
/// A visitor of the Funassyi stage: takes a seat of the audience, watches the show and reacts to it, then
/// leaves when the stage lets its audience go.
/// </summary>
public class CharacterState_Decoparts_FunassyiStage : CharacterState_DecopartsBase
{
	FunassyiStage m_Stage;
	FunassyiStage.Visitor m_Visitor;
	FunassyiStage.VisitorAction m_Action = FunassyiStage.VisitorAction.None;
	long m_ActionTime;
	bool m_Quit;

	public CharacterState_Decoparts_FunassyiStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_FunassyiStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(FunassyiStage.VisitorAction action, long time)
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
		m_Stage = (FunassyiStage)decoparts;
		var routineParam = (FunassyiStage.RoutineParam)param;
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
			if (m_Action != FunassyiStage.VisitorAction.None && GameController.GetNowTime() <= m_ActionTime)
			{
				var action = m_Action;
				m_Action = FunassyiStage.VisitorAction.None;
				PlayAnimeAsync(action == FunassyiStage.VisitorAction.Glad ? CharaAnime.Glad : CharaAnime.Angry, 1, false);
				yield return null;
				continue;
			}
			m_Action = FunassyiStage.VisitorAction.None;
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
