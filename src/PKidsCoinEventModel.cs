/// <summary>
/// PKids medal event: seconds left of the event and of the trade.
/// </summary>
[System.Serializable]
public class PKidsCoinEventModel
{
	public float e_remaining;
	public float t_remaining;
}
