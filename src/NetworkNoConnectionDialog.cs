using UnityEngine;

/// <summary>
/// Tells the player that there is no connection ("DialogNetworkNoConnection"). Any button (the
/// back key too) closes it.
/// </summary>
public class NetworkNoConnectionDialog : DialogBase
{
	/// <summary>
	/// The message; its text in the view holds a "{0}" where the type goes.
	/// </summary>
	public TextMeshHelper m_MainText;

	private string m_Format;

	/// <summary>
	/// Shows the message for what could not connect (type).
	/// </summary>
	public void SetDialog(string type)
	{
		if (m_Format == null)
		{
			m_Format = m_MainText.GetComponent<TextMesh>().text;
		}
		m_MainText.SetText(m_Format.Replace("{0}", type ?? string.Empty));
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		UIController.CloseDialog(name);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
