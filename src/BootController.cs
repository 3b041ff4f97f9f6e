using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Boot scene controller: the loading display and the opening. The field and HUD wake behind the
/// opening; Start loads what the game needs first (tutorial-skip list, texture list and downloads),
/// opens the title, and once its Start button has played out, loads the field behind it and hands the
/// scene to the game. In the "CacheClear" scene it empties the download cache and boots again.
/// </summary>
public class BootController : MonoBehaviour
{
	public static BootController sInstance;

	/// <summary>
	/// Set while the start of the game is held back: from the boot until the game starts.
	/// </summary>
	public static bool startGameBlocked;

	/// <summary>
	/// Icon shown while a request is on the network.
	/// </summary>
	public GameObject NetWorkIcon;

	/// <summary>
	/// The opening (the title) over the game. Destroyed when the game starts, so it reads null from then on.
	/// </summary>
	public GameObject m_opening;

	// Loading before the title (texture downloads) and after it (the field), each with its percentage.
	public GameObject m_Loading;
	public TextMesh m_LoadingText;
	public GameObject m_Loading2;
	public TextMesh m_Loading2Text;

	void Awake()
	{
		sInstance = this;
		startGameBlocked = true;
		// A boot starts from clean statics (a cache clear boots again).
		ResetStaticValues();
		// No touches on the field behind the opening.
		TouchController.m_TouchableFlag = false;
	}

	/// <summary>
	/// The statics of the scene's classes outlive a scene load: cleared before an island is built again.
	/// </summary>
	public static void ResetStaticValues()
	{
		DebugMenu.ResetStaticValues();
		DecopartsManager.ResetStaticValues();
		GameController.ResetStaticValues();
		PanelManager.ResetStaticValues();
		ShopDialog.ResetStaticValues();
		TextMeshHelper.ResetStaticValues();
		TouchController.ResetStaticValues();
		UIController.ResetStaticValues();
	}

	IEnumerator Start()
	{
		if (Application.loadedLevelName == "CacheClear")
		{
			ClearCache();
			Application.LoadLevel("Boot");
			yield break;
		}

		Debug.Log("Boot: loading");
		// Its Start asks the server for the tutorial-skip lists while in the Boot scene.
		TutorialSkipController.GetInstance();
		yield return StartCoroutine(_DownloadTextures());
		m_Loading.SetActive(false);

		Debug.Log("Boot: title");
		Title title = Title.sInstance;
		title.PlayBGM();
		title.OpenUI();
		while (!title.m_StartGame)
		{
			yield return null;
		}

		Debug.Log("Boot: loading the field");
		yield return StartCoroutine(_LoadField());
		_StartGame();
	}

	/// <summary>
	/// The server's texture list (or the one saved last time), then the files not yet in the cache.
	/// On failure the error dialog is shown and the boot goes on once it is closed: missing textures
	/// stay blank.
	/// </summary>
	private IEnumerator _DownloadTextures()
	{
		ProgressLoading(0f);
		TextureDownloader downloader = Singleton<TextureDownloader>.I;
		// The download that GameController starts too: one list request on the one downloader, not two at once.
		Singleton<ResourceManager>.I.DownloadVersionDicStart();
		bool failed;
		while (ResourceManager.CheckDownLoadList(out failed))
		{
			if (downloader.m_CompleteDownloadList != null && !downloader.IsDone())
			{
				ProgressLoading(downloader.Progress());
			}
			yield return null;
		}
		if (failed)
		{
			Debug.LogWarning("Boot: texture download failed");
			UIController.OpenDialog("DialogTextureDownloadError");
			while (Singleton<DialogManager>.I.IsShowingDialog())
			{
				yield return null;
			}
		}
		ProgressLoading(1f);
	}

	/// <summary>
	/// Loads the sprites of the placed objects (GameController.FieldLoad) and shows the progress until
	/// every one is ready.
	/// </summary>
	private IEnumerator _LoadField()
	{
		GameController game = GameController.sInstance;
		int count;
		if (game != null && game.FieldLoad(false, out count))
		{
			float progress;
			while (!game.IsFieldComplete(MapController.AREA.NONE, count, out progress))
			{
				ProgressLoading2(progress);
				yield return null;
			}
		}
		ProgressLoading2(1f);
	}

	/// <summary>
	/// The opening goes, touch and the game's music come on, and the day's login bonus is asked for (as on resume).
	/// </summary>
	private void _StartGame()
	{
		HideLoading2();
		Destroy(m_opening);
		startGameBlocked = false;
		TouchController.m_TouchableFlag = true;
		// The first-run tutorials, which the game's code does not have, end with the player's shop open.
		if (ShopLevelController.GetShopLevel() < 0)
		{
			ShopOrderManager.sInstance.OpenShop();
		}
		SoundManager sound = EL_Singleton<SoundManager>.GetInstance();
		sound.StopBGM();
		sound.PlayBGM(BGMClips.BGM_Game_DL);
		sound.SetBGMVolume(SoundManager.DefaultBGMVolume);
		GameController.OpenLogInBonus();
		Debug.Log("Boot: game started");
	}

	/// <summary>
	/// Empties the download cache (files and the saved texture list) and the server-answer caches.
	/// The save data stays.
	/// </summary>
	private static void ClearCache()
	{
		string path = ImageCache.CACHE_PATH;
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
		Directory.CreateDirectory(path);
		PlayerPrefs.DeleteKey(HTTP.Unity_Version + "/DownloadAssetList");
		PlayerPrefs.Save();
		Singleton<LocalCacheManager>.I.ClearAllCaches();
		Debug.Log("CacheClear: cache cleared");
	}

	private void ProgressLoading(float progress)
	{
		m_Loading.SetActive(true);
		m_LoadingText.text = Mathf.FloorToInt(progress * 100f) + "%";
	}

	public void ProgressLoading2(float progress)
	{
		m_Loading2.SetActive(true);
		m_Loading2Text.text = Mathf.FloorToInt(progress * 100f) + "%";
	}

	public void HideLoading2()
	{
		m_Loading2.SetActive(false);
	}
}
