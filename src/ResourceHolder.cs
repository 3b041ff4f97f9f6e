using UnityEngine;

/// <summary>
/// A loaded asset bundle: the assets it holds, by name.
/// </summary>
public class ResourceHolder
{
	public readonly string path;
	private AssetBundle m_Bundle;

	public ResourceHolder(string path, AssetBundle bundle)
	{
		this.path = path;
		m_Bundle = bundle;
	}

	public bool Contains(string name)
	{
		return m_Bundle != null && m_Bundle.Contains(name);
	}

	/// <summary>
	/// The named asset, or null when the bundle does not hold it.
	/// </summary>
	public Object Load(string name)
	{
		if (!Contains(name))
		{
			return null;
		}
		return m_Bundle.LoadAsset(name);
	}
}
