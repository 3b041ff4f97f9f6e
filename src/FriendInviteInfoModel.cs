/// <summary>
/// The player's invite state: code, counts and flags.
/// </summary>
[System.Serializable]
public class FriendInviteInfoModel : ErrorResponseModel
{
	public string inviteCode;
	public int inviteCount;
	public int maxInviteCount;
	public int inviteRubyCount;
	public bool alreadyInvite;
	public bool existUserIsland;
}
