using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Field animals that are not kept in a pen: moles on map cells and butterflies.
/// </summary>
public class AnimalController : MonoBehaviour
{
	public static AnimalController sInstance;

	/// <summary>
	/// The moles on the field; each carries a MoleAnimationManager.
	/// </summary>
	public List<Transform> m_MoleBox = new List<Transform>();
	/// <summary>
	/// Prefab of a butterfly (ButterflyAnimationManager).
	/// </summary>
	public GameObject m_Butterfly;

	void Awake()
	{
		sInstance = this;
		if (m_MoleBox == null)
		{
			m_MoleBox = new List<Transform>();
		}
	}

	void Update()
	{
		// Moles that were removed leave the list.
		m_MoleBox.RemoveAll(t => t == null);
	}

	/// <summary>
	/// Lets a butterfly appear over a flower point of a friend's island and returns it (null when
	/// there is no butterfly or no flower point).
	/// </summary>
	public ButterflyAnimationManager AppearButterflyInFriendIsland()
	{
		if (m_Butterfly == null)
		{
			return null;
		}
		List<MapGridController> points = new List<MapGridController>();
		foreach (MapGridController grid in MapController.m_MapGrid)
		{
			if (grid != null && grid.m_ObjectType == (int)ItemList.FLOWERPOINT)
			{
				points.Add(grid);
			}
		}
		if (points.Count == 0)
		{
			return null;
		}
		MapGridController point = points[Random.Range(0, points.Count)];
		GameObject butterfly = (GameObject)Instantiate(m_Butterfly);
		butterfly.transform.parent = GameController.sInstance.m_Game.transform;
		butterfly.transform.localPosition = new Vector3(point.m_MapPoint.x, point.m_MapPoint.y + 3f, point.m_MapPoint.y - 20f);
		return butterfly.GetComponent<ButterflyAnimationManager>();
	}
}
