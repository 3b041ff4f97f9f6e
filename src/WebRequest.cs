using System;
using UnityEngine;
using Constants;

/// <summary>
/// The game's requests to its server: user data, rubies, presents, friends, island and action
/// logs. Each request answers through its callbacks; the failure callback gets transport errors.
/// </summary>
public class WebRequest : MonoBehaviour
{
	public static WebRequest sInstance;

	/// <summary>
	/// Cleared when the app goes to the background, so the ruby balance is fetched again on resume.
	/// </summary>
	public static bool m_CheckingRubyFlag;

	/// <summary>
	/// Shows the connecting panel while true.
	/// </summary>
	public bool m_VisibleConnectingPanel;

	public void WebRequestStart()
	{
		throw new NotImplementedException();
	}

	#region user
	public void GetUserData(Action onSuccess, Action onFailure, bool silent)
	{
		throw new NotImplementedException();
	}

	public void SaveUserParamater()
	{
		throw new NotImplementedException();
	}

	public void GetUserAge(Action<UserAgeMyModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void UpdateUserAge(int year, int month, Action<UserAgeUpdateBirthdayModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void GetAdvancedStatus(Action<AdvancedModel> onSuccess, bool silent)
	{
		throw new NotImplementedException();
	}

	public void StartLoginBonus(string debugBonus, bool isResume)
	{
		throw new NotImplementedException();
	}

	public void GetTutorialSkipNote(Action<TutorialSkipNoteRecvModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void GetRockstarParam(Action<RockstarMasterModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void ErrorCookie()
	{
		throw new NotImplementedException();
	}
	#endregion

	#region ruby
	/// <summary>
	/// Spends rubyCount rubies for useRubyType; isSkipAll marks a skip of every waiting time.
	/// </summary>
	public void CheckRuby(string useRubyType, string rubyCount, ItemList item, bool isSkipAll = false)
	{
		throw new NotImplementedException();
	}

	public void AddRuby(string rubyCount, bool silent)
	{
		throw new NotImplementedException();
	}
	#endregion

	#region presents and rewards
	public void GetPresentList(Action<PresentListModel> onSuccess = null, Action onFailure = null)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// ids: one present id, or several joined by commas.
	/// </summary>
	public void AcceptPresent(string ids, Action<PresentListModel> onSuccess)
	{
		throw new NotImplementedException();
	}

	public void DepositAchievemntReward(int popId, Action<DepositAchievementModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void GetCatfoodItem(Action<CatfoodGetItemModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void GetFunassyiItem(Action<EmptyModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void FacebookReward()
	{
		throw new NotImplementedException();
	}
	#endregion

	#region friends
	public void GetFriendInviteInfo(Action<FriendInviteInfoModel> onSuccess)
	{
		throw new NotImplementedException();
	}

	public void GetOneTimePassInfo(Action<OneTimePassInfoModel> onSuccess)
	{
		throw new NotImplementedException();
	}

	public void FriendInvite(string inviteCode, Action onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void FriendEasyInvite(string inviteCode, Action onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void FriendFollow(int userId, Action<FriendFollowModel> onSuccess)
	{
		throw new NotImplementedException();
	}

	public void FriendForceFollow(int userId, Action<FriendFollowModel> onSuccess, Action<FriendFollowModel> onError, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void FriendUnfollow(int userId, Action<FriendFollowModel> onSuccess)
	{
		throw new NotImplementedException();
	}

	public void FriendRemove(int userId, Action<FriendFollowModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void AddLikeCount(int userId, Action onSuccess)
	{
		throw new NotImplementedException();
	}
	#endregion

	#region island
	public void GetMyIsland(Action<FriendIslandGetIslandModel> onSuccess, Action onFailure, bool silent)
	{
		throw new NotImplementedException();
	}

	public void GetFriendIslandData(int userId, Action<FriendIslandGetIslandModel> onSuccess, Action onFailure)
	{
		throw new NotImplementedException();
	}

	public void SetIslandName(string name, string shopLevel, string extendFieldLevel)
	{
		throw new NotImplementedException();
	}

	public void ChangeIslandName(string name)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Sets fireworks of type typeId on the island for timeSec seconds.
	/// </summary>
	public void SetIslandDeco(int typeId, string timeSec, int option)
	{
		throw new NotImplementedException();
	}
	#endregion

	#region event currency
	public void SendEventCurrencyStatus(int eventId, int objectType, int count, int totalCount)
	{
		throw new NotImplementedException();
	}
	#endregion

	#region action logs
	public void sendLogData(string json)
	{
		throw new NotImplementedException();
	}

	public void sendPushStartActionLog()
	{
		throw new NotImplementedException();
	}

	public void sendGoBackgroundActionLog(int sessionSec)
	{
		throw new NotImplementedException();
	}

	public void sendUseMoneyActionLog(int coin, string itemName)
	{
		throw new NotImplementedException();
	}

	public void sendGetMoneyActionLog(int coin, string route, string eventName = null)
	{
		throw new NotImplementedException();
	}

	public void sendSkiptimeActionLog(string useRubyType, string itemName, string location, int count, string useRuby)
	{
		throw new NotImplementedException();
	}

	public void sendAddFacillityCountActionLog(string facilityName, int facilityCount, string useRuby)
	{
		throw new NotImplementedException();
	}

	public void sendGetEventCurrencyActionLog(int eventId, int count, EventCurrencyType type)
	{
		throw new NotImplementedException();
	}

	public void sendUseEventCurrencyActionLog(int eventId, int objectType, int count, int totalCount)
	{
		throw new NotImplementedException();
	}
	#endregion
}
