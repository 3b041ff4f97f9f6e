/// <summary>
/// Answer of the birthday update.
/// </summary>
[System.Serializable]
public class UserAgeUpdateBirthdayModel : ErrorResponseModel
{
	public int year;
	public int month;
}
