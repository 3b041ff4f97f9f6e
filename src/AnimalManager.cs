using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animal in a pen. Hungry (NONE) until it is fed its crop, then it produces the pen's item
/// (GROWING) for the item's WaitTime, then the product waits to be collected (FINISH).
/// </summary>
public class AnimalManager : MonoBehaviour
{
	public enum AnimalState
	{
		NONE,
		GROWING,
		FINISH,
	}

	public enum AnimalType
	{
		CHICKEN,
		BEE,
		COW,
		PIG,
	}

	public AnimalType m_AnimalType;
	public AnimalState m_State = AnimalState.NONE;
	/// <summary>
	/// The pen (its DomesticAnimalManager).
	/// </summary>
	public Transform m_Parent;
	/// <summary>
	/// The product (an ItemList id).
	/// </summary>
	public ItemListProperty m_GrowItem;
	/// <summary>
	/// Seconds the product needs.
	/// </summary>
	public float GrowTime;
	public float m_FixedTime;

	/// <summary>
	/// The crop each animal eats.
	/// </summary>
	static ItemList GetFeed(AnimalType type)
	{
		switch (type)
		{
			case AnimalType.CHICKEN: return ItemList.WHEAT;
			case AnimalType.BEE: return ItemList.ASTRAGALUS;
			case AnimalType.COW: return ItemList.CORN;
			default: return ItemList.CARROT;
		}
	}

	void Update()
	{
		if (m_State != AnimalState.GROWING || FriendIslandController.In())
		{
			return;
		}
		m_FixedTime += Time.deltaTime;
		if (m_FixedTime >= GrowTime)
		{
			m_State = AnimalState.FINISH;
		}
	}

	/// <summary>
	/// True when itemName is this animal's feed.
	/// </summary>
	public bool CheckAnimal(string itemName)
	{
		return GetFeed(m_AnimalType).ToString() == itemName;
	}

	/// <summary>
	/// Feeds the animal with itemName when it is hungry and that is its feed: one feed is used and
	/// the product starts. False when it did not eat.
	/// </summary>
	public bool CheckType(string itemName)
	{
		ItemList feed = GetFeed(m_AnimalType);
		if (m_State != AnimalState.NONE || !CheckAnimal(itemName) || PlayerController.GetItemCount(feed) < 1)
		{
			return false;
		}
		PlayerController.AddItemCount(feed, -1);
		if (UIController.sInstance != null && UIController.sInstance.m_AnimalPopUp != null
			&& UIController.sInstance.m_AnimalPopUp.transform.Find("Dialog/Counter/Count") != null)
		{
			UIController.SetAnimalItemCount(feed);
		}
		GrowTime = GameController.sInstance.m_ItemList.Param[(int)m_GrowItem].WaitTime;
		m_FixedTime = 0f;
		m_State = AnimalState.GROWING;
		return true;
	}

	public int GetRemainingTime()
	{
		if (m_State != AnimalState.GROWING)
		{
			return 0;
		}
		return Mathf.Max(0, Mathf.CeilToInt(GrowTime - m_FixedTime));
	}

	public void SkipTime()
	{
		if (m_State != AnimalState.GROWING)
		{
			return;
		}
		m_FixedTime = GrowTime;
		m_State = AnimalState.FINISH;
	}

	/// <summary>
	/// Finishes every growing animal of the same kind on the island.
	/// </summary>
	public void SkipTimeAll()
	{
		foreach (AnimalManager animal in SameKindGrowing())
		{
			animal.SkipTime();
		}
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		if (m_State != AnimalState.GROWING)
		{
			return;
		}
		int count = isSkipAll ? SameKindGrowing().Count : 1;
		string location = m_Parent != null && m_Parent.parent != null ? m_Parent.parent.name : name;
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_animal.ToString(), ((ItemList)m_GrowItem).ToString(), location, count, useRuby);
	}

	List<AnimalManager> SameKindGrowing()
	{
		List<AnimalManager> list = new List<AnimalManager>();
		foreach (AnimalManager animal in FindObjectsOfType<AnimalManager>())
		{
			if (animal.m_AnimalType == m_AnimalType && animal.m_State == AnimalState.GROWING)
			{
				list.Add(animal);
			}
		}
		return list;
	}
}
