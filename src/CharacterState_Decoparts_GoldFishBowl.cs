/*
 * Runs a character's visit to a goldfish bowl decoration as a coroutine. The character walks to a
 * sit point offset from the bowl, then either crouches or plays a sleep sequence for a random
 * time, and walks back to an entry point. The routine parameter is kept in a field so that
 * OnFinished can pass its mask flag to the bowl's Finish.
 */
using System.Collections;
using UnityEngine;

public class CharacterState_Decoparts_GoldFishBowl : CharacterState_DecopartsBase
{
	GoldFishBowl.RoutineParam	param;

	public CharacterState_Decoparts_GoldFishBowl(Character chara, CharacterAnimeManager anime) :
		base(chara, anime, CharacterState.Decoparts_GoldFishBowl)
	{
	}

	public override void OnFinished()
	{
		base.OnFinished();

		if(null != decoparts)
		{
			((GoldFishBowl)decoparts).Finish(param.useMask);
		}
	}

	protected override IEnumerator DecopartsRoutine(object _param, bool resumed)
	{
		param = (GoldFishBowl.RoutineParam)_param;

		var basePosition		= decoparts.transform.localPosition;
		// Both points are offsets added to the bowl's local position.
		var entryPoint			= basePosition + param.entryPoint;
		var sitEndPoint			= basePosition + param.sitPoint;

		// èâä˙Ç›çáÇÌÇπ.
		character.SetFront();
		SetDirection(false);

		// Ç†ÇÁÇ©Ç∂ÇﬂëÊíÖÇ∑ÇÈà íuÇ‹Ç≈à⁄ìÆ.
		GotoWalkLinerNoNormalize(sitEndPoint);
		yield return null;

		// é~Ç‹ÇË.
		int	random	= param.sleepPro;
		
		// Random.Range(0, 100) yields 0 to 99, so with sleepPro 30 the values 31 to 99 (69 of 100)
		// crouch and the rest sleep.
		if(Random.Range(0, 100) > random)
		{
			// ñØÇ¡ÇƒÇ¢ÇÈèÛë‘Ç≈åoâﬂéûä‘Çë“Ç¬.
			animeManager.PlayLoop(CharaAnime.Crouch);
			WaitForSecondWithRequestingAbort(Random.Range(param.minActionTime, param.maxActionTime));
			yield return null;
		}
		else
		{
			var currentPosition	= GetPosition();
			// Faces the bowl before the sleep animation starts.
			SetLookDirectionLR(decoparts.transform.localPosition);

			// ìØéûÇ…é¿çséZèoÇ∑ÇÈ.
			PlayAnimeAsync(CharaAnime.SleepBegin);
			yield return null;

			// ípãÅéüÇÃÉAÉjÉÅÇ÷.
			animeManager.PlayLoop(CharaAnime.SleepingOpenEye);
			WaitForSecondWithRequestingAbort(Random.Range(param.minActionTime, param.maxActionTime));
			yield return null;
		}

		// èIóπÇµÇƒÇ‡ÇÁÇ¢Ç‹Ç∑.
		GotoWalkLiner(entryPoint);
		yield return null;
	}
}
