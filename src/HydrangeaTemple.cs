using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A temple among hydrangeas, with a house door and a deck door: a cat goes into the house or on
/// through it to the deck, waits, and comes back out (CharacterState_Decoparts_HydrangeaTemple).
/// Each entry takes one cat.
/// </summary>
public class HydrangeaTemple : EntryDecopartsManager
{
	public enum ActionType
	{
		IN_HOUSE,
		IN_HOUSE_TO_DECK,
		DECK,
		END,
	}

	[SerializeField] public float runSpeed = 1f;
	/// <summary>
	/// The doors, shown open while a cat passes.
	/// </summary>
	[SerializeField] public GameObject door;
	[SerializeField] public GameObject deckDoor;

	protected override CharacterState UseState { get { return CharacterState.Decoparts_HydrangeaTemple; } }

	protected override RoutineParam CreateRoutineParam(int entryIndex, Vector3 entryPoint, List<Vector3> actionPoint, Vector3 exitPoint)
	{
		RoutineParam param = base.CreateRoutineParam(entryIndex, entryPoint, actionPoint, exitPoint);
		param.runSpeed = runSpeed;
		return param;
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
	/// Closes the doors (the temple was moved while in use).
	/// </summary>
	public void Finish()
	{
		CloseDoor();
		CloseDeckDoor();
	}
}
