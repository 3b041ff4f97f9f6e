using System.Collections;
using UnityEngine;

/// <summary>
/// A visitor of a stage: takes a seat of the audience, watches the show and reacts to it, then
/// leaves when the stage lets its audience go. The subclass talks to its own kind of stage.
/// </summary>
public abstract class CharacterState_Decoparts_StageVisitorBase<TStage, TVisitor> : CharacterState_DecopartsBase
	where TStage : DecopartsManager
	where TVisitor : class
{
	protected TStage m_Stage;
	protected TVisitor m_Visitor;
	CharaAnime? m_Reaction;
	long m_ActionTime;
	bool m_Quit;

	protected CharacterState_Decoparts_StageVisitorBase(Character chara, CharacterAnimeManager anime, CharacterState state)
		: base(chara, anime, state)
	{
	}

	/// <summary>
	/// Takes a seat (and hands it to the routine parameter); null when the audience is full.
	/// </summary>
	protected abstract TVisitor AssignVisitor(object param);
	protected abstract void ReleaseVisitor();
	protected abstract Vector3 GetVisitorPosition();
	protected abstract Vector3 GetLookPoint();
	protected abstract float NextActionInterval();
	protected abstract bool NowPerformance();

	/// <summary>
	/// Reacts to the show at time (GameController time): none, gladly or angrily.
	/// </summary>
	protected void React(bool any, bool glad, long time)
	{
		m_Reaction = any ? (glad ? CharaAnime.Glad : CharaAnime.Angry) : (CharaAnime?)null;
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
			ReleaseVisitor();
		}
		m_Visitor = null;
	}

	protected override IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		m_Stage = (TStage)decoparts;
		m_Visitor = AssignVisitor(param);
		if (m_Visitor == null)
		{
			yield break;
		}
		playing = true;
		float nextAction = NextActionInterval();
		while (!m_Quit && !RequestingAbort())
		{
			// The seat moves when the audience grows or shrinks.
			Vector3 seat = GetVisitorPosition();
			if (((Vector2)(seat - GetPosition())).sqrMagnitude > 0.0001f)
			{
				GotoWalkLinerNoNormalize(seat);
				yield return null;
				continue;
			}
			SetLookDirection(GetLookPoint());
			if (m_Reaction.HasValue && GameController.GetNowTime() <= m_ActionTime)
			{
				var reaction = m_Reaction.Value;
				m_Reaction = null;
				PlayAnimeAsync(reaction, 1, false);
				yield return null;
				continue;
			}
			m_Reaction = null;
			// Now and then the cat cheers by itself while a show is on.
			nextAction -= Time.deltaTime;
			if (nextAction <= 0f)
			{
				nextAction = NextActionInterval();
				if (NowPerformance())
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
