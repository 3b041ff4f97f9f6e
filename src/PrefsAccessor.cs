/// <summary>
/// Named values kept in PlayerPrefs: settings, shown badges, saved server lists and progress flags.
/// </summary>
public class PrefsAccessor
{
	#region campaign badges
	public static void EnableCampaignBadgeShown(string campaignName)
	{
		throw new System.NotImplementedException();
	}

	public static void EnableCampaignDecoPartsRecommended(string campaignName)
	{
		throw new System.NotImplementedException();
	}

	public static void EnableFunassyiBadgeShown()
	{
		throw new System.NotImplementedException();
	}

	public static void EnableFunassyiDecoPartsRecommended()
	{
		throw new System.NotImplementedException();
	}

	public static void EnableSnoopyBadgeShown()
	{
		throw new System.NotImplementedException();
	}

	public static void EnableSnoopyDecoPartsRecommended()
	{
		throw new System.NotImplementedException();
	}

	public static bool HasCampaingBadgeShown(string campaignName)
	{
		throw new System.NotImplementedException();
	}

	public static bool HasCampaignDecoPartsRecommended(string campaignName)
	{
		throw new System.NotImplementedException();
	}

	public static bool HasFunassyiBadgeShown()
	{
		throw new System.NotImplementedException();
	}

	public static bool HasFunassyiDecoPartsRecommended()
	{
		throw new System.NotImplementedException();
	}

	public static bool HasSnoopyBadgeShown()
	{
		throw new System.NotImplementedException();
	}

	public static bool HasSnoopyDecoPartsRecommended()
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region shop deco parts and accessory shelves (JSON)
	public static string GetShopDecoPartsList()
	{
		throw new System.NotImplementedException();
	}

	public static void SetShopDecoPartsList(string json)
	{
		throw new System.NotImplementedException();
	}

	public static string GetAccessoryRecommendSpaceList()
	{
		throw new System.NotImplementedException();
	}

	public static void SetAccessoryRecommendSpaceList(string json)
	{
		throw new System.NotImplementedException();
	}

	public static string GetAccessoryHeadSpaceList()
	{
		throw new System.NotImplementedException();
	}

	public static void SetAccessoryHeadSpaceList(string json)
	{
		throw new System.NotImplementedException();
	}

	public static string GetAccessoryBodySpaceList()
	{
		throw new System.NotImplementedException();
	}

	public static void SetAccessoryBodySpaceList(string json)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region flower bed butterflies
	public static int GetButterflyCount()
	{
		throw new System.NotImplementedException();
	}

	public static void SetButterflyCount(int count)
	{
		throw new System.NotImplementedException();
	}

	public static string GetButterflyTerm()
	{
		throw new System.NotImplementedException();
	}

	public static void SetButterflyTerm(string date, string term)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region settings
	public static bool GetUseSE()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUseSE(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetUseBGM()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUseBGM(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetUsePush()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUsePush(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetUseSecurity()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUseSecurity(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetUseStopper()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUseStopper(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetUseSNS()
	{
		throw new System.NotImplementedException();
	}

	public static void SetUseSNS(bool isOn)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetEasyDraw()
	{
		throw new System.NotImplementedException();
	}

	public static void SetAdvanced(bool isAdvanced)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region progress flags
	public static bool GetFirstActive()
	{
		throw new System.NotImplementedException();
	}

	public static void SetFirstActive(bool isFirst)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetMoveBreadFinish()
	{
		throw new System.NotImplementedException();
	}

	public static void SetMoveBreadFinish(bool isFinished)
	{
		throw new System.NotImplementedException();
	}

	public static bool GetMovePancakeFinish()
	{
		throw new System.NotImplementedException();
	}

	public static void SetMovePancakeFinish(bool isFinished)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
