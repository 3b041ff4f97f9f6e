/// <summary>
/// One per-tool explorer value of the server parameters.
/// </summary>
[System.Serializable]
public class ExplorerParameterServerModel
{
	public int itemId;
	public int count;
}
