/// <summary>
/// Which hint DialogRodHint shows (UIController.OpenDialogRodHint).
/// </summary>
public enum RodHintType
{
	ROD_LEVEL,
	BAIT_LEVEL,
}
