/// <summary>
/// Answer of the account requests: the user id, or the error lines.
/// </summary>
[System.Serializable]
public class RegisterModel : ErrorResponseModel
{
	public int userId;
}
