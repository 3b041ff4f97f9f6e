using System.Collections.Generic;

/// <summary>
/// Answer of the account requests: the user id, or the error lines.
/// </summary>
[System.Serializable]
public class RegisterModel
{
	public int userId;
	public List<string> error;

	public ErrorCode GetErrorCode()
	{
		throw new System.NotImplementedException();
	}
}
