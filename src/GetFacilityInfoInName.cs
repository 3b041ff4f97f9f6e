/// <summary>
/// Looks up a processing facility by its item name.
/// </summary>
public class GetFacilityInfoInName
{
	readonly ItemList m_Item = ItemList.NONE;

	public GetFacilityInfoInName(string name)
	{
		ItemList item;
		if (System.Enum.TryParse(name, out item))
		{
			m_Item = item;
		}
	}

	/// <summary>
	/// The facility id; -1 when the name is no facility.
	/// </summary>
	public int GetFacilityId()
	{
		return GetFacilityInfoInFacilityId.IdOf(m_Item);
	}

	public ItemList GetItemList()
	{
		return GetFacilityInfoInFacilityId.IdOf(m_Item) < 0 ? ItemList.NONE : m_Item;
	}
}
