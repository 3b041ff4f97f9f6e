/// <summary>
/// Flower point event: server schedule and the player's saved points.
/// </summary>
[System.Serializable]
public class FlowerPointEventModel
{
	public string key;
	public float e_remaining;
	public float b_remaining;
	public int point;
	public int count;
}
