using UnityEngine;

/// <summary>
/// Offers to extend the island at a signboard, the bridge or the staircase ("DialogExtendField"):
/// the price and the time it takes; "ConsumeButton" pays and starts the extension
/// (ExtendFieldManager.StartExtend, which refuses with the shortfall when money is short).
/// </summary>
public class ExtendFieldDialog : DialogBase
{
	ExtendFieldManager m_Extend = null;

	public TextMeshHelper m_TitleFont = null;
	public TextMeshHelper m_DescriptionFont = null;
	public TextMeshHelper m_PriceFont = null;

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public void SetManager(ExtendFieldManager extend)
	{
		m_Extend = extend;
		if (m_TitleFont != null)
		{
			m_TitleFont.SetTextByKeyString("EXTENDFIELD_TITLE");
		}
		string key = extend.IsBridge() ? "EXTENDBRIDGE_TEXT" : (extend.IsStaircase() ? "EXTENDSTAIRCASE_TEXT" : "EXTENDFIELD_TEXT");
		m_DescriptionFont.SetText(string.Format(GameString.GetString(key), GameController.sInstance.ConvertTimer((int)extend.GetExtendTime())));
		m_PriceFont.SetText(extend.GetPrice().ToString());
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
			case "CloseButton":
				UIController.CloseDialog(name, null);
				m_Extend = null;
				break;
			case "ConsumeButton":
				if (m_Extend != null && m_Extend.StartExtend())
				{
					UIController.CloseDialog(name, null);
					m_Extend = null;
				}
				break;
		}
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
