/// <summary>
/// Answer of the follow and unfollow requests.
/// </summary>
[System.Serializable]
public class FriendFollowModel : ErrorResponseModel
{
}
