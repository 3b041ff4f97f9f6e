/*
 * Drives a character around the fountain decoration. It jumps between move points, does a
 * weighted-random action at each, then picks the next point by weighted random until it lands on
 * an exit point. Each Async call starts a motion, and the yield return null after it waits for
 * that motion to end. The ripple delegates and OnFinished reach the fountain through the field set
 * when the routine starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterState_Decoparts_Fountain2 : CharacterState_DecopartsBase
{
	/// <summary>
	/// Kept in a field so OnFinished can hand the same param back to the fountain's Finish.
	/// </summary>
	Fountain2.RoutineParam	param;
	Fountain2				fountain;

	public CharacterState_Decoparts_Fountain2(
		Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.Decoparts_Fountain2)
	{
	}

	Vector3	_TransformPoint(Vector3 p)
	{
		return fountain.TransformPoint(p);
	}

	public	override void	OnFinished()
	{
		if (fountain != null)
		{
			fountain.Finish(param);
		}
		
		base.OnFinished();
	}

	protected override IEnumerator DecopartsRoutine(object param_, bool resumed)
	{
		fountain = (Fountain2)decoparts;
		param = (Fountain2.RoutineParam)param_;
		var movePoints = fountain.movePoints;
		var movePoint = movePoints[param.movePointIndex];

		var touchCallback = new CharacterAnimeManager.CALLBACK_INFO[] {
			new CharacterAnimeManager.CALLBACK_INFO(
				0, delegate()
				{
					// Checked inside the delegate because it runs later, when the animation fires.
					if (fountain != null)
					{
						fountain.CreateTouchRipple(character);
					}
				}),
		};
		
		var frolicCallback = new CharacterAnimeManager.CALLBACK_INFO[] {
			new CharacterAnimeManager.CALLBACK_INFO(
				0, delegate()
				{
					if (fountain != null)
					{
						fountain.CreateFrolicRipple(character);
					}
				}),
		};

		for (;;)
		{
			var point = _TransformPoint(movePoint.point);
			SetLookDirection(point);
			PlayJumpMotionAsync(point, DEFAULT_JUMP_SPEED, 2.0f);
			yield return null;
			
			// An exit point ends the loop right after the jump, with no action there.
			if (movePoint.exit)
			{
				break;
			}

			// On an abort request the action is skipped, but the loop still moves to the next
			// point, so the character keeps hopping until it reaches an exit.
			if (!RequestingAbort())
			{
				var action = _GetRandomAction(movePoint);
				switch (action.type)
				{
				case Fountain2.ActionType.Sit:
					character.SetFront();
					character.SetLeftOrRight(GetPosition().x < fountain.transform.localPosition.x);
					// The sit moves by vectorParam1, and standing moves back by the same vector,
					// so the character ends where it started.
					PlayAnimeAndMoveAsync(CharaAnime.Sitdown, GetPosition() + action.vectorParam1, -1.0f);
					yield return null;
					WaitForSecond(UnityEngine.Random.Range(action.floatParam1, action.floatParam2));
					yield return null;
					PlayAnimeAndMoveAsync(CharaAnime.Situp, GetPosition() - action.vectorParam1, -1.0f);
					yield return null;
					break;
				case Fountain2.ActionType.Glad:
					var move = action.vectorParam1;
					var pos = GetPosition();
					// Mirrors the horizontal offset for a character to the right of the fountain;
					// vectorParam1.x = 1 becomes -1 there.
					if (pos.x > fountain.transform.localPosition.x)
					{
						move.x = -move.x;
					}
					GotoWalkLinerNoNormalize(GetPosition() + move);
					yield return null;
					for (int loop = UnityEngine.Random.Range(5, 10);
						 loop > 0 && !RequestingAbort();
						 --loop)
					{
						PlayAnimeAsync(CharaAnime.Glad, frolicCallback, false);
						yield return null;
					}
					break;
				case Fountain2.ActionType.Touch:
					for (int loop = UnityEngine.Random.Range(2, 5);
						 loop > 0 && !RequestingAbort();
						 --loop)
					{
						SetLookDirection(fountain.GetCenter() + Vector3.up);
						for (int touches = UnityEngine.Random.Range(1, 3); touches > 0; --touches)
						{
							PlayAnimeAsync(CharaAnime.Touch, touchCallback, false);
							yield return null;
						}
						WaitAsync(UnityEngine.Random.Range(0.5f, 1.0f));
						yield return null;
					}
					break;
				}
			}

			movePoint = _GetNextMovePointIndex(movePoint);
		}

		if (!RequestingAbort())
		{
			PlayAnimeAsync(CharaAnime.Glad, 3);
			yield return null;
		}
	}

	/// <summary>
	/// Weighted pick: a random value below the total weight is reduced by each weight until it
	/// falls inside one. With ratios 1 and 3 and r = 2, index 0 leaves r = 1 and index 1 returns
	/// action 1. Actions beyond the ratio list count as weight zero.
	/// </summary>
	Fountain2.Action	_GetRandomAction(Fountain2.MovePoint movePoint)
	{
		var ratios = movePoint.actionRatios;
		int totalRatio = 0;
		foreach (var ratio in ratios)
		{
			totalRatio += ratio;
		}

		int r = UnityEngine.Random.Range(0, totalRatio);
		
		for (int i = 0; i < fountain.actions.Length; ++i)
		{
			var ratio = i >= ratios.Count ? 0 : ratios[i];
			
			if (r >= ratio)
			{
				r -= ratio;
			}
			else
			{
				return fountain.actions[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Same weighted scheme as _GetRandomAction, with moveRatio weighting each of the fountain's
	/// move points.
	/// </summary>
	Fountain2.MovePoint	_GetNextMovePointIndex(Fountain2.MovePoint movePoint)
	{
		int totalRatio = 0;
		foreach (var ratio in movePoint.moveRatio)
		{
			totalRatio += ratio;
		}
		
		int r = UnityEngine.Random.Range(0, totalRatio);
		
		for (int i = 0; i < fountain.movePoints.Length; ++i)
		{
			var ratio = i >= movePoint.moveRatio.Count ? 0 : movePoint.moveRatio[i];
			
			if (r >= ratio)
			{
				r -= ratio;
			}
			else
			{
				return fountain.movePoints[i];
			}
		}
		
		return null;
	}
}
