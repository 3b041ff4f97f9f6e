using System.Collections.Generic;

/// <summary>
/// One recommended-accessory shelf of the shop, as the server sends it: the item ids it shows.
/// </summary>
[System.Serializable]
public class AccessoryRecommendShelfModel
{
	public List<int> items;
}
