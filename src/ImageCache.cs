using UnityEngine;

/// <summary>
/// Folder of the downloaded files: the app's cache folder, which the system may empty (files are then
/// downloaded again).
/// </summary>
public class ImageCache
{
	public static string CACHE_PATH
	{
		get { return Application.temporaryCachePath; }
	}
}
