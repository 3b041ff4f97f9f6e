using UnityEngine;

/// <summary>
/// One animal inside a pen (chicken coop, apiary, cow pasture, pig pen). It grows its product while
/// GROWING and waits for harvest in FINISH.
/// </summary>
public class AnimalManager : MonoBehaviour
{
	public enum AnimalState
	{
		NONE,
		GROWING,
		FINISH,
	}

	/// <summary>
	/// Pen kinds; the value indexes DomesticAnimalManager.m_AnimalMax.
	/// </summary>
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
	/// The pen this animal belongs to (its DomesticAnimalManager sits there).
	/// </summary>
	public Transform m_Parent;
	public ItemListProperty m_GrowItem;
	/// <summary>
	/// Seconds the product needs to grow.
	/// </summary>
	public float GrowTime;
	/// <summary>
	/// Seconds grown so far.
	/// </summary>
	public float m_FixedTime;

	/// <summary>
	/// True when this animal is the one named by the care item.
	/// </summary>
	public bool CheckAnimal(string itemName)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the care item fits this animal's type.
	/// </summary>
	public bool CheckType(string itemName)
	{
		throw new System.NotImplementedException();
	}

	public int GetRemainingTime()
	{
		throw new System.NotImplementedException();
	}

	public void SkipTime()
	{
		throw new System.NotImplementedException();
	}

	public void SkipTimeAll()
	{
		throw new System.NotImplementedException();
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		throw new System.NotImplementedException();
	}
}
