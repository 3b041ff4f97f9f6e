/// <summary>
/// Answer of the cat-food item request.
/// </summary>
[System.Serializable]
public class CatfoodGetItemModel : ErrorResponseModel
{
	/// <summary>
	/// What the can held, put in the present box: type as in the present list (1 ruby, 2 coin,
	/// 1000 + ObjectId an item) and the count.
	/// </summary>
	public int type;
	public int count;
}
