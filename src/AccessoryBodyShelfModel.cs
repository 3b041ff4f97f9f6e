using System.Collections.Generic;

/// <summary>
/// One body-accessory shelf of the shop, as the server sends it: the item ids it shows.
/// </summary>
[System.Serializable]
public class AccessoryBodyShelfModel
{
	public List<int> items;
}
