using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object placed on the map (building, field, pen, tree, decoration ...): its cell, its item,
/// its footprint, its turn and the lift / blink look while the player moves it.
/// </summary>
public class ObjectManager : MonoBehaviour
{
	/// <summary>
	/// The object the player is moving now (null: none).
	/// </summary>
	public static ObjectManager m_MovingObject;

	public ItemList m_Item;
	/// <summary>
	/// Item id of the object (the ItemListParam row).
	/// </summary>
	public int m_ObjectType;
	/// <summary>
	/// Map cell of the object.
	/// </summary>
	public int m_MapId;
	/// <summary>
	/// Map cell before the current move (-1: the object is new).
	/// </summary>
	public int m_OldMapId;
	/// <summary>
	/// Footprint in cells: 1, 4, 9 or 16.
	/// </summary>
	public int m_SideDiamond;
	/// <summary>
	/// True when the object is drawn mirrored.
	/// </summary>
	public bool TurnFlag;
	/// <summary>
	/// True when the player may move the object.
	/// </summary>
	public bool m_MoveObjectFlag;
	public bool m_StartLifting;
	public bool m_IsBlink;
	/// <summary>
	/// True while the blink shows red (the object cannot be put where it is).
	/// </summary>
	public bool m_BlinkColorFlag;
	public List<exSprite> m_ObjectAllSprite;

	/// <summary>
	/// Cells per side of the footprint (1 to 4).
	/// </summary>
	public int EdgeLength()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 GetCenter()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the object stands on the map (not being moved).
	/// </summary>
	public bool IsFixed()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the object's sprites are loaded.
	/// </summary>
	public bool IsReady()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the object is outside area or its sprites are loaded.
	/// </summary>
	public bool IsReady(MapController.AREA area)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Starts (or cancels) loading the object's sprites.
	/// </summary>
	public void SpriteLoad(bool cancel)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Starts (or cancels) loading the object's sprites when it lies in area; true when it does.
	/// </summary>
	public bool SpriteLoad(bool cancel, MapController.AREA area)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Puts the object on the map at mapId and calls onComplete when done.
	/// </summary>
	public void SetOnMap(int mapId, System.Action onComplete = null)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Puts the object on the map at mapId as item objectType (used when the map is rebuilt).
	/// </summary>
	public void SetOnMap(int mapId, int objectType)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Mirrors the object (toggles TurnFlag).
	/// </summary>
	public void ObjectTurn()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Marks the object as just bought from the shop.
	/// </summary>
	public void SetBuySelectFlag()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Lifts the object for moving.
	/// </summary>
	public void IsLifted()
	{
		throw new System.NotImplementedException();
	}

	public void SetDefaultPosition()
	{
		throw new System.NotImplementedException();
	}

	public void SetDefaultScale()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Blink colour: the object may be put here.
	/// </summary>
	public void TapWhite()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Blink colour: the object may not be put here.
	/// </summary>
	public void TapRed()
	{
		throw new System.NotImplementedException();
	}

	public void RemoveBlink()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Removes the object from the map and destroys it.
	/// </summary>
	public void Destroy()
	{
		throw new System.NotImplementedException();
	}
}
