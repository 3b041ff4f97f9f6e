using System;
using System.Collections.Generic;
using UnityEngine;
using Constants;
using ValraLix;

/// <summary>
/// The game's requests to its server: user data, rubies, presents, friends, island and action
/// logs. Each request answers through its callbacks. The failure callback gets transport errors
/// and answers with an error code; the player is told by the network error dialog unless the
/// request is silent (and, for transport errors, unless the caller gave a failure callback).
/// A scene object: sInstance is the one that woke last.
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
	public bool m_VisibleConnectingPanel = true;

	/// <summary>
	/// Set by WebRequestStart: from then on the ruby balance is kept fetched (see m_CheckingRubyFlag).
	/// </summary>
	private bool m_Started;

	private void Awake()
	{
		sInstance = this;
	}

	private void Update()
	{
		if (m_Started && !m_CheckingRubyFlag)
		{
			m_CheckingRubyFlag = true;
			GetUserData(null, null, true);
		}
	}

	public void WebRequestStart()
	{
		m_Started = true;
		m_CheckingRubyFlag = true;
		Send<UserMyModel>("/user/start", null, TakeUser, null, true);
	}

	/// <summary>
	/// Sends api; a success answer goes to onSuccess, an error answer (after the error dialog unless
	/// silent) and a transport failure go to onFailure.
	/// </summary>
	private void Send<T>(string api, string[] postParams, Action<T> onSuccess, Action onFailure, bool silent) where T : ErrorResponseModel
	{
		Singleton<HTTPRequest2>.I.RequestAPI<T>(api, postParams, delegate(T result)
		{
			if (result.IsError())
			{
				Debug.LogWarning("[WebRequest] " + api + ": " + result.GetErrorNumber() + " " + result.GetErrorMessage());
				if (onFailure != null)
				{
					onFailure();
				}
				if (!silent)
				{
					UIController.OpenNetworkErrorDialog(result.error);
				}
				return;
			}
			if (onSuccess != null)
			{
				onSuccess(result);
			}
		}, onFailure, null, silent || onFailure != null);
	}

	#region user
	/// <summary>
	/// Takes the user id and the ruby balance the server keeps.
	/// </summary>
	private void TakeUser(UserMyModel user)
	{
		PlayerController.SetUserId(user.userId);
		TakeRuby(user.gold);
	}

	private void TakeRuby(int gold)
	{
		PlayerController.UpdateRuby(gold);
	}

	public void GetUserData(Action onSuccess, Action onFailure, bool silent)
	{
		Send<UserMyModel>("/user/my", null, delegate(UserMyModel result)
		{
			TakeUser(result);
			if (onSuccess != null)
			{
				onSuccess();
			}
		}, delegate
		{
			// -1 marks the balance unknown ("---" on the counter).
			TakeRuby(-1);
			if (onFailure != null)
			{
				onFailure();
			}
		}, silent);
	}

	public void SaveUserParamater()
	{
		Send<EmptyModel>("/user/saveparam", HTTP.MakePostParams2("level", PlayerController.GetLevel().ToString(), "money", PlayerController.GetMoney().ToString()), null, null, true);
	}

	public void GetUserAge(Action<UserAgeMyModel> onSuccess, Action onFailure)
	{
		Send<UserAgeMyModel>("/user/age", null, onSuccess, onFailure, false);
	}

	public void UpdateUserAge(int year, int month, Action<UserAgeUpdateBirthdayModel> onSuccess, Action onFailure)
	{
		Send<UserAgeUpdateBirthdayModel>("/user/updateage", HTTP.MakePostParams2("year", year.ToString(), "month", month.ToString()), onSuccess, onFailure, false);
	}

	public void GetAdvancedStatus(Action<AdvancedModel> onSuccess, bool silent)
	{
		Send<AdvancedModel>("/user/advanced", null, onSuccess, null, silent);
	}

	/// <summary>
	/// The day's login bonus ("1" asks for it even when it was given today): on a new bonus the
	/// bonus dialog opens and the present box, which holds the bonus, is fetched again.
	/// </summary>
	public void StartLoginBonus(string debugBonus, bool isResume)
	{
		Send<LoginBonusModel>("/loginbonus/start", HTTP.MakePostParams2("debug", debugBonus, "resume", isResume ? "1" : "0"), delegate(LoginBonusModel result)
		{
			if (result.isNew)
			{
				UIController.OpenDialog("DialogLoginBonus");
				GetPresentList();
			}
		}, null, true);
	}

	public void GetTutorialSkipNote(Action<TutorialSkipNoteRecvModel> onSuccess, Action onFailure)
	{
		Send<TutorialSkipNoteRecvModel>("/tutorial/skipnote", null, onSuccess, onFailure, true);
	}

	public void GetRockstarParam(Action<RockstarMasterModel> onSuccess, Action onFailure)
	{
		Send<RockstarMasterModel>("/rockstar/param", null, onSuccess, onFailure, true);
	}

	/// <summary>
	/// Debug: a request the server refuses, to see the error path.
	/// </summary>
	public void ErrorCookie()
	{
		Send<EmptyModel>("/debug/errorcookie", null, null, null, false);
	}
	#endregion

	#region ruby
	/// <summary>
	/// Spends rubyCount rubies for useRubyType; isSkipAll marks a skip of every waiting time.
	/// The server spends them, or refuses when the balance is short (the shortage caution opens).
	/// The caller that asked hears the result: AccessorySpeechDialog (buy_accessory), ShopDialog
	/// (buy_animal, buy_fishingrod), TouchController (extend_animalbox, shopitem_decoparts), else the
	/// UseRubyDialog set up for that use.
	/// </summary>
	public void CheckRuby(string useRubyType, string rubyCount, ItemList item, bool isSkipAll = false)
	{
		string[] postParams = HTTP.MakePostParams2("type", useRubyType, "ruby", rubyCount, "item", item.ToString(), "all", isSkipAll ? "1" : "0");
		Singleton<HTTPRequest2>.I.RequestAPI<UserMyModel>("/ruby/use", postParams, delegate(UserMyModel result)
		{
			if (result.IsError())
			{
				CheckRubyFailed(useRubyType);
				if (result.GetErrorCode() == ErrorCode.ERR_GOLD_LACK_GOLD)
				{
					// The refusal carries the balance: the shortage is the price less it.
					TakeRuby(result.gold);
					int price;
					int.TryParse(rubyCount, out price);
					Dictionary<string, int> data = new Dictionary<string, int>();
					data.Add("LostRuby", Mathf.Abs(price - result.gold));
					UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_RUBY, data);
				}
				else
				{
					UIController.OpenNetworkErrorDialog(result.error);
				}
				return;
			}
			TakeRuby(result.gold);
			CheckRubySucceeded(useRubyType, rubyCount, item, isSkipAll);
		}, delegate
		{
			CheckRubyFailed(useRubyType);
		}, null, false);
	}

	private void CheckRubySucceeded(string useRubyType, string rubyCount, ItemList item, bool isSkipAll)
	{
		switch (useRubyType)
		{
		case "buy_accessory":
			AccessorySpeechDialog accessory = UIController.GetDialog<AccessorySpeechDialog>("DialogAccessorySpeech");
			if (accessory != null)
			{
				accessory.OnSuccessCheckRuby();
			}
			break;
		case "buy_animal":
		case "buy_fishingrod":
			if (ShopDialog.sInstance != null)
			{
				ShopDialog.sInstance.UseRubyResult(item);
			}
			break;
		case "extend_animalbox":
		case "shopitem_decoparts":
			if (TouchController.sInstance != null)
			{
				TouchController.sInstance.PurchaseRubyResult();
			}
			break;
		default:
			UseRubyDialog useRuby = GetUseRubyDialog(useRubyType);
			if (useRuby != null)
			{
				// Logged first: the result closes the dialog, which forgets its targets.
				useRuby.SendSkipTImeActionLog(isSkipAll, rubyCount);
				useRuby.UseRubyResult(isSkipAll);
			}
			break;
		}
	}

	private void CheckRubyFailed(string useRubyType)
	{
		switch (useRubyType)
		{
		case "buy_accessory":
			AccessorySpeechDialog accessory = UIController.GetDialog<AccessorySpeechDialog>("DialogAccessorySpeech");
			if (accessory != null)
			{
				accessory.OnFailedCheckRuby();
			}
			break;
		case "buy_animal":
		case "buy_fishingrod":
			break;
		case "extend_animalbox":
		case "shopitem_decoparts":
			if (TouchController.sInstance != null)
			{
				TouchController.sInstance.PurchaseRubyFailure();
			}
			break;
		default:
			UseRubyDialog useRuby = GetUseRubyDialog(useRubyType);
			if (useRuby != null)
			{
				useRuby.ResetDoubleTouch();
			}
			break;
		}
	}

	/// <summary>
	/// The ruby dialog when it was set up for this use (a debug spend has none).
	/// </summary>
	private UseRubyDialog GetUseRubyDialog(string useRubyType)
	{
		if (UIController.sInstance == null)
		{
			return null;
		}
		UseRubyDialog dialog = UIController.GetDialog<UseRubyDialog>("DialogUseRuby");
		return (dialog != null && dialog.m_UseRubyType.ToString() == useRubyType) ? dialog : null;
	}

	/// <summary>
	/// Debug: adds rubies on the server.
	/// </summary>
	public void AddRuby(string rubyCount, bool silent)
	{
		Send<UserMyModel>("/ruby/add", HTTP.MakePostParams2("ruby", rubyCount), TakeUser, null, silent);
	}
	#endregion

	#region presents and rewards
	/// <summary>
	/// The present list also refreshes the present icon (own island) and the present box.
	/// </summary>
	public void GetPresentList(Action<PresentListModel> onSuccess = null, Action onFailure = null)
	{
		Send<PresentListModel>("/present/list", null, delegate(PresentListModel result)
		{
			if (UIController.sInstance != null)
			{
				if (!FriendIslandController.In())
				{
					UIController.SetPresentIconVisibility(result.list != null && result.list.Count > 0);
				}
				PresentBoxDialog box = UIController.GetDialog<PresentBoxDialog>("DialogPresentBox");
				if (box != null)
				{
					box.SetPresentInfo(result);
				}
			}
			if (onSuccess != null)
			{
				onSuccess(result);
			}
		}, onFailure, false);
	}

	/// <summary>
	/// ids: one present id, or several joined by commas.
	/// </summary>
	public void AcceptPresent(string ids, Action<PresentListModel> onSuccess)
	{
		Send<PresentListModel>("/present/accept", HTTP.MakePostParams2("ids", ids), onSuccess, null, false);
	}

	public void DepositAchievemntReward(int popId, Action<DepositAchievementModel> onSuccess, Action onFailure)
	{
		Send<DepositAchievementModel>("/achievement/deposit", HTTP.MakePostParams2("id", popId.ToString()), onSuccess, onFailure, true);
	}

	public void GetCatfoodItem(Action<CatfoodGetItemModel> onSuccess, Action onFailure)
	{
		Send<CatfoodGetItemModel>("/friendisland/catfood", HTTP.MakePostParams2("id", FriendIslandController.GetFriendUserId().ToString()), onSuccess, onFailure, false);
	}

	public void GetFunassyiItem(Action<EmptyModel> onSuccess, Action onFailure)
	{
		Send<EmptyModel>("/friendisland/funassyi", HTTP.MakePostParams2("id", FriendIslandController.GetFriendUserId().ToString()), onSuccess, onFailure, false);
	}

	/// <summary>
	/// The reward for visiting the Facebook page arrives in the present box.
	/// </summary>
	public void FacebookReward()
	{
		Send<EmptyModel>("/sns/facebookreward", null, delegate(EmptyModel result)
		{
			GetPresentList();
		}, null, true);
	}
	#endregion

	#region friends
	public void GetFriendInviteInfo(Action<FriendInviteInfoModel> onSuccess)
	{
		Send<FriendInviteInfoModel>("/friend/inviteinfo", null, onSuccess, null, false);
	}

	public void GetOneTimePassInfo(Action<OneTimePassInfoModel> onSuccess)
	{
		Send<OneTimePassInfoModel>("/friend/onetimepass", null, onSuccess, null, false);
	}

	public void FriendInvite(string inviteCode, Action onSuccess, Action onFailure)
	{
		Send<EmptyModel>("/friend/invite", HTTP.MakePostParams2("code", inviteCode), delegate(EmptyModel result)
		{
			onSuccess();
		}, onFailure, false);
	}

	public void FriendEasyInvite(string inviteCode, Action onSuccess, Action onFailure)
	{
		Send<EmptyModel>("/friend/easyinvite", HTTP.MakePostParams2("code", inviteCode), delegate(EmptyModel result)
		{
			onSuccess();
		}, onFailure, false);
	}

	public void FriendFollow(int userId, Action<FriendFollowModel> onSuccess)
	{
		Send<FriendFollowModel>("/friend/follow", HTTP.MakePostParams2("id", userId.ToString()), onSuccess, null, false);
	}

	/// <summary>
	/// Debug: the user userId follows this player. onError gets an answer with an error code.
	/// </summary>
	public void FriendForceFollow(int userId, Action<FriendFollowModel> onSuccess, Action<FriendFollowModel> onError, Action onFailure)
	{
		Singleton<HTTPRequest2>.I.RequestAPI<FriendFollowModel>("/friend/forcefollow", HTTP.MakePostParams2("id", userId.ToString()), delegate(FriendFollowModel result)
		{
			Action<FriendFollowModel> callback = result.IsError() ? onError : onSuccess;
			if (callback != null)
			{
				callback(result);
			}
		}, onFailure, null, onFailure != null);
	}

	public void FriendUnfollow(int userId, Action<FriendFollowModel> onSuccess)
	{
		Send<FriendFollowModel>("/friend/unfollow", HTTP.MakePostParams2("id", userId.ToString()), onSuccess, null, false);
	}

	public void FriendRemove(int userId, Action<FriendFollowModel> onSuccess, Action onFailure)
	{
		Send<FriendFollowModel>("/friend/remove", HTTP.MakePostParams2("id", userId.ToString()), onSuccess, onFailure, false);
	}

	public void AddLikeCount(int userId, Action onSuccess)
	{
		Send<FriendLikeModel>("/friend/like", HTTP.MakePostParams2("id", userId.ToString()), delegate(FriendLikeModel result)
		{
			FriendIslandController.FriendIslandDetail.likeCount = result.likeCount;
			onSuccess();
		}, null, false);
	}
	#endregion

	#region island
	public void GetMyIsland(Action<FriendIslandGetIslandModel> onSuccess, Action onFailure, bool silent)
	{
		Send<FriendIslandGetIslandModel>("/friendisland/myisland", null, onSuccess, onFailure, silent);
	}

	public void GetFriendIslandData(int userId, Action<FriendIslandGetIslandModel> onSuccess, Action onFailure)
	{
		Send<FriendIslandGetIslandModel>("/friendisland/getisland", HTTP.MakePostParams2("id", userId.ToString()), onSuccess, onFailure, false);
	}

	/// <summary>
	/// Registers the island's name; on success the name dialog takes it and closes.
	/// </summary>
	public void SetIslandName(string name, string shopLevel, string extendFieldLevel)
	{
		Send<EmptyModel>("/island/setname", HTTP.MakePostParams2("name", name, "shopLv", shopLevel, "extendLv", extendFieldLevel), delegate(EmptyModel result)
		{
			StartCoroutine(UpdateIslandNameDialog.OnSuccessUpdateIslandName());
		}, null, false);
	}

	public void ChangeIslandName(string name)
	{
		Send<EmptyModel>("/island/changename", HTTP.MakePostParams2("name", name), delegate(EmptyModel result)
		{
			StartCoroutine(UpdateIslandNameDialog.OnSuccessUpdateIslandName());
		}, null, false);
	}

	/// <summary>
	/// Sets fireworks of type typeId on the island for timeSec seconds; the fireworks dialog pays and
	/// closes on success, and closes on failure.
	/// </summary>
	public void SetIslandDeco(int typeId, string timeSec, int option)
	{
		Send<EmptyModel>("/island/setdeco", HTTP.MakePostParams2("typeId", typeId.ToString(), "time", timeSec, "option", option.ToString()), delegate(EmptyModel result)
		{
			StartCoroutine(PreviewIslandDeco.OnSuccessSetIslandDeco());
		}, delegate
		{
			StartCoroutine(PreviewIslandDeco.OnFailedSetIslandDeco());
		}, false);
	}
	#endregion

	#region event currency
	public void SendEventCurrencyStatus(int eventId, int objectType, int count, int totalCount)
	{
		Send<EmptyModel>("/event/currencystatus", HTTP.MakePostParams2("eventId", eventId.ToString(), "objectType", objectType.ToString(), "count", count.ToString(), "total", totalCount.ToString()), null, null, true);
	}
	#endregion

	#region action logs
	/// <summary>
	/// json: a JSON array of LogController.GenerateLogDataJson entries.
	/// </summary>
	public void sendLogData(string json)
	{
		Send<EmptyModel>("/log/send", HTTP.MakePostParams2("data", json), null, null, true);
	}

	private void SendActionLog(params string[] nameValues)
	{
		Send<EmptyModel>("/log/action", HTTP.MakePostParams2(nameValues), null, null, true);
	}

	public void sendPushStartActionLog()
	{
		SendActionLog("action", "push_start");
	}

	public void sendGoBackgroundActionLog(int sessionSec)
	{
		SendActionLog("action", "go_background", "seconds", sessionSec.ToString());
	}

	public void sendUseMoneyActionLog(int coin, string itemName)
	{
		SendActionLog("action", "use_money", "coin", coin.ToString(), "item", itemName);
	}

	public void sendGetMoneyActionLog(int coin, string route, string eventName = null)
	{
		SendActionLog("action", "get_money", "coin", coin.ToString(), "route", route, "event", eventName ?? "none");
	}

	public void sendSkiptimeActionLog(string useRubyType, string itemName, string location, int count, string useRuby)
	{
		SendActionLog("action", "skiptime", "type", useRubyType, "item", itemName, "location", location, "count", count.ToString(), "ruby", useRuby);
	}

	public void sendAddFacillityCountActionLog(string facilityName, int facilityCount, string useRuby)
	{
		SendActionLog("action", "add_facility_count", "facility", facilityName, "count", facilityCount.ToString(), "ruby", useRuby);
	}

	public void sendGetEventCurrencyActionLog(int eventId, int count, EventCurrencyType type)
	{
		SendActionLog("action", "get_event_currency", "eventId", eventId.ToString(), "count", count.ToString(), "from", type.ToString());
	}

	public void sendUseEventCurrencyActionLog(int eventId, int objectType, int count, int totalCount)
	{
		SendActionLog("action", "use_event_currency", "eventId", eventId.ToString(), "objectType", objectType.ToString(), "count", count.ToString(), "total", totalCount.ToString());
	}
	#endregion
}
