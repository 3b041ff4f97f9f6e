/// <summary>
/// Answer of the like request: the island's like count after the like.
/// </summary>
[System.Serializable]
public class FriendLikeModel : ErrorResponseModel
{
	public int likeCount;
}
