using UnityEngine;

/// <summary>
/// A switch of the config dialog.
/// </summary>
public class OnOffButton : MonoBehaviour
{
	public enum ButtonType
	{
		SE,
		BGM,
		PUSH,
		SECURITY,
		STOPPER,
		SNS,
	}

	/// <summary>
	/// The setting this switch stands for.
	/// </summary>
	public ButtonType m_ButtonType;
	public bool m_IsOn = false;

	public void On()
	{
		throw new System.NotImplementedException();
	}

	public void Off()
	{
		throw new System.NotImplementedException();
	}

	public void toggle()
	{
		throw new System.NotImplementedException();
	}
}
