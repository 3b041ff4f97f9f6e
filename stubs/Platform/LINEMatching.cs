// Stand-in for the LINE app's friend matching: there is no LINE here, so no token is ever held.
using UnityEngine;

public class LINEMatching
{
	public static bool CheckLineMatchingToken()
	{
		return false;
	}

	public static void ClearPartnerLineToken()
	{
		Debug.Log("[LINEMatching] ClearPartnerLineToken");
	}

	/// <summary>
	/// Invitation text for code; not an address of any real service.
	/// </summary>
	public static string GetInvitationUrl(string code)
	{
		return "line-invitation:" + code;
	}
}
