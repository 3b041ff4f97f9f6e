/// <summary>
/// Looks up a processing facility by its item name.
/// </summary>
public class GetFacilityInfoInName
{
	public GetFacilityInfoInName(string name)
	{
		throw new System.NotImplementedException();
	}

	public int GetFacilityId()
	{
		throw new System.NotImplementedException();
	}

	public ItemList GetItemList()
	{
		throw new System.NotImplementedException();
	}
}
