using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A temple among hydrangeas, with a house door and a deck door: a cat goes into the house or on
/// through it to the deck, waits, and comes back out (CharacterState_Decoparts_HydrangeaTemple).
/// Each entry takes one cat.
/// </summary>
public class HydrangeaTemple : DecopartsManager
{
	public enum ActionType
	{
		IN_HOUSE,
		IN_HOUSE_TO_DECK,
		DECK,
		END,
	}

	/// <summary>
	/// Points relative to the temple; entryIndex is the entry the cat came by.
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
	[SerializeField] public float runSpeed = 1f;
	/// <summary>
	/// The doors, shown open while a cat passes.
	/// </summary>
	[SerializeField] public GameObject door;
	[SerializeField] public GameObject deckDoor;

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

	public void OpenDoor()
	{
		SetDoor(door, true);
	}

	public void CloseDoor()
	{
		SetDoor(door, false);
	}

	public void OpenDeckDoor()
	{
		SetDoor(deckDoor, true);
	}

	public void CloseDeckDoor()
	{
		SetDoor(deckDoor, false);
	}

	static void SetDoor(GameObject target, bool open)
	{
		if (target == null)
		{
			return;
		}
		// The open door is the child "Open", the shut one the child "Close".
		Transform openObj = target.transform.FindChild("Open");
		Transform closeObj = target.transform.FindChild("Close");
		if (openObj != null) openObj.gameObject.SetActive(open);
		if (closeObj != null) closeObj.gameObject.SetActive(!open);
	}

	/// <summary>
	/// Frees an entry.
	/// </summary>
	public void Finish(int entryIndex)
	{
		m_Uses &= ~(1 << entryIndex);
	}

	/// <summary>
	/// Closes the doors (the temple was moved while in use).
	/// </summary>
	public void Finish()
	{
		CloseDoor();
		CloseDeckDoor();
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
			return CreateParam(CharacterState.Decoparts_HydrangeaTemple, new RoutineParam
			{
				entryIndex = i,
				entryPoint = entryPoint,
				actionPoint = RevisionTurn(entry.actionPoints),
				exitPoint = RevisionTurn(entry.exitPoint),
				runSpeed = runSpeed,
			});
		}
		return null;
	}
}
