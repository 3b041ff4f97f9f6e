/// <summary>
/// Answer of the user age request.
/// </summary>
[System.Serializable]
public class UserAgeMyModel : ErrorResponseModel
{
	/// <summary>
	/// Birth year and month; 0 while not set.
	/// </summary>
	public int year;
	public int month;
}
