/*
 * Lazily created single instance that caches prefabs loaded with Resources.Load by path, so each
 * path is loaded once. A path that fails to load is logged and not cached, so later calls try
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryResourceHolder
{
	private static AccessoryResourceHolder sInstance;

	private Dictionary<string, GameObject> m_LoadedGameObject = new Dictionary<string, GameObject> ();

	private AccessoryResourceHolder()
	{

	}

	public static AccessoryResourceHolder I
	{
		get
		{
			if( sInstance == null )
			{
				sInstance = new AccessoryResourceHolder();
			}

			return sInstance;
		}
	}

	public GameObject GetAccessoryResource(string name)
	{
		GameObject result = null;

		if (m_LoadedGameObject.ContainsKey (name)) {
			Debug.Log("@@@ Get " + name);
			result = m_LoadedGameObject[name];
		}
		else {
			result = Resources.Load< GameObject >( name );

			if(result == null)
			{
				Debug.LogError(name + " prefab isn't found.");
			}
			else {
				Debug.Log("@@@@@@ -> " + name);
				m_LoadedGameObject.Add(name, result);
			}
		}

		return result;

	}

}
