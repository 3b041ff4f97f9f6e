using System.Collections;
using UnityEngine;

/// <summary>
/// A cat that watches the fishery at work from a point (the param, a position): it waits there,
/// cheering now and then, until the boat has come back.
/// </summary>
public class CharacterState_WatchFishing : CharacterStateBase
{
	public CharacterState_WatchFishing(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Fishery, CharacterStateType.Play)
	{
	}

	public override IEnumerator Routine(object param, bool resumed)
	{
		var point = (Vector3)param;
		if (resumed)
		{
			SetNormalizePosition(point);
		}
		else
		{
			GotoRunningLiner(point, true);
			yield return null;
		}

		FisheryManager fishery = FisheryManager.sInstance;
		while (fishery != null && fishery.m_FisheryState != FisheryManager.FisheryState.NONE && fishery.m_FisheryState != FisheryManager.FisheryState.END)
		{
			WaitAsync(Random.Range(2f, 5f));
			yield return null;

			PlayAnimeAsync(CharaAnime.GladMute2, false);
			yield return null;
		}
	}
}
