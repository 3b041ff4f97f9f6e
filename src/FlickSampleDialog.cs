/*
 * Paged dialog driven by the base class flick pager: StartOpen applies the serialized slide limit,
 * Opened runs the touch, reverb and over-limit checks in that order, and Update refreshes the page
 * counter every frame. Left and Right buttons step pages and Close closes the dialog by its own
 * name.
 */
using UnityEngine;

public class FlickSampleDialog : DialogBase
{
    [SerializeField]
    private TextMeshHelper m_PageIndexText;

    [SerializeField]
    private float m_SlideLimit = -3000f;

    protected override void Update()
    {
        base.Update();
        // Runs after the base Update each frame; e.g. page index 2 with m_MaxPageNum 5 shows
        // "2/5".
        this.m_PageIndexText.text = this.GetPageIndex() + "/" + this.m_Flick.m_MaxPageNum;
    }

    protected override void StartOpen()
    {
        this.SetLimit(this.m_SlideLimit);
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
        this.UpdateReverb();
        this.OverLimitCheck();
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

    public override void ButtonReleased(ButtonManager iButton)
    {
        string name = iButton.name;
        // Button names other than the three listed are ignored.
        switch (name)
        {
            case "CloseButton":
                UIController.CloseDialog(base.name, null);
                break;
            case "LeftButton":
                this.PrevPage();
                break;
            case "RightButton":
                this.NextPage();
                break;
        }
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
