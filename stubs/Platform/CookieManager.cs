// Stand-in for the phone's web view cookies: there is no web view here, so there is no cookie.
public class CookieManager
{
	public static string GetCookie()
	{
		return string.Empty;
	}
}
