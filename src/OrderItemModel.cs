/// <summary>
/// A target item of the order reward bonus event.
/// </summary>
[System.Serializable]
public class OrderItemModel
{
	public ItemList id;
}
