using System;
using System.Collections.Generic;
using Nyanko;

/// <summary>
/// Builds the action log entries that WebRequest.sendLogData sends.
/// </summary>
public class LogController
{
	/// <summary>
	/// Log kinds named here; they follow the numbered kinds the code writes (0 session, 4 order,
	/// 7 page or button).
	/// </summary>
	public enum LogDataType
	{
		CAUTION = 10,
		DIALOG_VIEW = 11,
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
		Dictionary<string, object> entry = new Dictionary<string, object>();
		entry.Add("type", type);
		entry.Add("value1", value1);
		entry.Add("value2", value2);
		entry.Add("path", path ?? string.Empty);
		entry.Add("extra", extra);
		entry.Add("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		return JSONSerializer.Serialize(entry);
	}

	public static string GenerateLogDataJson(LogController.LogDataType type, int value1, int value2, string path, string extra = null)
	{
		return GenerateLogDataJson((int)type, value1, value2, path, extra);
	}

	/// <summary>
	/// type 0: coins spent on route; otherwise coins gained from it.
	/// </summary>
	public void SendCoinLogData(int type, int coin, string route)
	{
		if (type == 0)
		{
			WebRequest.sInstance.sendUseMoneyActionLog(coin, route);
		}
		else
		{
			WebRequest.sInstance.sendGetMoneyActionLog(coin, route);
		}
	}
}
