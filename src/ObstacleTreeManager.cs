using System.Collections;
using UnityEngine;

/// <summary>
/// A tree that stands in the way (TREE1-3). The axe (TouchController) turns its collider off and
/// sends a cat; the tree is chopped, falls and frees its cell, giving the item's experience.
/// </summary>
public class ObstacleTreeManager : MonoBehaviour
{
	// Seconds of the cat's chopping and of the fall.
	const float CHOP_TIME = 3f;
	const float FALL_TIME = 0.5f;

	bool m_ColliderWasEnabled;
	bool m_Reserved;
	bool m_Fallen;

	void Start()
	{
		MeshCollider mesh = GetComponent<MeshCollider>();
		m_ColliderWasEnabled = mesh != null && mesh.enabled;
	}

	void Update()
	{
		// An enabled collider turned off is the axe at work; a cell that opens later turns it on.
		MeshCollider mesh = GetComponent<MeshCollider>();
		bool enabled = mesh != null && mesh.enabled;
		if (m_ColliderWasEnabled && mesh != null && !enabled && !m_Reserved)
		{
			DestroyReserve();
			StartCoroutine(Chop());
		}
		m_ColliderWasEnabled = enabled;
	}

	IEnumerator Chop()
	{
		yield return new WaitForSeconds(CHOP_TIME);
		SetChopAction();
		SetFallsDownAction(true);
	}

	/// <summary>
	/// Marks the tree to be removed: it takes no more taps.
	/// </summary>
	public void DestroyReserve()
	{
		m_Reserved = true;
		MeshCollider mesh = GetComponent<MeshCollider>();
		if (mesh != null)
		{
			mesh.enabled = false;
		}
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			box.enabled = false;
		}
	}

	/// <summary>
	/// Plays the chop (the tree shakes under the axe).
	/// </summary>
	public void SetChopAction()
	{
		PlayClip("Chop");
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
	}

	/// <summary>
	/// fall: the tree falls and is removed, its cell freed (false: it stays).
	/// </summary>
	public void SetFallsDownAction(bool fall)
	{
		if (!fall || m_Fallen)
		{
			return;
		}
		m_Fallen = true;
		PlayClip("FallsDown");
		StartCoroutine(Remove());
	}

	IEnumerator Remove()
	{
		yield return new WaitForSeconds(FALL_TIME);
		ObjectManager objectManager = GetComponent<ObjectManager>();
		if (objectManager != null)
		{
			PlayerController.AddExperience(GameController.sInstance.m_ItemList.Param[objectManager.m_ObjectType].ExperiencePoint);
			objectManager.Destroy();
		}
		else
		{
			Destroy(gameObject);
		}
		MapController.SetEmptyMapId();
	}

	void PlayClip(string clip)
	{
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime[clip] != null)
		{
			anime.Play(clip);
		}
	}
}
