using UnityEngine;

/// <summary>
/// A tree that stands in the way; it is chopped with the axe and falls down.
/// </summary>
public class ObstacleTreeManager : MonoBehaviour
{
	/// <summary>
	/// Marks the tree to be removed.
	/// </summary>
	public void DestroyReserve()
	{
		throw new System.NotImplementedException();
	}

	public void SetChopAction()
	{
		throw new System.NotImplementedException();
	}

	public void SetFallsDownAction(bool fall)
	{
		throw new System.NotImplementedException();
	}
}
