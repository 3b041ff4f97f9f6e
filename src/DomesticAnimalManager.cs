using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pen (chicken coop, apiary, cow pasture, pig pen) and the animals kept in it. Each animal is an
/// AnimalManager under m_AnimalsObject; the pen hands out the points the animals walk to.
/// </summary>
public class DomesticAnimalManager : MonoBehaviour
{
	public AnimalManager.AnimalType m_AnimalType;
	/// <summary>
	/// Animals a pen can hold, indexed by (int)AnimalManager.AnimalType.
	/// </summary>
	public int[] m_AnimalMax;
	/// <summary>
	/// Parent of the pen's AnimalManager objects.
	/// </summary>
	public GameObject m_AnimalsObject;
	public ItemListProperty m_GrowItem;
	public int m_DomesticAnimalId;
	/// <summary>
	/// Index of this pen among the pens of its kind (its child index in the pen box).
	/// </summary>
	public int m_DomesticAnimalProperId;

	/// <summary>
	/// First set-up when the pen is placed from the save data.
	/// </summary>
	public void FirstStartSet()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Makes one more animal of the pen active (a bought animal).
	/// </summary>
	public void ActivateAnimal()
	{
		throw new System.NotImplementedException();
	}

	public int GetActiveAnimalCount()
	{
		throw new System.NotImplementedException();
	}

	public bool IsActiveAnimalFull()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when every active animal is growing.
	/// </summary>
	public bool ActiveAnimalAllGrowing()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when no animal of the pen still waits for care.
	/// </summary>
	public bool AllAnimalStateChack()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Number of animals whose product is ready.
	/// </summary>
	public int GetCompletionItemCount()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Frees the move point the caller held and claims another: the key is its local position,
	/// the value its index (to hand back to ResetMovePoint).
	/// </summary>
	public KeyValuePair<Vector3, int> GetMovePoint(int currentIndex)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Hands a claimed move point back (-1: none claimed).
	/// </summary>
	public void ResetMovePoint(int index)
	{
		throw new System.NotImplementedException();
	}
}
