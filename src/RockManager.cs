using System.Collections;
using UnityEngine;

/// <summary>
/// A rock (ROCK) or a star rock (ROCKSTAR). The pickaxe (TouchController) calls SetDestroy and sends
/// a cat; after the cat's work the rock breaks, frees its cell and gives the item's experience. A
/// star rock also gives its present (coins, a product or a decoration), shown in RockStarItemDialog.
/// </summary>
public class RockManager : MonoBehaviour
{
	public enum State
	{
		/// <summary>Standing; the pickaxe dragged over it breaks it.</summary>
		NONE,
		NORMAL,
		/// <summary>Being broken.</summary>
		DESTROY,
	}

	// Seconds of the cat's work before the rock breaks, and of the breaking.
	const float BREAK_TIME = 3f;
	const float PARTICLE_TIME = 1f;

	public int m_RockStarId;
	/// <summary>
	/// The present of a star rock (COIN for coins); NONE for a plain rock.
	/// </summary>
	public ItemList m_RockStarItem = ItemList.NONE;
	public PresentItemType m_PresentType;
	/// <summary>
	/// Coins of a COIN present, else 1.
	/// </summary>
	public int m_PresentCount;
	/// <summary>
	/// The present drawn over the rock while it breaks.
	/// </summary>
	public GameObject m_LocalItem;
	/// <summary>
	/// Prefab of the present flying to the HUD (UIGetItemAnimation).
	/// </summary>
	public GameObject m_GetUIItem;
	/// <summary>
	/// Prefab of the breaking dust (OneShot).
	/// </summary>
	public GameObject m_Particle;

	State m_State = State.NONE;
	bool m_Reserved;
	bool m_Destroyed;

	public State GetState()
	{
		return m_State;
	}

	/// <summary>
	/// A new star rock: its unique id and its present, drawn at random.
	/// </summary>
	public void SetItem(RockstarMasterModel model, int rockStarId)
	{
		m_RockStarId = rockStarId;
		DrawPresent();
	}

	void DrawPresent()
	{
		m_PresentType = (PresentItemType)Random.Range(0, 3);
		switch (m_PresentType)
		{
			case PresentItemType.COIN:
				m_RockStarItem = ItemList.COIN;
				m_PresentCount = GameController.PresentCoinCount();
				break;
			case PresentItemType.PRODUCT:
				m_RockStarItem = GameController.PresentProductItem();
				m_PresentCount = 1;
				break;
			default:
				m_RockStarItem = ItemList.ROCKSTARDECO;
				m_PresentCount = 1;
				break;
		}
		if (m_LocalItem != null)
		{
			exSprite sprite = m_LocalItem.GetComponent<exSprite>();
			if (sprite != null)
			{
				SpriteUtility.SetItemSprite(sprite, m_RockStarItem);
			}
		}
	}

	bool IsStarRock()
	{
		ObjectManager objectManager = GetComponent<ObjectManager>();
		return objectManager != null ? objectManager.m_Item == ItemList.ROCKSTAR : name == "ROCKSTAR";
	}

	// The star rock's present: coins to the money, a product to the items, a decoration to the box.
	void GivePresent()
	{
		switch (m_PresentType)
		{
			case PresentItemType.COIN:
				PlayerController.AddMoney(m_PresentCount);
				PlayerController.AddDummyMoney(m_PresentCount, true);
				break;
			case PresentItemType.PRODUCT:
				PlayerController.AddItemCount(m_RockStarItem, m_PresentCount);
				break;
			default:
				PlayerController.AddBoxItemList(m_RockStarItem, m_PresentCount);
				break;
		}
	}

	/// <summary>
	/// The pickaxe hit the rock: it breaks once the cat has worked on it.
	/// </summary>
	public void SetDestroy()
	{
		if (m_State == State.DESTROY)
		{
			return;
		}
		m_State = State.DESTROY;
		StartCoroutine(Break());
	}

	IEnumerator Break()
	{
		yield return new WaitForSeconds(BREAK_TIME);
		DestroyReserve();
		CreateParticle();
		DestroyStart();
	}

	/// <summary>
	/// Marks the rock to be removed: it takes no more taps.
	/// </summary>
	public void DestroyReserve()
	{
		m_Reserved = true;
		m_State = State.DESTROY;
		foreach (Collider collider in GetComponents<Collider>())
		{
			collider.enabled = false;
		}
	}

	/// <summary>
	/// The dust of the breaking rock.
	/// </summary>
	public void CreateParticle()
	{
		if (m_Particle == null)
		{
			return;
		}
		GameObject particle = (GameObject)Instantiate(m_Particle);
		particle.transform.parent = transform.parent;
		particle.transform.position = transform.position + new Vector3(0f, 0f, -1f);
		OneShot oneShot = particle.GetComponent<OneShot>();
		if (oneShot != null)
		{
			oneShot.SetOneShot(PARTICLE_TIME);
		}
	}

	/// <summary>
	/// Breaks the rock: experience, the star rock's present, and the cell is freed.
	/// </summary>
	public void DestroyStart()
	{
		if (m_Destroyed)
		{
			return;
		}
		if (!m_Reserved)
		{
			DestroyReserve();
		}
		m_Destroyed = true;
		ObjectManager objectManager = GetComponent<ObjectManager>();
		if (objectManager != null)
		{
			PlayerController.AddExperience(GameController.sInstance.m_ItemList.Param[objectManager.m_ObjectType].ExperiencePoint);
		}
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);

		if (IsStarRock())
		{
			if (m_RockStarItem == ItemList.NONE)
			{
				DrawPresent();
			}
			GivePresent();
			// The respawn clock starts when a rock is taken from a full set (or none was recorded).
			if (GameController.IsFirstStarRockExisting() || GameController.IsStarRockMax())
			{
				GameController.SetStarRockTime(GameController.GetNowTime());
			}
			UIController.OpenRockStarItemDialog(this);
		}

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
