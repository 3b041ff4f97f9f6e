/// <summary>
/// Folder of the downloaded files.
/// </summary>
public class ImageCache
{
	public static string CACHE_PATH;
}
