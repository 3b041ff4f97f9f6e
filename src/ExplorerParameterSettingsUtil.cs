/// <summary>
/// Explorer draws and times from the active explorer parameters (server or built-in).
/// </summary>
public class ExplorerParameterSettingsUtil
{
	private static ExplorerParameterSettingsUtil m_Instance;

	public static ExplorerParameterSettingsUtil I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ExplorerParameterSettingsUtil();
			}
			return m_Instance;
		}
	}

	private ExplorerParameterSettingsUtil()
	{
	}

	/// <summary>
	/// Seconds an exploration with tool takes.
	/// </summary>
	public float SetExploringTime(ItemList tool)
	{
		throw new System.NotImplementedException();
	}

	public int SetExploringMinDeliverablesAtOneTime(ItemList tool)
	{
		throw new System.NotImplementedException();
	}

	public int SetExploringMaxDeliverablesAtOneTime(ItemList tool)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Draws one mineral found with tool.
	/// </summary>
	public ItemList LotMineral(ItemList tool)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Draws the scoop given as an order gift, and its count.
	/// </summary>
	public Pair<ItemList, int> LotOrderScoop()
	{
		throw new System.NotImplementedException();
	}
}
