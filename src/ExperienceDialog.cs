/// <summary>
/// A PanelManager dialog whose lifecycle hooks are empty except Opened, which calls CheckTouch;
/// releasing the button named "CloseButton" asks UIController to close this dialog by its object
/// name.
/// </summary>
public class ExperienceDialog : PanelManager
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

  protected override void FinishClose()
  {
  }

  public override void ButtonReleased (ButtonManager iButton)
  {
    switch (iButton.name)
    {
      case "CloseButton":
        UIController.CloseDialog(name, null);
        break;
    }
  }
}
