using System.Collections;
using UnityEngine;

/// <summary>
/// A helper that builds a gate: walks in through check points, works at its work point, and walks
/// back out (and goes) when the building is done.
/// </summary>
public class CharacterState_GateNyan : CharacterStateBase
{
	/// <summary>
	/// Route and work of one helper.
	/// </summary>
	public class ei
	{
		public ExtendBuildingObject extendBuildingObject;
		public int extendCharacterId;
		public Vector3[] toCheckPoints;
		public Vector3[] workPoints;
		public Vector3[] backCheckPoints;
		public Character.DIRECTION lookDirection;
		public CharaAnime charaAnime;
	}

	ei param;
	bool arrived;

	public CharacterState_GateNyan(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.GateNyan, CharacterStateType.Free)
	{
		// Once the building is done, the work loop gives way to the walk out.
		RegisterInterrupt(_IsQuit, _GoBack);
	}

	public override IEnumerator Routine(object param_, bool resumed)
	{
		param = (ei)param_;
		Vector3 workPoint = param.workPoints[param.extendCharacterId % param.workPoints.Length];

		if (!resumed)
		{
			var path = new Vector3[(param.toCheckPoints != null ? param.toCheckPoints.Length : 0) + 1];
			if (param.toCheckPoints != null)
			{
				param.toCheckPoints.CopyTo(path, 0);
			}
			path[path.Length - 1] = workPoint;
			GotoRunningLiner(path, true, false);
			yield return null;
		}
		else
		{
			SetNormalizePosition(workPoint);
			// Resumed helpers start apart, not all in step.
			WaitAsync(Random.value, true);
			yield return null;
		}

		arrived = true;
		character.Direction = param.lookDirection;
		while (true)
		{
			PlayAnimeAsync(param.charaAnime, Random.Range(5, 10), false);
			yield return null;

			PlayAnimeAsync(CharaAnime.FarmCare, false);
			yield return null;
		}
	}

	bool _IsQuit()
	{
		return arrived && param.extendBuildingObject != null && !param.extendBuildingObject.IsExtending();
	}

	IEnumerator _GoBack()
	{
		PlayAnimeAsync(CharaAnime.GladMute, 3, false);
		yield return null;

		if (param.backCheckPoints != null && param.backCheckPoints.Length > 0)
		{
			GotoRunningLiner(param.backCheckPoints, true, false);
			yield return null;
		}

		character.Destroy();
	}
}
