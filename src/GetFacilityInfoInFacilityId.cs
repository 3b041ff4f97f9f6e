/// <summary>
/// Looks up a processing facility by its facility id.
/// </summary>
public class GetFacilityInfoInFacilityId
{
	public GetFacilityInfoInFacilityId(int facilityId)
	{
		throw new System.NotImplementedException();
	}

	public ItemList GetItemList()
	{
		throw new System.NotImplementedException();
	}

	public string GetName()
	{
		throw new System.NotImplementedException();
	}
}
