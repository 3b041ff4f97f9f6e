/// <summary>
/// Fireworks set on an island: on or off, type and time limit in seconds.
/// </summary>
[System.Serializable]
public class FireworksInfoModel
{
	public bool on;
	public int typeId;
	public int limit;
}
