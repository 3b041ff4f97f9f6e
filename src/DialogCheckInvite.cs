using UnityEngine;

public class DialogCheckInvite : DialogBase
{
    protected virtual void StartOpen()
    {
    }

    protected virtual void Open()
    {
    }

    protected virtual void FinishOpen()
    {
    }

    protected virtual void Opened()
    {
    }

    protected virtual void StartClose()
    {
    }

    protected virtual void Close()
    {
    }

    /// <summary>
    /// Logs the dialog name when closing. No space is inserted before "is closed".
    /// </summary>
    protected virtual void FinishClose()
    {
        Debug.Log(base.name + "is closed");
    }

    /// <summary>
    /// A choice closes this dialog and opens "Dialog" + the button's name; Back goes to the first choice.
    /// </summary>
    public override void ButtonReleased(ButtonManager iButton)
    {
        string next = iButton.name == "BackButton" ? "DialogCheckInviteMode" : "Dialog" + iButton.name;
        UIController.CloseDialog(base.name, iButton.name == "CloseButton" ? null : (System.Action)(() => UIController.OpenDialog(next)));
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
