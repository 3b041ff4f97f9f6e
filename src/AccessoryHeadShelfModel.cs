using System.Collections.Generic;

/// <summary>
/// One head-accessory shelf of the shop, as the server sends it: the item ids it shows.
/// </summary>
[System.Serializable]
public class AccessoryHeadShelfModel
{
	public List<int> items;
}
