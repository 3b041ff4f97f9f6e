using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flower bed. It is empty (NONE) until a flower seed is planted; the seed's lottery then picks
/// the flower that grows (GROWING) for the seed's WaitTime. When it blooms the flower goes to the
/// player, the harvest is recorded (a first one shows the new-flower dialog) and the bed is empty
/// again.
/// </summary>
public class FlowerBedManager : MonoBehaviour
{
	public enum GrowState
	{
		NONE,
		GROWING,
	}

	public GrowState m_GrowState = GrowState.NONE;
	/// <summary>
	/// Index of the bed among the flower beds (its child index in the flower bed box).
	/// </summary>
	public int m_FieldId;
	public ItemList m_GrowItem = ItemList.NONE;
	/// <summary>
	/// Seconds the flower needs to grow.
	/// </summary>
	public float m_GrowTime;
	/// <summary>
	/// Seconds grown so far.
	/// </summary>
	public float m_ElapsedTime;
	/// <summary>
	/// The flower drawn on the bed while it grows (hidden while it is empty).
	/// </summary>
	public exSprite m_FlowerSprite;

	void Start()
	{
		if (m_GrowState != GrowState.NONE && m_GrowItem == ItemList.NONE)
		{
			m_GrowState = GrowState.NONE;
		}
		UpdateLook();
	}

	void Update()
	{
		if (m_GrowState != GrowState.GROWING || FriendIslandController.In())
		{
			return;
		}
		m_ElapsedTime += Time.deltaTime;
		if (m_ElapsedTime >= m_GrowTime)
		{
			Bloom();
		}
	}

	/// <summary>
	/// Plants the flower seed named itemName: one seed is used and the flower it grows is drawn.
	/// </summary>
	public void PlantFlowerSeed(string itemName)
	{
		if (m_GrowState != GrowState.NONE)
		{
			return;
		}
		ItemList seed = (ItemList)System.Enum.Parse(typeof(ItemList), itemName);
		if (PlayerController.GetItemCount(seed) < 1)
		{
			return;
		}
		PlayerController.AddItemCount(seed, -1);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Seeding, -1);

		m_GrowItem = FlowerBedSettingsUtil.I.LotFlower(seed);
		m_GrowTime = GameController.GetItemParam(seed).WaitTime;
		m_ElapsedTime = 0f;
		m_GrowState = GrowState.GROWING;
		UpdateLook();
	}

	public int GetRemainingTime()
	{
		if (m_GrowState != GrowState.GROWING)
		{
			return 0;
		}
		return Mathf.Max(0, Mathf.CeilToInt(m_GrowTime - m_ElapsedTime));
	}

	/// <summary>
	/// Makes the flower bloom at once (paid with rubies).
	/// </summary>
	public void SkipTime()
	{
		if (m_GrowState != GrowState.GROWING)
		{
			return;
		}
		m_ElapsedTime = m_GrowTime;
		Bloom();
	}

	/// <summary>
	/// Makes every bed that grows the same flower bloom.
	/// </summary>
	public void SkipTimeAll()
	{
		foreach (FlowerBedManager bed in GrowingBeds())
		{
			bed.SkipTime();
		}
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		if (m_GrowState != GrowState.GROWING)
		{
			return;
		}
		int count = isSkipAll ? GrowingBeds().Count : 1;
		string location = transform.parent != null ? transform.parent.name : name;
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_flowers.ToString(), m_GrowItem.ToString(), location, count, useRuby);
	}

	List<FlowerBedManager> GrowingBeds()
	{
		List<FlowerBedManager> list = new List<FlowerBedManager>();
		Transform box = transform.parent != null ? transform.parent : transform;
		foreach (Transform child in box)
		{
			FlowerBedManager bed = child.GetComponent<FlowerBedManager>();
			if (bed != null && bed.m_GrowState == GrowState.GROWING && bed.m_GrowItem == m_GrowItem)
			{
				list.Add(bed);
			}
		}
		return list;
	}

	/// <summary>
	/// The flower is grown: it goes to the player with its experience, a first one is announced.
	/// </summary>
	void Bloom()
	{
		ItemList flower = m_GrowItem;
		m_GrowState = GrowState.NONE;
		m_GrowItem = ItemList.NONE;
		m_GrowTime = 0f;
		m_ElapsedTime = 0f;
		UpdateLook();
		if (flower == ItemList.NONE)
		{
			return;
		}

		bool first = FlowerBedController.I.IsFirstGet(flower);
		FlowerBedController.I.AddTotalCount(flower);
		PlayerController.AddItemCount(flower, 1);
		PlayerController.AddExperience(GameController.GetItemParam(flower).ExperiencePoint);
		if (first && UIController.sInstance != null)
		{
			UIController.sInstance.OpenNewFlowerDialogRequest(flower);
		}
	}

	void UpdateLook()
	{
		if (m_FlowerSprite == null)
		{
			return;
		}
		m_FlowerSprite.gameObject.SetActive(m_GrowState != GrowState.NONE);
		if (m_GrowState != GrowState.NONE)
		{
			SpriteUtility.SetItemSprite(m_FlowerSprite, m_GrowItem);
		}
	}
}
