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
		// The picture of a variety is that of its first flower in the material table.
		foreach (var flower in FlowerBedSettings.FLOWER_MATERIAL)
		{
			if (flower.Value.Variety == variety)
			{
				return string.Format("Item{0:D4}", GameController.GetItemParam(flower.Key).ObjectId);
			}
		}
		return string.Empty;
	}
}
