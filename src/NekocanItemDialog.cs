using System.Linq;
using UnityEngine;

/// <summary>
/// Shows what a cat food can brought ("DialogNekocan"); it waits in the present box.
/// </summary>
public class NekocanItemDialog : DialogBase
{
	// Present types, as in the present list.
	const int TYPE_RUBY = 1;
	const int TYPE_COIN = 2;
	const int TYPE_ITEM = 1000;

	[SerializeField] TextMeshHelper m_ItemNameText;
	[SerializeField] TextMeshHelper m_CountText;

	public void SetItemInfo(CatfoodGetItemModel result)
	{
		m_ItemNameText.SetText(GetItemName(result.type));
		m_CountText.SetText("x" + result.count);
	}

	/// <summary>
	/// The name of what a present of type type holds.
	/// </summary>
	static string GetItemName(int type)
	{
		if (type == TYPE_RUBY)
		{
			return GameString.GetString("RUBY");
		}
		if (type == TYPE_COIN)
		{
			return GameString.GetString("COIN");
		}
		int objectId = type - TYPE_ITEM;
		ItemListParam.InnerClass row = GameController.sInstance.m_ItemList.Param.FirstOrDefault(p => p.ObjectId == objectId);
		return row != null ? GameString.GetString(row.ObjectName.ToString()) : string.Empty;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		UIController.CloseDialog(name, null);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
