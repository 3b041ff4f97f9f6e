/// <summary>
/// Answer of the password check: "OK" when it matches.
/// </summary>
[System.Serializable]
public class UserSettingCheckPasswordModel : ErrorResponseModel
{
	public string status;
}
