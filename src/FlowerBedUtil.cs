/// <summary>
/// Flower bed helpers for the facility screens.
/// </summary>
public class FlowerBedUtil
{
	private static FlowerBedUtil m_Instance;

	public static FlowerBedUtil I
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FlowerBedUtil();
			}
			return m_Instance;
		}
	}

	private FlowerBedUtil()
	{
	}

	/// <summary>
	/// Sprite name of a flower variety, as a facility material.
	/// </summary>
	public string GetFacilitySprite(FlowerBedSettingsBase.VARIETY variety)
	{
		throw new System.NotImplementedException();
	}
}
