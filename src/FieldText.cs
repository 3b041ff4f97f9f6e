using UnityEngine;

/// <summary>
/// A short text shown over an object on the field (a price, a caution).
/// </summary>
public class FieldText : MonoBehaviour
{
	public enum IconType
	{
		COIN,
		RUBY,
	}

	public void SetParam(string text, Color color, IconType iconType, Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// iconCount is the number of icons shown with the text.
	/// </summary>
	public void SetParam(string text, Color color, int iconCount, Vector3 position)
	{
		throw new System.NotImplementedException();
	}
}
