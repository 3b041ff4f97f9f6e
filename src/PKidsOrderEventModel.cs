/// <summary>
/// PKids travel event: seconds left, and whether server data arrived.
/// </summary>
[System.Serializable]
public class PKidsOrderEventModel
{
	public float e_remaining;
	public bool isConnected;
}
