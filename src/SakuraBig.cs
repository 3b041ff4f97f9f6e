using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A big cherry tree: by its entry a cat sits under it, sits or jumps on top, or runs around it
/// (CharacterState_Decoparts_SakuraBig). Each entry takes one cat.
/// </summary>
public class SakuraBig : EntryDecopartsManager
{
	public enum ActionType
	{
		SIT_UNDER_TREE,
		SIT_TOP_TREE,
		JUMP_TOP_TREE,
		RUNNING,
		END,
	}

	protected override CharacterState UseState { get { return CharacterState.Decoparts_SakuraBig; } }
}
