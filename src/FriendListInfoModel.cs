/// <summary>
/// A friend list entry.
/// </summary>
[System.Serializable]
public class FriendListInfoModel
{
	public FriendListDetailModel friendDetail;
}
