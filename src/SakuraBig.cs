using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A big cherry tree: by its entry a cat sits under it, sits or jumps on top, or runs around it
/// (CharacterState_Decoparts_SakuraBig).
/// </summary>
public class SakuraBig : DecopartsManager
{
	public enum ActionType
	{
		SIT_UNDER_TREE,
		SIT_TOP_TREE,
		JUMP_TOP_TREE,
		RUNNING,
		END,
	}

	/// <summary>
	/// Points relative to the tree; entryIndex is the entry the cat came by.
	/// </summary>
	public class RoutineParam
	{
		public int entryIndex;
		public Vector3 entryPoint;
		public List<Vector3> actionPoint;
		public Vector3 exitPoint;
	}

	/// <summary>
	/// Frees an entry.
	/// </summary>
	public void Finish(int entryIndex)
	{
		throw new System.NotImplementedException();
	}
}
