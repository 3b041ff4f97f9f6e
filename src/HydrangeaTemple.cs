using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A temple among hydrangeas, with a house door and a deck door: a cat goes into the house or on
/// through it to the deck, waits, and comes back out (CharacterState_Decoparts_HydrangeaTemple).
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

	public void OpenDoor()
	{
		throw new System.NotImplementedException();
	}

	public void CloseDoor()
	{
		throw new System.NotImplementedException();
	}

	public void OpenDeckDoor()
	{
		throw new System.NotImplementedException();
	}

	public void CloseDeckDoor()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Frees an entry.
	/// </summary>
	public void Finish(int entryIndex)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Closes the doors (the temple was moved while in use).
	/// </summary>
	public void Finish()
	{
		throw new System.NotImplementedException();
	}
}
