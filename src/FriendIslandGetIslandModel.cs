using System.Collections.Generic;

/// <summary>
/// Answer of the island request: the island's save data, or the error lines.
/// </summary>
[System.Serializable]
public class FriendIslandGetIslandModel
{
	public string saveData;
	public List<string> error;

	public ErrorCode GetErrorCode()
	{
		throw new System.NotImplementedException();
	}
}
