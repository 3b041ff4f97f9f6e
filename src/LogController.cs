/// <summary>
/// Builds the action log entries that WebRequest.sendLogData sends.
/// </summary>
public class LogController
{
	public enum LogDataType
	{
		CAUTION,
		DIALOG_VIEW,
	}

	private static LogController m_Instance;

	public static LogController I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LogController();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// One log entry as JSON; type is the log kind (e.g. 7 for a page or button).
	/// </summary>
	public static string GenerateLogDataJson(int type, int value1, int value2, string path, string extra = null)
	{
		throw new System.NotImplementedException();
	}

	public static string GenerateLogDataJson(LogController.LogDataType type, int value1, int value2, string path, string extra = null)
	{
		throw new System.NotImplementedException();
	}

	public void SendCoinLogData(int type, int coin, string route)
	{
		throw new System.NotImplementedException();
	}
}
