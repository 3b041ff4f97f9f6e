/// <summary>
/// The player's points in the explorer point event, kept per event key.
/// </summary>
public class ExplorerPointEventController
{
	private static ExplorerPointEventController m_Instance;

	public static ExplorerPointEventController I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ExplorerPointEventController();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Saved points and count of the current event.
	/// </summary>
	public ExplorerPointEventModel m_SaveData = new ExplorerPointEventModel();

	private ExplorerPointEventController()
	{
	}

	/// <summary>
	/// True when key is not the event the saved points belong to.
	/// </summary>
	public bool IsNewEvent(string key)
	{
		return m_SaveData == null || m_SaveData.key != key;
	}

	/// <summary>
	/// Starts the event key with no points.
	/// </summary>
	public void Initialize(string key)
	{
		// a new event starts from no points
		m_SaveData = new ExplorerPointEventModel { key = key };
	}
}
