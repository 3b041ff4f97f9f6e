using UnityEngine;

/// <summary>
/// The part of UIController that the other part and the dialogs rely on: the dialog lookup by
/// type, the dimmed background behind dialogs and the short form of the invite dialog.
/// </summary>
public partial class UIController : MonoBehaviour
{
	/// <summary>
	/// The dimmed background that PanelManager moves behind the dialog in front.
	/// </summary>
	public exSpriteBorder m_BackGround;

	/// <summary>
	/// The dialog named dialogName (found as _GetDialog finds it) as its T component, or null.
	/// </summary>
	public static T GetDialog<T>(string dialogName) where T : DialogBase
	{
		GameObject dialog = _GetDialog(dialogName);
		if (dialog == null)
		{
			return null;
		}
		return dialog.GetComponent<T>();
	}

	/// <summary>
	/// The invite dialog with no action for its button.
	/// </summary>
	static public void OpenInviteDialogStartCoroutine(string title, string message)
	{
		OpenInviteDialogStartCoroutine(title, message, null);
	}
}
