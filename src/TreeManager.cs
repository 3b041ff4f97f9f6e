using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fruit tree. Placed, it waits to be watered (WAIT); watered, it grows its fruit (GROW) for the
/// fruit's WaitTime; then the fruits hang on it (FRUIT) until all are cut with the basket. After
/// HARVEST_MAX harvests it dies (DIE) and can be felled with the axe, which frees its cell.
/// </summary>
public class TreeManager : MonoBehaviour
{
	public enum TreeState
	{
		NONE,
		WAIT,
		DIE,
		GROW,
		FRUIT,
	}

	// Harvests before the tree dies.
	const int HARVEST_MAX = 3;
	// Seconds the cat works on a felled tree before it is gone.
	const float FELL_TIME = 3f;

	public TreeState m_State = TreeState.NONE;
	/// <summary>
	/// The fruit (an ItemList id).
	/// </summary>
	public ItemListProperty m_GrowItem;
	public float m_GrowTime;
	public float m_FixedTime;
	public int m_HarvestCount;
	/// <summary>
	/// Event fruits (Funassyi pears) still hanging on the tree.
	/// </summary>
	public int m_EventFruitCount;

	bool m_ColliderWasEnabled;
	bool m_Felling;

	void Start()
	{
		MeshCollider mesh = GetComponent<MeshCollider>();
		m_ColliderWasEnabled = mesh != null && mesh.enabled;
		if (m_State == TreeState.GROW && m_FixedTime >= m_GrowTime)
		{
			Bear();
		}
		ShowFruits(m_State == TreeState.FRUIT);
	}

	void Update()
	{
		// The axe (TouchController) sets a dead tree to NONE and turns its collider off.
		MeshCollider mesh = GetComponent<MeshCollider>();
		bool enabled = mesh != null && mesh.enabled;
		if (m_ColliderWasEnabled && mesh != null && !enabled && m_State == TreeState.NONE && m_HarvestCount >= HARVEST_MAX && !m_Felling)
		{
			StartCoroutine(Fell());
		}
		m_ColliderWasEnabled = enabled;

		if (m_State != TreeState.GROW || FriendIslandController.In())
		{
			return;
		}
		m_FixedTime += Time.deltaTime;
		if (m_FixedTime >= m_GrowTime)
		{
			Bear();
		}
	}

	/// <summary>
	/// Watered: the fruit starts growing.
	/// </summary>
	public void SetGrowStart()
	{
		if (m_State != TreeState.WAIT && m_State != TreeState.NONE)
		{
			return;
		}
		m_State = TreeState.GROW;
		m_GrowTime = GameController.sInstance.m_ItemList.Param[(int)m_GrowItem].WaitTime;
		m_FixedTime = 0f;
		ShowFruits(false);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
	}

	/// <summary>
	/// Just placed: the tree waits to be watered.
	/// </summary>
	public void SetWait()
	{
		m_State = TreeState.WAIT;
		m_FixedTime = 0f;
		ShowFruits(false);
	}

	/// <summary>
	/// After a fruit is cut: when none is left the harvest is counted and the tree waits again, or
	/// dies after its last harvest.
	/// </summary>
	public void CheckFruit()
	{
		if (m_State != TreeState.FRUIT)
		{
			return;
		}
		foreach (FruitManager fruit in GetComponentsInChildren<FruitManager>(false))
		{
			if (fruit.gameObject.activeSelf)
			{
				return;
			}
		}
		m_HarvestCount++;
		m_FixedTime = 0f;
		m_State = m_HarvestCount >= HARVEST_MAX ? TreeState.DIE : TreeState.WAIT;
	}

	public int GetRemainingTime()
	{
		if (m_State != TreeState.GROW)
		{
			return 0;
		}
		return Mathf.Max(0, Mathf.CeilToInt(m_GrowTime - m_FixedTime));
	}

	public void SkipTime()
	{
		if (m_State != TreeState.GROW)
		{
			return;
		}
		m_FixedTime = m_GrowTime;
		Bear();
	}

	/// <summary>
	/// Ripens every tree that grows the same fruit.
	/// </summary>
	public void SkipTimeAll()
	{
		foreach (TreeManager tree in SameFruitTrees())
		{
			tree.SkipTime();
		}
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		if (m_State != TreeState.GROW)
		{
			return;
		}
		int count = isSkipAll ? SameFruitTrees().Count : 1;
		string location = transform.parent != null ? transform.parent.name : name;
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_fruit.ToString(), ((ItemList)m_GrowItem).ToString(), location, count, useRuby);
	}

	List<TreeManager> SameFruitTrees()
	{
		List<TreeManager> list = new List<TreeManager>();
		Transform box = transform.parent != null ? transform.parent : transform;
		foreach (Transform child in box)
		{
			TreeManager tree = child.GetComponent<TreeManager>();
			if (tree != null && tree.m_State == TreeState.GROW && tree.m_GrowItem == m_GrowItem)
			{
				list.Add(tree);
			}
		}
		return list;
	}

	void Bear()
	{
		m_State = TreeState.FRUIT;
		ShowFruits(true);
	}

	// The fruits are the children Fruit_0 .. Fruit_7.
	void ShowFruits(bool show)
	{
		for (int i = 0; i < 8; i++)
		{
			Transform fruit = transform.Find("Fruit_" + i);
			if (fruit == null)
			{
				continue;
			}
			fruit.gameObject.SetActive(show);
			BoxCollider box = fruit.GetComponent<BoxCollider>();
			if (box != null)
			{
				box.enabled = show;
			}
			FruitManager manager = fruit.GetComponent<FruitManager>();
			if (manager != null && show)
			{
				manager.m_GrowItem = m_GrowItem;
			}
		}
	}

	IEnumerator Fell()
	{
		m_Felling = true;
		yield return new WaitForSeconds(FELL_TIME);
		ObjectManager objectManager = GetComponent<ObjectManager>();
		if (objectManager != null)
		{
			objectManager.Destroy();
		}
		else
		{
			Destroy(gameObject);
		}
		MapController.SetEmptyMapId();
	}
}
