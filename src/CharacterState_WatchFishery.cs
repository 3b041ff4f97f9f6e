using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cat that goes to the pier to watch the fishery boat leave.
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

	public CharacterState_WatchFishery(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Fishery, CharacterStateType.Play)
	{
	}
}
