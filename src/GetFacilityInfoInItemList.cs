/// <summary>
/// Looks up a processing facility by its item.
/// </summary>
public class GetFacilityInfoInItemList
{
	readonly ItemList m_Item;

	public GetFacilityInfoInItemList(ItemList item)
	{
		m_Item = item;
	}

	/// <summary>
	/// The facility id; -1 when the item is no facility.
	/// </summary>
	public int GetFacilityId()
	{
		return GetFacilityInfoInFacilityId.IdOf(m_Item);
	}

	public string GetName()
	{
		return m_Item.ToString();
	}
}
