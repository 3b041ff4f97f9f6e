using UnityEngine;

/// <summary>
/// A decoration part that joins up with neighbouring parts of its kind (fences and the like).
/// </summary>
public class DecoPartConnect : MonoBehaviour
{
	public ObjectManager objManager;

	/// <summary>
	/// Updates this part's look against the part being moved (null when none is moving).
	/// </summary>
	public void CheckConnect(DecoPartConnect movingPart)
	{
		throw new System.NotImplementedException();
	}
}
