using UnityEngine;

/// <summary>
/// A rock on the field, or a star rock that holds an item (m_RockStarItem) and is broken with the
/// pickaxe.
/// </summary>
public class RockManager : MonoBehaviour
{
	public enum State
	{
		NONE,
		NORMAL,
	}

	/// <summary>
	/// Unique id of the star rock.
	/// </summary>
	public int m_RockStarId;
	public ItemList m_RockStarItem;
	/// <summary>
	/// Item shown on the rock.
	/// </summary>
	public GameObject m_LocalItem;
	/// <summary>
	/// Prefab of the item that flies to the UI when the rock breaks.
	/// </summary>
	public GameObject m_GetUIItem;

	public State GetState()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Gives the star rock its item from the server master.
	/// </summary>
	public void SetItem(RockstarMasterModel model, int rockStarId)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Starts breaking the rock.
	/// </summary>
	public void SetDestroy()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Marks the rock to be removed.
	/// </summary>
	public void DestroyReserve()
	{
		throw new System.NotImplementedException();
	}

	public void CreateParticle()
	{
		throw new System.NotImplementedException();
	}

	public void DestroyStart()
	{
		throw new System.NotImplementedException();
	}
}
