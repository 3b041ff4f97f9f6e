/// <summary>
/// The steps a panel goes through while it opens and closes (PanelManager.Update).
/// </summary>
public enum PanelState
{
	NONE,
	START_OPEN,
	OPEN,
	FINISH_OPEN,
	OPENED,
	START_CLOSE,
	CLOSE,
	FINISH_CLOSE,
}
