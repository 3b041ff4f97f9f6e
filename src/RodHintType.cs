/// <summary>
/// Which hint DialogRodHint shows (UIController.OpenDialogRodHint).
/// </summary>
public enum RodHintType
{
}
