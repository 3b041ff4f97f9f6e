/// <summary>
/// One weighted drop of a server table: item id, chance and quantity.
/// </summary>
[System.Serializable]
public class DropPerItemModel
{
	public int item;
	public int per;
	public int quantity;
}
