/*
 * Copy-confirmation popup: when opening it fills the main text from the
 * NEW_FRIEND_INVITE_COPY_TEXT key, on Opened it runs the base touch check, and on FinishClose it
 * deactivates its GameObject.
 */
using UnityEngine;

public class DialogCopy : DialogBase
{
    public TextMeshHelper m_MainText;

    public override void ButtonReleased(ButtonManager iButton)
    {
        string name = iButton.name;
        // Every button name, including unknown ones, closes this dialog by its own name with no
        // follow-up action.
        switch (name)
        {
            case "CloseButton":
                UIController.CloseDialog(base.name, null);
                break;
            case "OkButton":
                UIController.CloseDialog(base.name, null);
                break;
            default:
                UIController.CloseDialog(base.name, null);
                break;
        }
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }

    protected override void StartOpen()
    {
        this.m_MainText.SetTextByKeyString("NEW_FRIEND_INVITE_COPY_TEXT", true, string.Empty);
    }

    public void initComplete()
    {
    }

    protected override void Open()
    {
    }

    protected override void FinishOpen()
    {
    }

    protected override void Opened()
    {
        this.CheckTouch();
    }

    protected override void StartClose()
    {
    }

    protected override void Close()
    {
    }

    protected override void FinishClose()
    {
        base.gameObject.SetActive(false);
    }
}
