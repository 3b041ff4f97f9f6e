using UnityEngine;

/// <summary>
/// A decoration part that joins up with neighbouring parts of its kind (fences and the like): the
/// piece shown is chosen by the directions where a part of the same item stands.
/// </summary>
public class DecoPartConnect : MonoBehaviour
{
	public ObjectManager objManager;
	/// <summary>
	/// The joined directions now (a DIRECTION set).
	/// </summary>
	DIRECTION m_Connect = DIRECTION.NONE;

	void Awake()
	{
		if (objManager == null)
		{
			objManager = GetComponent<ObjectManager>();
		}
	}

	/// <summary>
	/// Updates this part's look against the part being moved (null when none is moving): a part
	/// joins the neighbours of the same item on the map, and the moving part where it hovers.
	/// </summary>
	public void CheckConnect(DecoPartConnect movingPart)
	{
		if (objManager == null || !objManager.IsFixed())
		{
			return;
		}
		DIRECTION connect = MapController.GetSameMapIdForDecoparts(objManager.m_MapId, objManager.m_ObjectType);
		if (movingPart != null && movingPart != this && movingPart.objManager != null && movingPart.objManager.m_ObjectType == objManager.m_ObjectType)
		{
			connect |= DirectionTo(movingPart.objManager.m_MapId);
		}
		SetConnect(connect);
	}

	// The direction of a neighbouring cell, as MapController.GetNeighborEmptyMapId numbers them.
	DIRECTION DirectionTo(int mapId)
	{
		int diff = mapId - objManager.m_MapId;
		if (diff == MapController.m_MaxMapColumn) return DIRECTION.RIGHT_UP;
		if (diff == 1) return DIRECTION.RIGHT_DOWN;
		if (diff == -MapController.m_MaxMapColumn) return DIRECTION.LEFT_DOWN;
		if (diff == -1) return DIRECTION.LEFT_UP;
		return DIRECTION.NONE;
	}

	// Shows the child named after the joined directions (e.g. "RIGHT_ALL"), when the part has one.
	void SetConnect(DIRECTION connect)
	{
		if (connect == m_Connect)
		{
			return;
		}
		m_Connect = connect;
		Transform piece = transform.Find(connect.ToString());
		if (piece == null)
		{
			return;
		}
		foreach (Transform child in transform)
		{
			if (System.Enum.IsDefined(typeof(DIRECTION), child.name))
			{
				child.gameObject.SetActive(child == piece);
			}
		}
	}
}
