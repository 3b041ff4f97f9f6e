using UnityEngine;

/// <summary>
/// A flower bed. It is empty (NONE) until a flower seed is planted, then grows m_GrowItem.
/// </summary>
public class FlowerBedManager : MonoBehaviour
{
	public enum GrowState
	{
		NONE,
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
	/// Plants the flower seed named itemName.
	/// </summary>
	public void PlantFlowerSeed(string itemName)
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
