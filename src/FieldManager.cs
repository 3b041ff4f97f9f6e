using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A crop field. It is empty (NONE) until a seed is planted, then grows m_GrowItem with crops on it.
/// </summary>
public class FieldManager : MonoBehaviour
{
	public enum FieldState
	{
		NONE,
		WithCrops,
	}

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
	/// Fields that grow item, shared with the farming cat state (it removes fields as it waters them).
	/// </summary>
	public static HashSet<FieldManager> GetGrowingField(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Set-up when the field is placed from the save data.
	/// </summary>
	public void StartSet()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Plants the seed named itemName.
	/// </summary>
	public void CheckType(string itemName)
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
