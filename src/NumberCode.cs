using UnityEngine;

/// <summary>
/// The number pad for typing an invite code: its keys ("Num0" to "Num9", "Delete") send their
/// release here; the digits show in the text.
/// </summary>
public class NumberCode : MonoBehaviour
{
	// Digits of a one-time code.
	[SerializeField] int m_MaxLength = 5;
	[SerializeField] TextMeshHelper m_Text;

	string m_Code = string.Empty;

	/// <summary>
	/// Ready for a new code.
	/// </summary>
	public void initCode()
	{
		Clear();
	}

	public void Clear()
	{
		m_Code = string.Empty;
		_Show();
	}

	public string GetText()
	{
		return m_Code;
	}

	public void ButtonReleased(ButtonManager iButton)
	{
		string key = iButton.name;
		if (key == "Delete")
		{
			if (m_Code.Length > 0)
			{
				m_Code = m_Code.Substring(0, m_Code.Length - 1);
			}
		}
		else if (key.StartsWith("Num") && key.Length == 4 && char.IsDigit(key[3]) && m_Code.Length < m_MaxLength)
		{
			m_Code += key[3];
		}
		_Show();
	}

	void _Show()
	{
		if (m_Text != null)
		{
			m_Text.SetText(m_Code);
		}
	}
}
