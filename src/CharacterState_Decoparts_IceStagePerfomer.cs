using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A performer of the ice stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves.
/// </summary>
public class CharacterState_Decoparts_IceStagePerfomer : CharacterState_DecopartsBase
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

	public qp PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	IceStage m_Stage;
	IceStage.Performer m_Performer;
	IceStage.Performance m_Performance;
	GameObject m_Micstand;
	bool m_Encore;

	public CharacterState_Decoparts_IceStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_IceStagePerfomer)
	{
	}

	public void StartPerformance(IceStage.Performance performance)
	{
		m_Performance = performance;
		m_Encore = false;
		// The stage watches the state from the same frame on.
		PerformerState = qp.Encoring;
	}

	public void Encore()
	{
		m_Encore = true;
	}

	/// <summary>
	/// Another performer has left.
	/// </summary>
	public void NotifyLeave(CharacterState_Decoparts_IceStagePerfomer state)
	{
		// The places are numbered again; the routine walks to its new waiting point.
	}

	public override void OnFinished()
	{
		base.OnFinished();
		Release();
	}

	void Release()
	{
		QuitState = true;
		PerformerState = qp.Quited;
		if (m_Stage != null)
		{
			if (m_Micstand != null)
			{
				m_Stage.SetInactiveMicstand(m_Micstand);
				m_Micstand = null;
			}
			if (m_Performer != null)
			{
				m_Stage.ReleasePerformer(m_Performer);
				m_Stage.NotifyLeave(this);
			}
		}
		m_Performer = null;
	}

	bool Aborted()
	{
		return AbortPerformance || RequestingAbort();
	}

	protected override IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		m_Stage = (IceStage)decoparts;
		m_Performer = m_Stage.AssignPerformer(character, this);
		if (m_Performer == null)
		{
			QuitState = true;
			PerformerState = qp.Quited;
			yield break;
		}
		while (true)
		{
			// Waiting at its point until the show starts.
			while (m_Performance == null)
			{
				if (RequestingAbort() || m_Stage.FullPerformer(m_Performer))
				{
					yield return Leave();
					yield break;
				}
				Vector3 waitPoint = m_Stage.GetPerformerWaitPoint(m_Performer);
				if (((Vector2)(waitPoint - GetPosition())).sqrMagnitude > 0.0001f)
				{
					PerformerState = qp.Exit;
					GotoWalkLinerNoNormalize(waitPoint);
					yield return null;
					continue;
				}
				PerformerState = qp.Wait;
				SetLookDirection(m_Stage.GetLookPoint());
				animeManager.PlayLoop(CharaAnime.Wait, true);
				yield return null;
			}

			var performance = m_Performance;
			m_Performance = null;
			playing = true;
			yield return Perform(performance);
			playing = false;

			PerformerState = qp.Exit;
			// The stage chooses the encore as soon as every performer is done.
			yield return null;
			yield return null;
			if (!m_Encore || Aborted())
			{
				break;
			}
			m_Encore = false;
			PlayAnimeAsync(CharaAnime.Glad, 1, false);
			yield return null;
			// Back to the waiting point for the next show.
			if (m_Stage.perfomerRepeatRoute != null)
			{
				foreach (var point in m_Stage.perfomerRepeatRoute)
				{
					GotoWalkLinerNoNormalize(m_Stage.TransformPoint(point));
				}
				yield return null;
			}
		}
		yield return Leave();
	}

	IEnumerator Perform(IceStage.Performance performance)
	{
		int index = m_Performer.index;
		// On to the stage and to its start point.
		if (m_Stage.perfomerInRoute != null && index < m_Stage.perfomerInRoute.Length && m_Stage.perfomerInRoute[index].routes != null)
		{
			foreach (var point in m_Stage.perfomerInRoute[index].routes)
			{
				Vector3 position = m_Stage.TransformPoint(point.routePosition);
				if (point.isjumpMove)
				{
					PlayJumpMotionAsync(position, DEFAULT_JUMP_SPEED, 1f);
				}
				else
				{
					GotoWalkLinerNoNormalize(position);
				}
			}
			yield return null;
		}
		if (index < performance.startPoint.Length)
		{
			GotoWalkLinerNoNormalize(m_Stage.TransformPoint(performance.startPoint[index]));
			yield return null;
		}
		m_Micstand = m_Stage.SetActiveMicstand(m_Performer);
		if (index == 0)
		{
			m_Stage.PlayIceStageBGM();
		}
		bool singer = m_Stage.IsSinger(m_Performer);
		yield return Actions(singer ? performance.singerFirstActions : performance.firstActions);
		for (int i = 0; i < performance.loopCount && !Aborted(); i++)
		{
			yield return Actions(singer ? performance.singerLoopActions : performance.loopActions);
		}
		yield return Actions(singer ? performance.singerLastActions : performance.lastActions);
		if (m_Micstand != null)
		{
			m_Stage.SetInactiveMicstand(m_Micstand);
			m_Micstand = null;
		}
		if (index == 0)
		{
			m_Stage.StopIceStageBGM();
		}
	}

	IEnumerator Actions(List<IceStage.PerformerAction> actions)
	{
		if (actions == null)
		{
			yield break;
		}
		foreach (var action in actions)
		{
			if (Aborted())
			{
				yield break;
			}
			character.SetFront();
			SetDirection(m_Stage.IsTurned() ? !action.left : action.left);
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
			yield return null;
		}
	}

	/// <summary>
	/// Off the stage along the out route to its last point, then the stage lets it go.
	/// </summary>
	IEnumerator Leave()
	{
		PerformerState = qp.Exit;
		if (m_Performer != null)
		{
			int index = m_Performer.index;
			if (m_Stage.perfomerOutRoute != null && index < m_Stage.perfomerOutRoute.Length && m_Stage.perfomerOutRoute[index].routes != null)
			{
				foreach (var point in m_Stage.perfomerOutRoute[index].routes)
				{
					Vector3 position = m_Stage.TransformPoint(point.routePosition);
					if (point.isjumpMove)
					{
						PlayJumpMotionAsync(position, DEFAULT_JUMP_SPEED, 1f);
					}
					else
					{
						GotoWalkLinerNoNormalize(position);
					}
				}
				yield return null;
			}
			if (m_Stage.perfomerLastPoint != null && m_Stage.perfomerLastPoint.Length > 0)
			{
				GotoWalkLinerNoNormalize(m_Stage.TransformPoint(m_Stage.perfomerLastPoint[index % m_Stage.perfomerLastPoint.Length]));
				yield return null;
			}
		}
		Release();
	}
}
