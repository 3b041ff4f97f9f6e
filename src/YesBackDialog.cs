using UnityEngine;

/// <summary>
/// A message with yes and back buttons ("DialogYesBack"), both labelled by the caller: the yes/no
/// dialog with the back action as its no action.
/// </summary>
public class YesBackDialog : YesNoDialog
{
	public TextMeshHelper m_YesText;
	public TextMeshHelper m_BackText;

	public void SetMessage(string message, string backText, string yesText)
	{
		SetMessage(message);
		m_BackText.SetText(backText ?? string.Empty);
		m_YesText.SetText(yesText ?? string.Empty);
	}
}
