/// <summary>
/// Settings of the Funassyi visitor event: times, sounds and the pear gift.
/// </summary>
public class FunassyiSettings
{
	private static FunassyiSettings m_Instance;

	/// <summary>
	/// Chance that a Funassyi order gives pears.
	/// </summary>
	public static float ORDER_PEARFUNASSYI_RATE;

	public static FunassyiSettings I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FunassyiSettings();
			}
			return m_Instance;
		}
	}

	private FunassyiSettings()
	{
	}

	public int GetEventID()
	{
		throw new System.NotImplementedException();
	}

	public string GetEventName()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Seconds before the next visit after leaving.
	/// </summary>
	public int GetByeByeTime()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Seconds before the next visit after a cleared order.
	/// </summary>
	public int GetClearTime()
	{
		throw new System.NotImplementedException();
	}

	public int GetEnableSkipCount()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetTapSEInOrderDialog()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSEClearOrder()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSEByeByeOrder()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSESkipTime()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSEHeadBanging1()
	{
		throw new System.NotImplementedException();
	}

	public SoundManager.SE GetSEHeadBanging2()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Draws the pears given by a Funassyi order, and their count.
	/// </summary>
	public Pair<ItemList, int> LotOrderPearFunassyi()
	{
		throw new System.NotImplementedException();
	}
}
