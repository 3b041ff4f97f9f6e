using UnityEngine;

public class DialogCheckInvite : DialogBase
{
    protected override void StartOpen()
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
        CheckTouch();
    }

    protected override void StartClose()
    {
    }

    protected override void Close()
    {
    }

    /// <summary>
    /// Logs the dialog name when closing and hides it. No space is inserted before "is closed".
    /// </summary>
    protected override void FinishClose()
    {
        Debug.Log(base.name + "is closed");
        base.gameObject.SetActive(false);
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
