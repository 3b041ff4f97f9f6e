/// <summary>
/// A store item being bought.
/// </summary>
[System.Serializable]
public class PurchaseItemModel
{
}
