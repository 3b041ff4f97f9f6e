/// <summary>
/// Cached answer of /user/my.
/// </summary>
[System.Serializable]
public class UserMyModel : ErrorResponseModel
{
	public int userId;
	/// <summary>
	/// The ruby balance the server keeps.
	/// </summary>
	public int gold;
	/// <summary>
	/// The island name; empty until it is registered.
	/// </summary>
	public string name;
}
