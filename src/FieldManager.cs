using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A crop field. It is empty (NONE) until a seed is planted, grows m_GrowItem (WithCrops) for the
/// item's WaitTime, then is ripe (Harvest) until a tap harvests it.
/// </summary>
public class FieldManager : MonoBehaviour
{
	public enum FieldState
	{
		NONE,
		WithCrops,
		Harvest,
	}

	/// <summary>
	/// A harvest gives the planted seed back and one more.
	/// </summary>
	const int HARVEST_COUNT = 2;

	// Growing fields by crop; the farming cat shares these sets and stops when its set is empty.
	static readonly Dictionary<ItemList, HashSet<FieldManager>> sGrowingFields = new Dictionary<ItemList, HashSet<FieldManager>>();

	public FieldState m_State = FieldState.NONE;
	/// <summary>
	/// Index of the field among the fields (its child index in the field box).
	/// </summary>
	public int m_FieldId;
	public ItemList m_GrowItem = ItemList.NONE;
	/// <summary>
	/// Seconds the crop needs to grow.
	/// </summary>
	public float m_GrowTime;
	/// <summary>
	/// Seconds grown so far.
	/// </summary>
	public float m_FixedTime;
	/// <summary>
	/// The crop drawn on the field (hidden while it is empty).
	/// </summary>
	public exSprite m_CropsSprite;

	/// <summary>
	/// Fields that grow item, shared with the farming cat state (it removes fields as it waters them).
	/// </summary>
	public static HashSet<FieldManager> GetGrowingField(ItemList item)
	{
		HashSet<FieldManager> set;
		if (!sGrowingFields.TryGetValue(item, out set))
		{
			set = new HashSet<FieldManager>();
			sGrowingFields.Add(item, set);
		}
		// Fields of an island that is gone leave the set.
		set.RemoveWhere(f => f == null);
		return set;
	}

	void Start()
	{
		UpdateLook();
	}

	void Update()
	{
		if (m_State != FieldState.WithCrops || FriendIslandController.In())
		{
			return;
		}
		m_FixedTime += Time.deltaTime;
		if (m_FixedTime >= m_GrowTime)
		{
			Ripen();
		}
	}

	void OnDestroy()
	{
		Unregister();
	}

	/// <summary>
	/// Set-up when the field is placed from the save data.
	/// </summary>
	public void StartSet()
	{
		Unregister();
		if (m_State != FieldState.NONE && m_GrowItem == ItemList.NONE)
		{
			m_State = FieldState.NONE;
		}
		if (m_State == FieldState.WithCrops)
		{
			if (m_GrowTime <= 0f)
			{
				m_GrowTime = GetWaitTime(m_GrowItem);
			}
			if (m_FixedTime >= m_GrowTime)
			{
				m_State = FieldState.Harvest;
			}
			else
			{
				GetGrowingField(m_GrowItem).Add(this);
			}
		}
		UpdateLook();
	}

	/// <summary>
	/// Plants the seed named itemName: one seed is used, the crop starts growing and a cat comes to
	/// water it unless one already farms that crop.
	/// </summary>
	public void CheckType(string itemName)
	{
		if (m_State != FieldState.NONE)
		{
			return;
		}
		ItemList item = (ItemList)System.Enum.Parse(typeof(ItemList), itemName);
		if (PlayerController.GetItemCount(item) < 1)
		{
			return;
		}
		PlayerController.AddItemCount(item, -1);
		SetPopUpCount(item);

		m_GrowItem = item;
		m_GrowTime = GetWaitTime(item);
		m_FixedTime = 0f;
		m_State = FieldState.WithCrops;
		bool farming = CatController.IsAlreadyWorking(item);
		GetGrowingField(item).Add(this);
		UpdateLook();

		// The first field of a crop calls a free cat; it then waters every field of that crop.
		if (!farming)
		{
			Character[] cats = CatController.GetNearFreeCat(transform.position, 1);
			if (cats != null && cats.Length > 0)
			{
				cats[0].ChangeState(CharacterState.Farming, (int)item);
			}
		}
	}

