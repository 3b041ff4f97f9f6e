/// <summary>
/// Answer of the island request: the island's save data (and whether the player follows it and has liked it
/// today), or the error lines.
/// </summary>
[System.Serializable]
public class FriendIslandGetIslandModel : ErrorResponseModel
{
	public string saveData;
	public bool follow;
	public bool like;
}
