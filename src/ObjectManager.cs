using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object placed on the map (building, field, pen, tree, decoration ...): its cell, its item,
/// its footprint, its turn and the lift / blink look while the player moves it.
/// </summary>
public class ObjectManager : MonoBehaviour
{
	// Lifted objects are drawn this much nearer the camera and this much bigger.
	const float LIFT_OFFSET_Z = -9f;
	const float LIFT_SCALE = 1.1f;
	// Seconds of one blink (white or red and back).
	const float BLINK_TIME = 0.6f;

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

	// True while the object holds its cells on the map.
	bool m_OnMap;
	Vector3 m_DefaultScale = Vector3.one;
	float m_BlinkTime;
	// The tap box of the view: it stands for the sprite's own collider, so it follows the
	// MeshCollider's switch and comes back after TouchController swaps colliders for a move.
	bool m_HasTapBox;
	Vector3 m_TapBoxCenter;
	Vector3 m_TapBoxSize;

	void Awake()
	{
		BoxCollider tapBox = GetComponent<BoxCollider>();
		if (tapBox != null)
		{
			m_HasTapBox = true;
			m_TapBoxCenter = tapBox.center;
			m_TapBoxSize = tapBox.size;
		}
		Vector3 s = transform.localScale;
		m_DefaultScale = new Vector3(Mathf.Abs(s.x), s.y, s.z);
		if (m_ObjectAllSprite == null || m_ObjectAllSprite.Count == 0)
		{
			m_ObjectAllSprite = new List<exSprite>(GetComponentsInChildren<exSprite>(true));
		}
		// The footprint comes from the item table when the view does not give it.
		if (m_SideDiamond <= 0)
		{
			ItemList item;
			if (GameController.sInstance != null && System.Enum.TryParse(name.Replace("(Clone)", string.Empty), out item))
			{
				m_SideDiamond = GameController.GetDiamondSide(item);
			}
			if (m_SideDiamond <= 0)
			{
				m_SideDiamond = 1;
			}
		}
	}

	void Update()
	{
		if (!m_IsBlink)
		{
			return;
		}
		// Fades between full colour and half alpha; red while the object cannot be put here.
		m_BlinkTime += Time.deltaTime;
		float a = 0.5f + 0.5f * Mathf.Abs(Mathf.Cos(m_BlinkTime * Mathf.PI / BLINK_TIME));
		Color c = m_BlinkColorFlag ? Color.red : Color.white;
		SetColor(new Color(c.r, c.g, c.b, a));
	}