	/// <summary>
	/// Takes the ripe crop: HARVEST_COUNT items and its experience; the field is empty again.
	/// False when nothing is ripe.
	/// </summary>
	public bool Harvest()
	{
		if (m_State != FieldState.Harvest)
		{
			return false;
		}
		ItemList item = m_GrowItem;
		PlayerController.AddItemCount(item, HARVEST_COUNT);
		if (GameController.sInstance.m_ExpStar != null)
		{
			GameController.CreateExpStar(gameObject, item);
		}
		else
		{
			int exp = GameController.sInstance.m_ItemList.Param[(int)item].ExperiencePoint;
			PlayerController.AddExperience(exp);
			PlayerController.AddDummyExperience(exp);
		}
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);

		m_State = FieldState.NONE;
		m_GrowItem = ItemList.NONE;
		m_GrowTime = 0f;
		m_FixedTime = 0f;
		UpdateLook();
		SetPopUpCount(item);
		return true;
	}

	public int GetRemainingTime()
	{
		if (m_State != FieldState.WithCrops)
		{
			return 0;
		}
		return Mathf.Max(0, Mathf.CeilToInt(m_GrowTime - m_FixedTime));
	}

	/// <summary>
	/// Ripens the crop at once (paid with rubies).
	/// </summary>
	public void SkipTime()
	{
		if (m_State != FieldState.WithCrops)
		{
			return;
		}
		m_FixedTime = m_GrowTime;
		Ripen();
	}

	/// <summary>
	/// Ripens every field that grows the same crop.
	/// </summary>
	public void SkipTimeAll()
	{
		foreach (FieldManager field in SameCropFields())
		{
			field.SkipTime();
		}
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		if (m_State != FieldState.WithCrops)
		{
			return;
		}
		int count = isSkipAll ? SameCropFields().Count : 1;
		string location = transform.parent != null ? transform.parent.name : name;
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_crops.ToString(), m_GrowItem.ToString(), location, count, useRuby);
	}

	List<FieldManager> SameCropFields()
	{
		List<FieldManager> list = new List<FieldManager>();
		Transform box = transform.parent != null ? transform.parent : transform;
		foreach (Transform child in box)
		{
			FieldManager field = child.GetComponent<FieldManager>();
			if (field != null && field.m_State == FieldState.WithCrops && field.m_GrowItem == m_GrowItem)
			{
				list.Add(field);
			}
		}
		return list;
	}

	void Ripen()
	{
		m_State = FieldState.Harvest;
		Unregister();
		UpdateLook();
	}

	void Unregister()
	{
		foreach (HashSet<FieldManager> set in sGrowingFields.Values)
		{
			set.Remove(this);
		}
	}

	void UpdateLook()
	{
		if (m_CropsSprite == null)
		{
			return;
		}
		m_CropsSprite.gameObject.SetActive(m_State != FieldState.NONE);
		if (m_State != FieldState.NONE)
		{
			SpriteUtility.SetItemSprite(m_CropsSprite, m_GrowItem);
			// Young crops are drawn small, ripe ones full size.
			float s = m_State == FieldState.Harvest ? 1f : 0.5f;
			m_CropsSprite.scale = new Vector2(s, s);
		}
	}

	static float GetWaitTime(ItemList item)
	{
		return GameController.sInstance.m_ItemList.Param[(int)item].WaitTime;
	}

	// The seed counter of the harvest popup, when the popup shows that seed.
	static void SetPopUpCount(ItemList item)
	{
		if (UIController.sInstance != null && UIController.sInstance.m_HarvestPopUp != null
			&& UIController.sInstance.m_HarvestPopUp.transform.Find(item + "/Counter/Count") != null)
		{
			UIController.SetHarvestItemCount(item);
		}
	}
}
