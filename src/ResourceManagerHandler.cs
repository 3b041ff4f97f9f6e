using System;
using DynamicAtlas;

/// <summary>
/// Holds the load functions that ResourceManagerSetter registers, so code without the scene's
/// setter can load through ResourceManager.
/// </summary>
public class ResourceManagerHandler
{
	private static ResourceManagerHandler m_Instance;

	public Func<string, int, ResourceLoader.PRIORITY, Action<ResourceHolder>, Action<bool>, bool> m_RequestLoad;

	public Func<string, ResourceLoader.PRIORITY, bool> m_SetPriority;

	public static ResourceManagerHandler GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new ResourceManagerHandler();
		}
		return m_Instance;
	}
}