	void LateUpdate()
	{
		if (!m_HasTapBox || m_MovingObject == this)
		{
			return;
		}
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
			box.center = m_TapBoxCenter;
			box.size = m_TapBoxSize;
		}
		MeshCollider mesh = GetComponent<MeshCollider>();
		if (mesh != null)
		{
			box.enabled = mesh.enabled;
		}
	}

	void OnDestroy()
	{
		if (m_MovingObject == this)
		{
			m_MovingObject = null;
		}
	}

	/// <summary>
	/// Cells per side of the footprint (1 to 4).
	/// </summary>
	public int EdgeLength()
	{
		switch (m_SideDiamond)
		{
			case 4: return 2;
			case 9: return 3;
			case 16: return 4;
			default: return 1;
		}
	}

	/// <summary>
	/// World centre of the footprint: between the anchor cell and the far corner.
	/// </summary>
	public Vector3 GetCenter()
	{
		int len = EdgeLength() - 1;
		if (m_MapId < 0 || m_MapId >= MapController.m_MapGrid.Length)
		{
			return transform.position;
		}
		Vector2Int far = MapController.GetCoordinateByMapId(m_MapId) + new Vector2Int(-len, len);
		Vector3 a = MapController.m_MapGrid[m_MapId].m_MapPoint;
		Vector3 b = MapController.Inside(far) ? MapController.GetPosition(far) : a;
		Vector3 c = (a + b) * 0.5f;
		return new Vector3(c.x, c.y, transform.position.z);
	}

	/// <summary>
	/// True when the object stands on the map (not being moved).
	/// </summary>
	public bool IsFixed()
	{
		return m_OnMap && m_MovingObject != this;
	}

	/// <summary>
	/// True when the object's sprites are loaded.
	/// </summary>
	public bool IsReady()
	{
		foreach (exSprite sprite in m_ObjectAllSprite)
		{
			if (sprite != null && !sprite.IsLoadComplete())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when the object is outside area or its sprites are loaded.
	/// </summary>
	public bool IsReady(MapController.AREA area)
	{
		if (!InArea(area))
		{
			return true;
		}
		return IsReady();
	}

	/// <summary>
	/// Starts (or cancels) loading the object's sprites.
	/// </summary>
	public void SpriteLoad(bool cancel)
	{
		foreach (exSprite sprite in m_ObjectAllSprite)
		{
			if (sprite == null)
			{
				continue;
			}
			if (cancel)
			{
				sprite.CancelLoad();
			}
			else
			{
				sprite.LoadDynamicSprite();
			}
		}
	}

	/// <summary>
	/// Starts (or cancels) loading the object's sprites when it lies in area; true when it does.
	/// </summary>
	public bool SpriteLoad(bool cancel, MapController.AREA area)
	{
		if (!InArea(area))
		{
			return false;
		}
		SpriteLoad(cancel);
		return true;
	}

	bool InArea(MapController.AREA area)
	{
		return area == MapController.AREA.NONE || MapController.GetArea(m_MapId) == area;
	}

	/// <summary>
	/// Puts the object on the map at mapId and calls onComplete when done.
	/// </summary>
	public void SetOnMap(int mapId, System.Action onComplete = null)
	{
		if (mapId < 0 || mapId >= MapController.m_MapGrid.Length)
		{
			Debug.LogError(name + ": no map cell " + mapId);
			return;
		}
		m_MapId = mapId;
		SetDefaultPosition();
		MapController.SetObjectType(mapId, EdgeLength(), m_ObjectType, this);
		m_OnMap = true;
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Puts the object on the map at mapId as item objectType (used when the map is rebuilt).
	/// </summary>
	public void SetOnMap(int mapId, int objectType)
	{
		m_ObjectType = objectType;
		m_Item = (ItemList)objectType;
		if (GameController.sInstance != null)
		{
			int side = GameController.GetDiamondSide(m_Item);
			if (side > 0)
			{
				m_SideDiamond = side;
			}
		}
		SetOnMap(mapId);
	}

	/// <summary>
	/// Mirrors the object (toggles TurnFlag).
	/// </summary>
	public void ObjectTurn()
	{
		TurnFlag = !TurnFlag;
		SetDefaultScale();
		if (m_StartLifting)
		{
			transform.localScale = new Vector3(transform.localScale.x * LIFT_SCALE, transform.localScale.y * LIFT_SCALE, transform.localScale.z);
		}
	}

	/// <summary>
	/// Marks the object as just taken from the box or the shop: it has no cell to go back to, so
	/// a cancelled move removes it.
	/// </summary>
	public void SetBuySelectFlag()
	{
		m_OldMapId = -1;
		m_OnMap = false;
	}

	/// <summary>
	/// Lifts the object for moving: it leaves its cells and is drawn in front, a little bigger.
	/// </summary>
	public void IsLifted()
	{
		m_OnMap = false;
		m_StartLifting = true;
		SetDefaultPosition();
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, p.y, p.z + LIFT_OFFSET_Z);
		SetDefaultScale();
		transform.localScale = new Vector3(transform.localScale.x * LIFT_SCALE, transform.localScale.y * LIFT_SCALE, transform.localScale.z);
	}

	/// <summary>
	/// Back on its cell: depth from the cell's y, one unit below the cell point (as ItemPurchase places).
	/// </summary>
	public void SetDefaultPosition()
	{
		if (m_MapId < 0 || m_MapId >= MapController.m_MapGrid.Length)
		{
			return;
		}
		Vector3 point = MapController.m_MapGrid[m_MapId].m_MapPoint;
		transform.localPosition = new Vector3(point.x, point.y - 1, point.y - 10);
	}

	public void SetDefaultScale()
	{
		transform.localScale = new Vector3(TurnFlag ? -m_DefaultScale.x : m_DefaultScale.x, m_DefaultScale.y, m_DefaultScale.z);
	}

	/// <summary>
	/// Blink colour: the object may be put here.
	/// </summary>
	public void TapWhite()
	{
		m_BlinkColorFlag = false;
		SetColor(Color.white);
	}

	/// <summary>
	/// Blink colour: the object may not be put here.
	/// </summary>
	public void TapRed()
	{
		m_BlinkColorFlag = true;
		SetColor(Color.red);
	}

	public void RemoveBlink()
	{
		m_IsBlink = false;
		m_BlinkTime = 0f;
		SetColor(Color.white);
	}

	void SetColor(Color color)
	{
		foreach (exSprite sprite in m_ObjectAllSprite)
		{
			if (sprite != null)
			{
				sprite.color = color;
			}
		}
	}

	/// <summary>
	/// Removes the object from the map and destroys it.
	/// </summary>
	public void Destroy()
	{
		if (m_OnMap)
		{
			MapController.SetObjectType(m_MapId, EdgeLength(), -1, this);
			m_OnMap = false;
		}
		if (m_MovingObject == this)
		{
			m_MovingObject = null;
		}
		Object.Destroy(gameObject);
	}
}
