using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fountain with move points: a cat jumps from point to point, doing a weighted random action
/// at each (sit, frolic, touch the water) until it reaches an exit point
/// (CharacterState_Decoparts_Fountain2).
/// </summary>
public class Fountain2 : DecopartsManager
{
	public enum ActionType
	{
		Sit,
		Glad,
		Touch,
	}

	/// <summary>
	/// An action. Sit: move vectorParam1 to sit, for floatParam1 to floatParam2 seconds. Glad: move
	/// vectorParam1 (mirrored on the right side), then frolic.
	/// </summary>
	[System.Serializable]
	public class Action
	{
		public ActionType type;
		public Vector3 vectorParam1;
		public float floatParam1;
		public float floatParam2;
	}

	/// <summary>
	/// A point (relative to the fountain) with the weights of the actions (by index in actions)
	/// and of the next points (by index in movePoints).
	/// </summary>
	[System.Serializable]
	public class MovePoint
	{
		public Vector3 point;
		public bool exit;
		public List<int> actionRatios;
		public List<int> moveRatio;
	}

	/// <summary>
	/// movePointIndex: the point the cat starts at.
	/// </summary>
	public class RoutineParam
	{
		public int movePointIndex;
	}

	public Action[] actions;
	public MovePoint[] movePoints;

	public void CreateTouchRipple(Character chara)
	{
		throw new System.NotImplementedException();
	}

	public void CreateFrolicRipple(Character chara)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The cat has left; frees what it held.
	/// </summary>
	public void Finish(RoutineParam param)
	{
		throw new System.NotImplementedException();
	}
}
