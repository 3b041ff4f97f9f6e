/// <summary>
/// Answer of the user setting requests.
/// </summary>
[System.Serializable]
public class UserSettingResModel : ErrorResponseModel
{
}
