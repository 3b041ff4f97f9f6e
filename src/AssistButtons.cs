using UnityEngine;

/// <summary>
/// The buttons shown next to an object the player moves or buys on the field (decide, turn, store).
/// </summary>
public class AssistButtons : MonoBehaviour
{
	public static AssistButtons sInstance;

	public GameObject m_DecideButton;

	/// <summary>
	/// The object the buttons act on; null when none is.
	/// </summary>
	public ObjectManager TargetObject { get; private set; }

	public void SetTargetObject(GameObject targetObj)
	{
		throw new System.NotImplementedException();
	}

	public void ClearTargetObject()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the buttons for buying a new object.
	/// </summary>
	public void PurchasePattern()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the buttons for moving a decoration.
	/// </summary>
	public void MoveDecoPattern()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the buttons for moving an object that is not a decoration.
	/// </summary>
	public void MoveNonDecoPattern()
	{
		throw new System.NotImplementedException();
	}
}
