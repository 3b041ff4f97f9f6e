using UnityEngine;

/// <summary>
/// Named values kept in PlayerPrefs: settings, shown badges, saved server lists and progress flags.
/// Each value has its own key and is written to disk at once.
/// </summary>
public class PrefsAccessor
{
	const string KEY_CAMPAIGN_BADGE = "CampaignBadgeShown_";
	const string KEY_CAMPAIGN_RECOMMENDED = "CampaignDecoPartsRecommended_";
	const string KEY_FUNASSYI_BADGE = "FunassyiBadgeShown";
	const string KEY_FUNASSYI_RECOMMENDED = "FunassyiDecoPartsRecommended";
	const string KEY_SNOOPY_BADGE = "SnoopyBadgeShown";
	const string KEY_SNOOPY_RECOMMENDED = "SnoopyDecoPartsRecommended";
	const string KEY_SHOP_DECOPARTS = "ShopDecoPartsList";
	const string KEY_ACCESSORY_RECOMMEND = "AccessoryRecommendSpaceList";
	const string KEY_ACCESSORY_HEAD = "AccessoryHeadSpaceList";
	const string KEY_ACCESSORY_BODY = "AccessoryBodySpaceList";
	const string KEY_BUTTERFLY_COUNT = "ButterflyCount";
	const string KEY_BUTTERFLY_TERM = "ButterflyTerm";
	const string KEY_USE_SE = "UseSE";
	const string KEY_USE_BGM = "UseBGM";
	const string KEY_USE_PUSH = "UsePush";
	const string KEY_USE_SECURITY = "UseSecurity";
	const string KEY_USE_STOPPER = "UseStopper";
	const string KEY_USE_SNS = "UseSNS";
	const string KEY_EASY_DRAW = "EasyDraw";
	const string KEY_ADVANCED = "Advanced";
	const string KEY_FIRST_ACTIVE = "FirstActive";
	const string KEY_MOVE_BREAD = "MoveBreadFinish";
	const string KEY_MOVE_PANCAKE = "MovePancakeFinish";

