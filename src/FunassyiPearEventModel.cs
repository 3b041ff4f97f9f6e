/// <summary>
/// Funassyi pear event: id, seconds left of the event and of the trade.
/// </summary>
[System.Serializable]
public class FunassyiPearEventModel
{
	public int eventId;
	public float e_remaining;
	public float t_remaining;
}
