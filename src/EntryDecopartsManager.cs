using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A decoration with entries, each taking one cat (HydrangeaTemple, SakuraBig): a cat standing at a
/// free entry is sent into the decoration's state with the entry's points, turned with the object.
/// </summary>
public abstract class EntryDecopartsManager : DecopartsManager
{
	/// <summary>
	/// Points relative to the decoration; entryIndex is the entry the cat came by.
	/// </summary>
	public class RoutineParam
	{
		public int entryIndex;
		public Vector3 entryPoint;
		public List<Vector3> actionPoint;
		public Vector3 exitPoint;
		public float runSpeed;
	}

	/// <summary>
	/// An entry: where the cat comes, the points of its way and where it leaves.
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

	/// <summary>
	/// The state a cat at an entry goes into.
	/// </summary>
	protected abstract CharacterState UseState { get; }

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
			return CreateParam(UseState, CreateRoutineParam(i, entryPoint, RevisionTurn(entry.actionPoints), RevisionTurn(entry.exitPoint)));
		}
		return null;
	}

	protected virtual RoutineParam CreateRoutineParam(int entryIndex, Vector3 entryPoint, List<Vector3> actionPoint, Vector3 exitPoint)
	{
		return new RoutineParam { entryIndex = entryIndex, entryPoint = entryPoint, actionPoint = actionPoint, exitPoint = exitPoint };
	}
}
