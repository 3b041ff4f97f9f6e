/// <summary>
/// A one-time invite code and its lifetime in seconds.
/// </summary>
[System.Serializable]
public class OneTimePassInfoModel : ErrorResponseModel
{
	public string inviteCode;
	public float lifeTime;
}
