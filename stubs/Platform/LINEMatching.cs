// Stand-in for the LINE app's friend matching: there is no LINE here. The token a LINE link would hand the app
// is the PlayerPrefs key "lt" (the debug menu's LINE boot entries write it).
using UnityEngine;

public class LINEMatching
{
	const string TOKEN_KEY = "lt";

	public static bool CheckLineMatchingToken()
	{
		return !string.IsNullOrEmpty(PlayerPrefs.GetString(TOKEN_KEY, ""));
	}

	public static void ClearPartnerLineToken()
	{
		Debug.Log("[LINEMatching] ClearPartnerLineToken");
		PlayerPrefs.DeleteKey(TOKEN_KEY);
	}

	/// <summary>
	/// Invitation text for code; not an address of any real service.
	/// </summary>
	public static string GetInvitationUrl(string code)
	{
		return "line-invitation:" + code;
	}
}
