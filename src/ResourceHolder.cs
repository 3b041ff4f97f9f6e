using UnityEngine;

/// <summary>
/// A loaded asset bundle: the assets it holds, by name.
/// </summary>
public class ResourceHolder
{
	public bool Contains(string name)
	{
		throw new System.NotImplementedException();
	}

	public Object Load(string name)
	{
		throw new System.NotImplementedException();
	}
}
