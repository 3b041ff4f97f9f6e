/// <summary>
/// An island in the friend list.
/// </summary>
[System.Serializable]
public class FriendListDetailModel
{
	public int userId;
	public string name;
	public int likeCount;
	public int lv;
	public int shopLv;
	public int extendFieldLv;
	public string address;
}