	static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	static void SetText(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	#region campaign badges
	public static void EnableCampaignBadgeShown(string campaignName)
	{
		SetBool(KEY_CAMPAIGN_BADGE + campaignName, true);
	}

	public static void EnableCampaignDecoPartsRecommended(string campaignName)
	{
		SetBool(KEY_CAMPAIGN_RECOMMENDED + campaignName, true);
	}

	public static void EnableFunassyiBadgeShown()
	{
		SetBool(KEY_FUNASSYI_BADGE, true);
	}

	public static void EnableFunassyiDecoPartsRecommended()
	{
		SetBool(KEY_FUNASSYI_RECOMMENDED, true);
	}

	public static void EnableSnoopyBadgeShown()
	{
		SetBool(KEY_SNOOPY_BADGE, true);
	}

	public static void EnableSnoopyDecoPartsRecommended()
	{
		SetBool(KEY_SNOOPY_RECOMMENDED, true);
	}

	public static bool HasCampaingBadgeShown(string campaignName)
	{
		return GetBool(KEY_CAMPAIGN_BADGE + campaignName, false);
	}

	public static bool HasCampaignDecoPartsRecommended(string campaignName)
	{
		return GetBool(KEY_CAMPAIGN_RECOMMENDED + campaignName, false);
	}

	public static bool HasFunassyiBadgeShown()
	{
		return GetBool(KEY_FUNASSYI_BADGE, false);
	}

	public static bool HasFunassyiDecoPartsRecommended()
	{
		return GetBool(KEY_FUNASSYI_RECOMMENDED, false);
	}

	public static bool HasSnoopyBadgeShown()
	{
		return GetBool(KEY_SNOOPY_BADGE, false);
	}

	public static bool HasSnoopyDecoPartsRecommended()
	{
		return GetBool(KEY_SNOOPY_RECOMMENDED, false);
	}
	#endregion

	#region shop deco parts and accessory shelves (JSON)
	public static string GetShopDecoPartsList()
	{
		return PlayerPrefs.GetString(KEY_SHOP_DECOPARTS, string.Empty);
	}

	public static void SetShopDecoPartsList(string json)
	{
		SetText(KEY_SHOP_DECOPARTS, json);
	}

	public static string GetAccessoryRecommendSpaceList()
	{
		return PlayerPrefs.GetString(KEY_ACCESSORY_RECOMMEND, string.Empty);
	}

	public static void SetAccessoryRecommendSpaceList(string json)
	{
		SetText(KEY_ACCESSORY_RECOMMEND, json);
	}

	public static string GetAccessoryHeadSpaceList()
	{
		return PlayerPrefs.GetString(KEY_ACCESSORY_HEAD, string.Empty);
	}

	public static void SetAccessoryHeadSpaceList(string json)
	{
		SetText(KEY_ACCESSORY_HEAD, json);
	}

	public static string GetAccessoryBodySpaceList()
	{
		return PlayerPrefs.GetString(KEY_ACCESSORY_BODY, string.Empty);
	}

	public static void SetAccessoryBodySpaceList(string json)
	{
		SetText(KEY_ACCESSORY_BODY, json);
	}
	#endregion

	#region flower bed butterflies
	public static int GetButterflyCount()
	{
		return PlayerPrefs.GetInt(KEY_BUTTERFLY_COUNT, 0);
	}

	public static void SetButterflyCount(int count)
	{
		PlayerPrefs.SetInt(KEY_BUTTERFLY_COUNT, count);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The date and time slot the butterfly count belongs to, as one string.
	/// </summary>
	public static string GetButterflyTerm()
	{
		return PlayerPrefs.GetString(KEY_BUTTERFLY_TERM, string.Empty);
	}

	public static void SetButterflyTerm(string date, string term)
	{
		SetText(KEY_BUTTERFLY_TERM, date + term);
	}
	#endregion

	#region settings
	public static bool GetUseSE()
	{
		return GetBool(KEY_USE_SE, true);
	}

	public static void SetUseSE(bool isOn)
	{
		SetBool(KEY_USE_SE, isOn);
	}

	public static bool GetUseBGM()
	{
		return GetBool(KEY_USE_BGM, true);
	}

	public static void SetUseBGM(bool isOn)
	{
		SetBool(KEY_USE_BGM, isOn);
	}

	public static bool GetUsePush()
	{
		return GetBool(KEY_USE_PUSH, true);
	}

	public static void SetUsePush(bool isOn)
	{
		SetBool(KEY_USE_PUSH, isOn);
	}

	/// <summary>
	/// The password lock (off until the server accepts a password).
	/// </summary>
	public static bool GetUseSecurity()
	{
		return GetBool(KEY_USE_SECURITY, false);
	}

	public static void SetUseSecurity(bool isOn)
	{
		SetBool(KEY_USE_SECURITY, isOn);
	}

	/// <summary>
	/// The purchase stopper (off until the server accepts it).
	/// </summary>
	public static bool GetUseStopper()
	{
		return GetBool(KEY_USE_STOPPER, false);
	}

	public static void SetUseStopper(bool isOn)
	{
		SetBool(KEY_USE_STOPPER, isOn);
	}

	public static bool GetUseSNS()
	{
		return GetBool(KEY_USE_SNS, true);
	}

	public static void SetUseSNS(bool isOn)
	{
		SetBool(KEY_USE_SNS, isOn);
	}

	/// <summary>
	/// Lighter item effects; nothing in the game turns it on, so it stays off unless the pref is set.
	/// </summary>
	public static bool GetEasyDraw()
	{
		return GetBool(KEY_EASY_DRAW, false);
	}

	/// <summary>
	/// Records that the player has an advanced (backed-up) account.
	/// </summary>
	public static void SetAdvanced(bool isAdvanced)
	{
		SetBool(KEY_ADVANCED, isAdvanced);
	}
	#endregion

	#region progress flags
	/// <summary>
	/// True until the first activation is recorded: the start then builds the starting island.
	/// </summary>
	public static bool GetFirstActive()
	{
		return !GetBool(KEY_FIRST_ACTIVE, false);
	}

	/// <summary>
	/// Records the first activation as done (true), so later starts load the save instead of
	/// building the starting island; a restored save is recorded the same way.
	/// </summary>
	public static void SetFirstActive(bool activated)
	{
		SetBool(KEY_FIRST_ACTIVE, activated);
	}

	public static bool GetMoveBreadFinish()
	{
		return GetBool(KEY_MOVE_BREAD, false);
	}

	public static void SetMoveBreadFinish(bool isFinished)
	{
		SetBool(KEY_MOVE_BREAD, isFinished);
	}

	public static bool GetMovePancakeFinish()
	{
		return GetBool(KEY_MOVE_PANCAKE, false);
	}

	public static void SetMovePancakeFinish(bool isFinished)
	{
		SetBool(KEY_MOVE_PANCAKE, isFinished);
	}
	#endregion
}
