using UnityEngine;

/// <summary>
/// One cell of the map (MapController.m_MapGrid, id = column + row * 30).
/// </summary>
public class MapGridController
{
	public int m_MapId;
	/// <summary>
	/// Item of the object on the cell (-1: none; negative values are reserved cells).
	/// </summary>
	public int m_ObjectType;
	/// <summary>
	/// Id of the object on the cell.
	/// </summary>
	public int m_ObjectId;
	/// <summary>
	/// Item of the tile on the cell (-1: none, -1100: locked).
	/// </summary>
	public int m_TileType;
	public bool m_IsExtended;
	/// <summary>
	/// World position where an object on the cell is placed.
	/// </summary>
	public Vector3 m_MapPoint;
	/// <summary>
	/// World position where characters stand on the cell.
	/// </summary>
	public Vector3 m_CharaWalkPoint;
}
