/// <summary>
/// Answer of the cat-food item request.
/// </summary>
[System.Serializable]
public class CatfoodGetItemModel
{
}
