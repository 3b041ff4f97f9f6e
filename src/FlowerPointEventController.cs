/// <summary>
/// The player's points in the flower point event, kept per event key.
/// </summary>
public class FlowerPointEventController
{
	private static FlowerPointEventController m_Instance;

	public static FlowerPointEventController I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FlowerPointEventController();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Saved points and count of the current event.
	/// </summary>
	public FlowerPointEventModel m_SaveData = new FlowerPointEventModel();

	private FlowerPointEventController()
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
		m_SaveData = new FlowerPointEventModel();
		m_SaveData.key = key;
	}
}
