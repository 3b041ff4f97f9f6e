using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A big cherry tree: by its entry a cat sits under it, sits or jumps on top, or runs around it
/// (CharacterState_Decoparts_SakuraBig). Each entry takes one cat.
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
	/// An entry: where the cat comes, the points of its play and where it leaves.
	/// </summary>
	[System.Serializable]
	public class Entry
	{
		public Vector3 entryPoint;
		public List<Vector3> actionPoints;
		public Vector3 exitPoint;
	}

	[SerializeField] public Entry[] entries;

	int m_Uses;

	public override Vector3[] GetEntryPoints()
	{
		var list = new List<Vector3>();
		foreach (var entry in entries)
		{
			list.Add(entry.entryPoint);
		}
		return RevisionTurn(list.ToArray());
	}

	public override bool IsBusy()
	{
		return m_Uses != 0;
	}

	public override bool IsAllBusy()
	{
		int full = (1 << entries.Length) - 1;
		return (m_Uses & full) == full;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return (m_Uses & (1 << entryPointIndex)) != 0;
	}

	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}

	/// <summary>
	/// Frees an entry.
	/// </summary>
	public void Finish(int entryIndex)
	{
		m_Uses &= ~(1 << entryIndex);
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		Vector3 charaDist = chara.transform.localPosition - transform.localPosition;
		for (int i = 0; i < entries.Length; i++)
		{
			if (IsBusyByEntryPoint(i))
			{
				continue;
			}
			Entry entry = entries[i];
			Vector3 entryPoint = RevisionTurn(entry.entryPoint);
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
			{
				continue;
			}
			m_Uses |= 1 << i;
			// A fresh list: the state turns the points into map positions in place.
			return CreateParam(CharacterState.Decoparts_SakuraBig, new RoutineParam
			{
				entryIndex = i,
				entryPoint = entryPoint,
				actionPoint = RevisionTurn(entry.actionPoints),
				exitPoint = RevisionTurn(entry.exitPoint),
			});
		}
		return null;
	}
}
