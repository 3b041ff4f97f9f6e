using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pen (coop, apiary, pasture, pig pen). Its animals are the children of m_AnimalsObject; the
/// active ones live in the pen, more are bought in the shop up to m_AnimalMax.
/// </summary>
public class DomesticAnimalManager : MonoBehaviour
{
	public AnimalManager.AnimalType m_AnimalType;
	/// <summary>
	/// Most animals a pen holds, by AnimalType.
	/// </summary>
	public int[] m_AnimalMax;
	/// <summary>
	/// Parent of the animals ("GameObject").
	/// </summary>
	public GameObject m_AnimalsObject;
	/// <summary>
	/// The product (an ItemList id).
	/// </summary>
	public ItemListProperty m_GrowItem;
	public int m_DomesticAnimalId;
	/// <summary>
	/// Index of the pen among the pens of its kind.
	/// </summary>
	public int m_DomesticAnimalProperId;

	// Spots in the pen the animals walk to, and which of them are taken.
	List<Vector3> m_MovePoints;
	List<bool> m_MovePointUsed;

	List<AnimalManager> GetAnimals(bool activeOnly)
	{
		List<AnimalManager> list = new List<AnimalManager>();
		if (m_AnimalsObject == null)
		{
			return list;
		}
		foreach (Transform child in m_AnimalsObject.transform)
		{
			AnimalManager animal = child.GetComponent<AnimalManager>();
			if (animal != null && (!activeOnly || child.gameObject.activeSelf))
			{
				list.Add(animal);
			}
		}
		return list;
	}

	/// <summary>
	/// A new pen holds one hungry animal.
	/// </summary>
	public void FirstStartSet()
	{
		List<AnimalManager> animals = GetAnimals(false);
		for (int i = 0; i < animals.Count; i++)
		{
			animals[i].m_State = AnimalManager.AnimalState.NONE;
			animals[i].m_FixedTime = 0f;
			animals[i].gameObject.SetActive(i == 0);
		}
	}

	/// <summary>
	/// One more animal (bought in the shop) comes into the pen.
	/// </summary>
	public void ActivateAnimal()
	{
		if (IsActiveAnimalFull())
		{
			return;
		}
		foreach (AnimalManager animal in GetAnimals(false))
		{
			if (!animal.gameObject.activeSelf)
			{
				animal.m_State = AnimalManager.AnimalState.NONE;
				animal.m_FixedTime = 0f;
				animal.gameObject.SetActive(true);
				return;
			}
		}
	}

	public int GetActiveAnimalCount()
	{
		return GetAnimals(true).Count;
	}

	public bool IsActiveAnimalFull()
	{
		int count = GetActiveAnimalCount();
		int max = m_AnimalMax != null && (int)m_AnimalType < m_AnimalMax.Length ? m_AnimalMax[(int)m_AnimalType] : 0;
		return count >= max || count >= GetAnimals(false).Count;
	}

	/// <summary>
	/// True when every animal in the pen is producing.
	/// </summary>
	public bool ActiveAnimalAllGrowing()
	{
		foreach (AnimalManager animal in GetAnimals(true))
		{
			if (animal.m_State != AnimalManager.AnimalState.GROWING)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when no animal is producing any more (the caring cat is done).
	/// </summary>
	public bool AllAnimalStateChack()
	{
		foreach (AnimalManager animal in GetAnimals(true))
		{
			if (animal.m_State == AnimalManager.AnimalState.GROWING)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Products waiting to be collected.
	/// </summary>
	public int GetCompletionItemCount()
	{
		int count = 0;
		foreach (AnimalManager animal in GetAnimals(true))
		{
			if (animal.m_State == AnimalManager.AnimalState.FINISH)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Collects the finished products (one each, with their experience); the animals are hungry
	/// again. Returns how many.
	/// </summary>
	public int Harvest()
	{
		int count = 0;
		foreach (AnimalManager animal in GetAnimals(true))
		{
			if (animal.m_State != AnimalManager.AnimalState.FINISH)
			{
				continue;
			}
			ItemList item = (ItemList)animal.m_GrowItem;
			PlayerController.AddItemCount(item, 1);
			if (GameController.sInstance.m_ExpStar != null)
			{
				GameController.CreateExpStar(animal.gameObject, item);
			}
			else
			{
				int exp = GameController.sInstance.m_ItemList.Param[(int)item].ExperiencePoint;
				PlayerController.AddExperience(exp);
				PlayerController.AddDummyExperience(exp);
			}
			animal.m_State = AnimalManager.AnimalState.NONE;
			animal.m_FixedTime = 0f;
			count++;
		}
		if (count > 0)
		{
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
		}
		return count;
	}

	void BuildMovePoints()
	{
		if (m_MovePoints != null)
		{
			return;
		}
		// A grid of spots inside the pen's diamond, in the pen's space.
		ObjectManager objectManager = GetComponent<ObjectManager>();
		int size = objectManager != null ? objectManager.EdgeLength() : 2;
		m_MovePoints = new List<Vector3>();
		m_MovePointUsed = new List<bool>();
		for (int i = 0; i < size * 2; i++)
		{
			for (int j = 0; j < size * 2; j++)
			{
				float x = (i - j) * 0.9f;
				float y = (i + j) * 0.45f + 0.5f;
				m_MovePoints.Add(new Vector3(x, y, 0f));
				m_MovePointUsed.Add(false);
			}
		}
	}

	/// <summary>
	/// A free spot for an animal to walk to, other than the one it holds (currentIndex, -1: none);
	/// the spot is taken until ResetMovePoint.
	/// </summary>
	public KeyValuePair<Vector3, int> GetMovePoint(int currentIndex)
	{
		BuildMovePoints();
		List<int> free = new List<int>();
		for (int i = 0; i < m_MovePoints.Count; i++)
		{
			if (!m_MovePointUsed[i] && i != currentIndex)
			{
				free.Add(i);
			}
		}
		ResetMovePoint(currentIndex);
		int index = free.Count > 0 ? free[Random.Range(0, free.Count)] : Mathf.Max(0, currentIndex);
		m_MovePointUsed[index] = true;
		Vector3 local = m_MovePoints[index];
		if (m_AnimalsObject != null)
		{
			// The animals' own space.
			local = m_AnimalsObject.transform.InverseTransformPoint(transform.TransformPoint(local));
		}
		return new KeyValuePair<Vector3, int>(local, index);
	}

	public void ResetMovePoint(int index)
	{
		BuildMovePoints();
		if (0 <= index && index < m_MovePointUsed.Count)
		{
			m_MovePointUsed[index] = false;
		}
	}
}
