/// <summary>
/// Answer of the island request: the island's save data, or the error lines.
/// </summary>
[System.Serializable]
public class FriendIslandGetIslandModel : ErrorResponseModel
{
	public string saveData;
}
