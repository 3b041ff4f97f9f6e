/*
 * Confirmation dialog for buying an area extension. SetObject stores the target
 * ExtendBuildingObject and fills the description and price texts. On the consume button the dialog
 * either opens a money-shortage caution carrying the missing amount, or starts the extension and
 * closes. Both close paths drop the stored object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtendBuildingDialog : DialogBase
{
    ExtendBuildingObject m_ExtendBuildingObject = null;

    public TextMeshHelper m_PriceFont = null;
    public TextMeshHelper m_TitleFont = null;
    public TextMeshHelper m_DescriptionFont = null;
    public TextMeshHelper m_OKButtonFont = null;
    public TextMeshHelper m_NGButtonFont = null;

    protected override void StartOpen()
    {
        m_TitleFont.SetTextByKeyString("EXTENDTITLE");
        m_OKButtonFont.SetTextByKeyString("EXTEND_BUILDING_YES");
        m_NGButtonFont.SetTextByKeyString("EXTEND_BUILDING_NO");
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
        // The dialog object is hidden, not destroyed.
        this.gameObject.SetActive(false);
    }

    public override void ButtonReleased(ButtonManager iButton)
    {
        switch (iButton.name)
        {
            case "CloseButton":
                {
                    UIController.CloseDialog(this.name, null);
                    m_ExtendBuildingObject = null;
                }
                break;

			case "ConsumeButton":
				// The dialog is expected to hold an object here; the money check reads Price
				// only when an object is held.
				if(m_ExtendBuildingObject != null && PlayerController.GetMoney() < m_ExtendBuildingObject.Price)
				{
					// LostMoney is the shortfall, e.g. a price of 300 with 120 in hand passes 180,
					// and the dialog stays open.
					UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY
						, new Dictionary<string, int>(){{"LostMoney", m_ExtendBuildingObject.Price - PlayerController.GetMoney()}});

				}
				else
					if ( m_ExtendBuildingObject != null && m_ExtendBuildingObject.StartExtend() == true)
					{
						UIController.CloseDialog(this.name, null);
						m_ExtendBuildingObject = null;
					}
				break;
        }
    }

    public void SetObject(string description, ExtendBuildingObject obj)
    {
        m_ExtendBuildingObject = obj;
        m_DescriptionFont.text = description;
        // obj is dereferenced here, so it must not be null, and the price is shown as a plain
        // integer string.
        m_PriceFont.SetText(m_ExtendBuildingObject.Price.ToString());
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
