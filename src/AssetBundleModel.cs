/// <summary>
/// One downloadable texture: its path and version.
/// </summary>
[System.Serializable]
public class AssetBundleModel
{
	public string name;
	public int version;
}
