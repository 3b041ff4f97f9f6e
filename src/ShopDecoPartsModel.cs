/// <summary>
/// A deco part of the shop, in or out of season.
/// </summary>
[System.Serializable]
public class ShopDecoPartsModel
{
	public int id;
	public bool isSeason;
}
