/*
 * Confirmation dialog that stores an accept action and a cancel action through SetCallback and
 * runs them only once it has finished closing. Each button clears the action it does not stand for
 * before closing, so CloseButton leads to the cancel action alone and AcceptButton to the accept
 * action alone.
 */
using System;
using UnityEngine;

public class AccessoryResetDialog : DialogBase
{
    private Action m_OnAccept;
    private Action m_OnCancel;

    public AccessoryResetDialog()
    {
    }

    public override void ButtonReleased(ButtonManager iButton)
    {
        switch (iButton.name)
        {
            case "CloseButton":
                {
                    {
                        this.m_OnAccept = null;
                        UIController.CloseDialog(base.name, null);
                        break;
                    }
                }
            case "AcceptButton":
                {
                    {
                        this.m_OnCancel = null;
                        UIController.CloseDialog(base.name, null);
                        break;
                    }
                }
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
        base.CheckTouch();
    }

    protected override void StartClose()
    {
    }

    protected override void Close()
    {
    }

    /// <summary>
    /// Hides the object first, then runs whichever actions are still set. If the dialog closes
    /// without either button clearing one, both run, accept first.
    /// </summary>
    protected override void FinishClose()
    {
        base.gameObject.SetActive(false);
        if (this.m_OnAccept != null)
        {
            this.m_OnAccept();
        }
        if (this.m_OnCancel != null)
        {
            this.m_OnCancel();
        }
    }

    /// <summary>
    /// Must be called before a button is released, since ButtonReleased only clears these fields
    /// and FinishClose reads them.
    /// </summary>
    public void SetCallback(Action onAccept, Action onCancel)
    {
        this.m_OnAccept = onAccept;
        this.m_OnCancel = onCancel;
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
