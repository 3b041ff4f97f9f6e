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

    public override void ButtonReleased(ButtonManager iButton)
    {
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
