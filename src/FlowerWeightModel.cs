/// <summary>
/// Weight of one flower for a seed.
/// </summary>
[System.Serializable]
public class FlowerWeightModel
{
	public int flowerId;
	public int weight;
}
