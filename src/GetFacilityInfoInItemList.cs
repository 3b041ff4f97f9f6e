/// <summary>
/// Looks up a processing facility by its item.
/// </summary>
public class GetFacilityInfoInItemList
{
	public GetFacilityInfoInItemList(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	public int GetFacilityId()
	{
		throw new System.NotImplementedException();
	}

	public string GetName()
	{
		throw new System.NotImplementedException();
	}
}
