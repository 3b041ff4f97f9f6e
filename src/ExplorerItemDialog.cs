using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the explorer brought back ("DialogExplorerItem"): each mineral with its count, and the
/// rubies when the lottery was won (the server has added them; the count shown follows).
/// </summary>
public class ExplorerItemDialog : DialogBase
{
	public TextMeshHelper m_MainText;
	public TextMeshHelper m_RubyText;

	private System.Action m_Callback;

	public void SetItemInfo(ExplorerManager explorer)
	{
		Dictionary<ItemList, int> items = new Dictionary<ItemList, int>();
		foreach (ItemList item in explorer.m_DeliverableItems)
		{
			int count;
			items.TryGetValue(item, out count);
			items[item] = count + 1;
		}
		List<string> lines = new List<string>();
		foreach (KeyValuePair<ItemList, int> item in items)
		{
			lines.Add(string.Format(GameString.GetString("EXPLORER_GET_ITEM"), GameString.GetString(item.Key.ToString()), item.Value));
		}
		m_MainText.SetText(string.Join("\n", lines.ToArray()));

		bool win = ExplorerController.GetLotteryRubyResult() && ExplorerController.GetLotteryRubyCount() > 0;
		m_RubyText.gameObject.SetActive(win);
		if (win)
		{
			m_RubyText.SetText(string.Format(GameString.GetString("EXPLORER_GET_RUBY"), ExplorerController.GetLotteryRubyCount()));
			PlayerController.UpdateRuby(PlayerController.GetRuby() + ExplorerController.GetLotteryRubyCount());
		}
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		// buttons count only once the dialog is open, so a second tap does not close it twice
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = m_Callback;
		m_Callback = null;
		UIController.CloseDialog(name, act);
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
