/// <summary>
/// Looks up a processing facility by its facility id (the FacilityList value of its name).
/// </summary>
public class GetFacilityInfoInFacilityId
{
	/// <summary>
	/// The id of a facility item; -1 when it is none.
	/// </summary>
	internal static int IdOf(ItemList item)
	{
		FacilityList facility;
		if (item == ItemList.NONE || !System.Enum.TryParse(item.ToString(), out facility) || !System.Enum.IsDefined(typeof(FacilityList), facility))
		{
			return -1;
		}
		return (int)facility;
	}

	readonly int m_FacilityId;

	public GetFacilityInfoInFacilityId(int facilityId)
	{
		m_FacilityId = facilityId;
	}

	/// <summary>
	/// The facility's item; NONE for an unknown id.
	/// </summary>
	public ItemList GetItemList()
	{
		ItemList item;
		if (!System.Enum.IsDefined(typeof(FacilityList), m_FacilityId) || !System.Enum.TryParse(((FacilityList)m_FacilityId).ToString(), out item))
		{
			return ItemList.NONE;
		}
		return item;
	}

	/// <summary>
	/// The facility's item name (the name of its object on the map).
	/// </summary>
	public string GetName()
	{
		return GetItemList().ToString();
	}
}
