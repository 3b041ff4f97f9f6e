/// <summary>
/// A cached asset and the number of its users.
/// </summary>
public class ReferenceCountingAsset
{
	public readonly ResourceHolder asset;
	public readonly int version;
	public int refCount;

	public ReferenceCountingAsset(ResourceHolder asset, int version)
	{
		this.asset = asset;
		this.version = version;
	}

	/// <summary>
	/// One more user: returns the asset.
	/// </summary>
	public ResourceHolder Retain()
	{
		refCount++;
		return asset;
	}
}
