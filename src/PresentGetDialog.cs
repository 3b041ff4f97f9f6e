/*
 * Lists what was just received, one line per accepted item, capped at five lines, and picks the
 * heading by whether that cap was reached.
 */
using System.Collections.Generic;

public class PresentGetDialog : DialogBase
{
	public TextMeshHelper m_ItemText;

	public TextMeshHelper m_GetText;

	/// <summary>
	/// Stops after five items. The "many" heading shows when five lines were written, which
	/// includes exactly five items.
	/// </summary>
	public void SetItemText(List<PresentBoxDialog.AcceptedItem> itemInfoList)
	{
		string text = string.Empty;
		int shownCount = 0;
		foreach (PresentBoxDialog.AcceptedItem itemInfo in itemInfoList)
		{
			string itemText = GameString.GetString(itemInfo.item.ToString());
			text = text + GetItemCountText(itemText, itemInfo.count) + "\n";
			shownCount++;
			if (shownCount >= 5)
			{
				break;
			}
		}
		m_ItemText.SetText(text);
		if (shownCount >= 5)
		{
			m_GetText.SetTextByKeyString("PRESENT_GET_MANY");
		}
		else
		{
			m_GetText.SetTextByKeyString("PRESENT_GET_LITTLE");
		}
	}

	private string GetItemCountText(string itemText, int count)
	{
		// Counts of 1 or less show the name alone; a count of 3 gives "name x3".
		string str = (count <= 1) ? string.Empty : (" x" + count);
		return itemText + str;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (iButton.name == "CloseButton")
		{
			UIController.CloseDialog(base.name, null);
		}
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		base.gameObject.SetActive(value: false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
