/// <summary>
/// Star rock settings: the most rocks and the respawn interval in hours.
/// </summary>
[System.Serializable]
public class RockstarMasterModel : ErrorResponseModel
{
	public int maxStarNum;
	public int interval;
}
