using UnityEngine;

/// <summary>
/// Saves the game on request, once, on the next frame: requests made in the same frame give one
/// save. A half-made purchase is left as it is (no SavePrepare).
/// </summary>
public class AutoSave : MonoBehaviour
{
	static AutoSave sInstance;

	public static void SaveWhenNextFrame()
	{
		if (sInstance != null)
		{
			return;
		}
		GameObject runner = new GameObject("AutoSave");
		DontDestroyOnLoad(runner);
		sInstance = runner.AddComponent<AutoSave>();
	}

	void Update()
	{
		sInstance = null;
		Destroy(gameObject);
		SaveDataManager.Save();
		PlayerPrefs.Save();
	}
}
