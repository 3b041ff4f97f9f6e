using UnityEngine;

/// <summary>
/// Scene-wide single instance of a component, reached as EL_Singleton&lt;T&gt;.GetInstance(). The first
/// access (or the component's own Awake) takes the instance in the scene or, if there is none, creates a
/// GameObject named after T that survives scene loads. Initialize runs once per instance.
/// </summary>
public class EL_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	private bool m_Initialized;

	public static T GetInstance()
	{
		if (sInstance == null)
		{
			T instance = (T)FindObjectOfType(typeof(T));
			if (instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<T>();
			}
			Register(instance);
		}
		return sInstance;
	}

	private static void Register(T instance)
	{
		sInstance = instance;
		EL_Singleton<T> singleton = instance as EL_Singleton<T>;
		if (singleton != null && !singleton.m_Initialized)
		{
			singleton.m_Initialized = true;
			singleton.Initialize();
		}
	}

	protected virtual void Awake()
	{
		if (sInstance == null)
		{
			Register(this as T);
		}
	}

	/// <summary>
	/// Called once when this becomes the instance.
	/// </summary>
	protected virtual void Initialize()
	{
	}
}
