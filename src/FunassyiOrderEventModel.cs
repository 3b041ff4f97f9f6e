/// <summary>
/// Funassyi travel event: seconds left, and whether server data arrived.
/// </summary>
[System.Serializable]
public class FunassyiOrderEventModel
{
	public float e_remaining;
	public bool isConnected;
}
