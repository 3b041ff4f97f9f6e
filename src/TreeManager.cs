using UnityEngine;

/// <summary>
/// A fruit tree. It grows its fruit (m_GrowItem) and can die; a dead tree is revived with the axe.
/// </summary>
public class TreeManager : MonoBehaviour
{
	public enum TreeState
	{
		NONE,
		WAIT,
		DIE,
	}

	public TreeState m_State = TreeState.NONE;
	public ItemListProperty m_GrowItem;
	/// <summary>
	/// Seconds the fruit needs to grow.
	/// </summary>
	public float m_GrowTime;
	/// <summary>
	/// Seconds grown so far.
	/// </summary>
	public float m_FixedTime;
	public int m_HarvestCount;
	/// <summary>
	/// Event fruits still hanging on the tree.
	/// </summary>
	public int m_EventFruitCount;

	/// <summary>
	/// Starts growing the fruit.
	/// </summary>
	public void SetGrowStart()
	{
		throw new System.NotImplementedException();
	}

	public void SetWait()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Checks the fruits left on the tree.
	/// </summary>
	public void CheckFruit()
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
