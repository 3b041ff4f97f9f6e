using UnityEngine;

/// <summary>
/// A switch of the config dialog; its children "On" and "Off" show the state.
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
		m_IsOn = true;
		Show();
	}

	public void Off()
	{
		m_IsOn = false;
		Show();
	}

	public void toggle()
	{
		if (m_IsOn)
		{
			Off();
		}
		else
		{
			On();
		}
	}

	void Show()
	{
		Transform on = transform.Find("On");
		Transform off = transform.Find("Off");
		if (on != null) on.gameObject.SetActive(m_IsOn);
		if (off != null) off.gameObject.SetActive(!m_IsOn);
	}
}
