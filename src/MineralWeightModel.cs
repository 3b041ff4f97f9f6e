/// <summary>
/// Weight of one mineral for a tool.
/// </summary>
[System.Serializable]
public class MineralWeightModel
{
	public int mineralId;
	public int weight;
}
