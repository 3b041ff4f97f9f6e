using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cat that goes to the pier to watch the fishery boat leave: it waves while the crew boards,
/// cheers the boat off and walks back.
/// </summary>
public class CharacterState_WatchFishery : CharacterStateBase
{
	/// <summary>
	/// Route to the watch point (relative to offset) and the cat's number among the watchers.
	/// </summary>
	public class fl
	{
		public Vector3 offset;
		public Vector3 entryPoint;
		public List<Vector3> middlePoint;
		public Vector3 actionPoint;
		public int catIndex;
	}

	/// <summary>
	/// Longest wait for the boat to leave (seconds).
	/// </summary>
	const float WATCH_TIME_OUT = 60f;

	public CharacterState_WatchFishery(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Fishery, CharacterStateType.Play)
	{
	}

	public override IEnumerator Routine(object param_, bool resumed)
	{
		var param = (fl)param_;
		FisheryManager fishery = FisheryManager.sInstance;
		Vector3 basePosition = fishery.transform.parent.position + param.offset;
		Vector3 entryPosition = basePosition + param.entryPoint;
		var middlePosition = new List<Vector3>();
		if (param.middlePoint != null)
		{
			foreach (var point in param.middlePoint)
			{
				middlePosition.Add(basePosition + point);
			}
		}

		// Watchers set off one after another.
		WaitAsync(param.catIndex * 0.3f, true);
		yield return null;

		GotoRunningLiner(entryPosition, true, true);
		yield return null;
		foreach (var position in middlePosition)
		{
			GotoRunningLiner(position, true, true);
			yield return null;
		}
		GotoRunningLiner(basePosition + param.actionPoint, true);
		yield return null;

		GameObject boat = FisheryController.sInstance != null ? FisheryController.sInstance.GetUsingBoatObject() : null;
		if (boat != null)
		{
			SetLookDirectionLR(boat.transform.position);
		}
		character.SetBack();
		PlayLoop(CharaAnime.GladMute2);
		float time = 0f;
		while (fishery.m_FisheryState == FisheryManager.FisheryState.RIDING && time < WATCH_TIME_OUT)
		{
			time += Time.deltaTime;
			yield return null;
		}

		character.SetFront();
		PlayAnimeAsync(CharaAnime.Glad, 2, false);
		yield return null;

		for (int i = middlePosition.Count - 1; i >= 0; i--)
		{
			GotoRunningLiner(middlePosition[i], true, true);
			yield return null;
		}
		GotoRunningLiner(entryPosition, true);
		yield return null;
	}
}
