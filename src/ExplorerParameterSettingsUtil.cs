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
		return _Get(ExplorerParameterSettings.EXPLORING_TIME, tool);
	}

	public int SetExploringMinDeliverablesAtOneTime(ItemList tool)
	{
		return _Get(ExplorerParameterSettings.EXPLORING_MIN_DELIVERABLES_AT_ONE_TIME, tool);
	}

	public int SetExploringMaxDeliverablesAtOneTime(ItemList tool)
	{
		return _Get(ExplorerParameterSettings.EXPLORING_MAX_DELIVERABLES_AT_ONE_TIME, tool);
	}

	/// <summary>
	/// Draws one mineral found with tool.
	/// </summary>
	public ItemList LotMineral(ItemList tool)
	{
		// a weighted draw over the scoop's row (the weights sum to 1000)
		System.Collections.Generic.Dictionary<ItemList, int> rates;
		if (!ExplorerParameterSettings.MINERAL_POP_RATE.TryGetValue(tool, out rates)) return ItemList.NONE;
		int total = 0;
		foreach (int w in rates.Values) total += w;
		int lot = UnityEngine.Random.Range(0, total);
		foreach (var rate in rates)
		{
			if (lot < rate.Value) return rate.Key;
			lot -= rate.Value;
		}
		return ItemList.NONE;
	}

	/// <summary>
	/// Draws the scoop given as an order gift, and its count.
	/// </summary>
	public Pair<ItemList, int> LotOrderScoop()
	{
		// a weighted draw over the rows (scoop and count); the weights of a count sum to 1000
		int total = 0;
		foreach (DropPerItem drop in ExplorerParameterSettings.ORDER_SCOOP_TYPE_RATE) total += drop.Per;
		int lot = UnityEngine.Random.Range(0, total);
		foreach (DropPerItem drop in ExplorerParameterSettings.ORDER_SCOOP_TYPE_RATE)
		{
			if (lot < drop.Per) return new Pair<ItemList, int>(drop.Item, drop.Qua);
			lot -= drop.Per;
		}
		return new Pair<ItemList, int>(ItemList.EXPLORERSCOOP, 1);
	}

	static int _Get(System.Collections.Generic.Dictionary<ItemList, int> table, ItemList tool)
	{
		int value;
		return table.TryGetValue(tool, out value) ? value : 0;
	}
}
