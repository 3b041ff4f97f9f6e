// Part of the game's server stand-in: the route table. Each request is a form POST with the device id ("deviceId");
// each answer a JSON object in the shape of the game's model class, with "errorCode" (0, or a number of the game's
// ErrorCode) and, on an error, "error": [messages].
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
	public class Request
	{
		public ServerState State;
		public UserState User;
		public NameValueCollection Form;

		public string this[string name] { get { return Form[name] ?? ""; } }

		public int Int(string name)
		{
			int value;
			return int.TryParse(this[name], out value) ? value : 0;
		}
	}

	public static class Routes
	{
		// numbers of the game's ErrorCode
		public const int ERR_UNKNOWN = 1001, ERR_INVALID_USER = 2003, ERR_USER_EMPTY_DEVICE_ID = 3001, ERR_USER_ALREADY_REGISTRY = 3004,
			ERR_SAVE_NO_USER_RECORD = 4006, ERR_USERAGE_EMPTY_BIRTH = 5001, ERR_USERAGE_INVALID_BIRTH = 5002, ERR_USERAGE_ALREADY_SET_BIRTH = 5003,
			ERR_GOLD_INVALID_TYPE = 6001, ERR_GOLD_LACK_GOLD = 6002,
			ERR_USERSETTING_EMPTY_PASSWORD = 14001, ERR_USERSETTING_ALREADY_SET_PASSWORD = 14002, ERR_USERSETTING_INPUT_CURRENT_PASSWORD = 14003,
			ERR_USERSETTING_INVALID_PASSWORD = 14004, ERR_USERSETTING_NOT_SAME_CURRENT_PASSWORD = 14005,
			ERR_FRIEND_ALREADY_FOLLOW = 18014, ERR_FRIEND_CAN_NOT_APPLY_OVER_MY_FOLLOW_MAX_COUNT = 18015,
			ERR_FRIENDISLAND_ALREADY_REGISTERED = 20004, ERR_FRIENDISLAND_ALREADY_LIKE = 20013;

		public const int PRESENT_RUBY = 1, PRESENT_COIN = 2, PRESENT_ITEM = 1000;

		/// The ways rubies are spent (the game's UseRubyType names and "buy_fishingrod").
		static readonly HashSet<string> RubyUseTypes = new HashSet<string>
		{
			"buy_money", "buy_animal", "buy_accessory", "buy_fishingrod", "extend_animalbox", "extend_facilitybox", "shopitem_decoparts",
			"shortage_material", "shortage_material_boat_repair", "shortage_orderitem", "shortage_tools", "shortage_explorertools",
			"skiptime_animal", "skiptime_building", "skiptime_crops", "skiptime_explorer", "skiptime_extendfield", "skiptime_fishery",
			"skiptime_fishingbait", "skiptime_fishingrod", "skiptime_flowers", "skiptime_fruit", "skiptime_goods", "skiptime_repair_boat",
			"skiptime_visitor", "skiptime_visitor_event",
		};

		public static readonly Dictionary<string, Func<Request, Dictionary<string, object>>> Table = new Dictionary<string, Func<Request, Dictionary<string, object>>>
		{
			// account
			{ "/register/createnyankoaccount", CreateAccount },
			{ "/register/authnyanko", AuthAccount },
			{ "/user/start", r => My(r.User) },
			{ "/user/my", r => My(r.User) },
			{ "/user/myext", r => Ok("userId", r.User.UserId, "likeCount", r.User.LikeCount, "friendCount", r.User.Follows.Count) },
			{ "/user/saveparam", r => { r.User.Level = r.Int("level"); r.User.Money = r.Int("money"); return Ok(); } },
			{ "/user/advanced", r => Ok("isNotOpen", false, "guestUser", r.User.Email == null ? null : Obj("userId", r.User.UserId)) },
			{ "/user/age", r => Ok("year", r.User.BirthYear, "month", r.User.BirthMonth) },
			{ "/user/updateage", UpdateAge },
			{ "/user/assettexturelist", r => Ok("downloadTextureList", r.State.Assets.Select(a => Obj("name", a.Key, "version", a.Value)).ToList()) },
			{ "/debug/errorcookie", r => Error(ERR_UNKNOWN, "The session cookie is not valid.") },

			// settings
			{ "/usersetting/setstopper", r => { r.User.Stopper = true; return Ok(); } },
			{ "/usersetting/resetstopper", r => { r.User.Stopper = false; return Ok(); } },
			{ "/usersetting/setpassword", SetPassword },
			{ "/usersetting/resetpassword", ResetPassword },
			{ "/usersetting/checkpassword", r => Ok("status", r.User.PurchasePassword != null && r["nowpassword"] == r.User.PurchasePassword ? "OK" : "NG") },

			// save data
			{ "/save/backup", r => { r.User.SaveData = r["data"]; return Ok(); } },
			{ "/save/errorbackuplog", r => { Log(r.User, "errorbackup " + r["msg"] + " " + r["data"]); return Ok(); } },

			// rubies
			{ "/ruby/use", UseRuby },
			{ "/ruby/add", r => { r.User.Ruby += Math.Max(0, r.Int("ruby")); return My(r.User); } },
			{ "/explorer/rubylottery", RubyLottery },

			// presents and rewards
			{ "/present/list", r => Ok("list", r.User.Presents.Select(PresentDetail).ToList(), "my", Obj("gold", r.User.Ruby)) },
			{ "/present/accept", AcceptPresents },
			{ "/loginbonus/start", LoginBonus },
			{ "/achievement/deposit", DepositAchievement },
			{ "/sns/facebookreward", FacebookReward },
			{ "/friendisland/catfood", Catfood },
			{ "/friendisland/funassyi", Funassyi },
			{ "/rockstar/param", r => Ok("maxStarNum", r.State.RockstarMaxCount, "interval", r.State.RockstarInterval) },
			{ "/server/parameter", r => Ok(r.State.EventParameters.SelectMany(p => new object[] { p.Key, p.Value }).ToArray()) },
			{ "/tutorial/skipnote", r => Ok("elements", r.State.TutorialSkips.Select(t => Obj("tutorialName", t.Key, "userIds", t.Value)).ToList()) },

			// friends
			{ "/friend/inviteinfo", InviteInfo },
			{ "/friend/onetimepass", OneTimePass },
			{ "/friend/invite", r => Invite(r, r.State.Users.FirstOrDefault(u => u.InviteCode == r["code"])) },
			{ "/friend/easyinvite", r => Invite(r, r.State.Users.FirstOrDefault(u => u.OneTimeCode == r["code"] && DateTime.UtcNow < u.OneTimeCodeEnd)) },
			{ "/friend/follow", r => Follow(r, r.User, r.State.FindById(r.Int("id"))) },
			{ "/friend/forcefollow", r => Follow(r, r.State.FindById(r.Int("id")), r.User) },
			{ "/friend/unfollow", r => { r.User.Follows.Remove(r.Int("id")); return Ok(); } },
			{ "/friend/remove", RemoveFriend },
			{ "/friend/like", Like },
			{ "/friend/list", r => Ok("my", Island(r.User), "myFireworks", Fireworks(r.User), "list", r.User.Follows.Select(r.State.FindById).Where(u => u != null).Select(Island).ToList()) },

			// islands
			{ "/friendisland/myisland", r => Ok("saveData", r.User.SaveData ?? "") },
			{ "/friendisland/getisland", GetIsland },
			{ "/island/setname", SetIslandName },
			{ "/island/changename", r => SetName(r) },
			{ "/island/setdeco", r => { r.User.FireworksType = r.Int("typeId"); r.User.FireworksSeconds = r.Int("time"); r.User.FireworksStart = DateTime.UtcNow; return Ok(); } },

			// logs
			{ "/log/send", r => { Log(r.User, "log " + r["data"]); return Ok(); } },
			{ "/log/action", r => { Log(r.User, "action " + string.Join("&", r.Form.AllKeys.Where(k => k != "deviceId").Select(k => k + "=" + r.Form[k]))); return Ok(); } },
			{ "/event/currencystatus", r => { Log(r.User, "eventcurrency " + r["eventId"] + " " + r["objectType"] + " " + r["count"] + "/" + r["total"]); return Ok(); } },
		};

		/// Pages the game shows in its web view (GET).
		public static readonly string[] PagePrefixes = { "/help/", "/news/", "/eventnews/", "/accessory/show" };

		#region answers
		/// A success answer: errorCode 0 and the given name/value pairs.
		public static Dictionary<string, object> Ok(params object[] pairs)
		{
			var answer = new Dictionary<string, object> { { "errorCode", 0 } };
			for (int i = 0; i + 1 < pairs.Length; i += 2) answer[(string)pairs[i]] = pairs[i + 1];
			return answer;
		}

		/// An object inside an answer: the given name/value pairs.
		static Dictionary<string, object> Obj(params object[] pairs)
		{
			var obj = new Dictionary<string, object>();
			for (int i = 0; i + 1 < pairs.Length; i += 2) obj[(string)pairs[i]] = pairs[i + 1];
			return obj;
		}

		public static Dictionary<string, object> Error(int code, string message, params object[] pairs)
		{
			var answer = Ok(pairs);
			answer["errorCode"] = code;
			answer["error"] = new[] { message };
			return answer;
		}

		static Dictionary<string, object> My(UserState user)
		{
			return Ok("userId", user.UserId, "gold", user.Ruby, "name", user.IslandName);
		}

		static Dictionary<string, object> PresentDetail(Present p)
		{
			// The list names the kind as PresentBoxDialog reads it; the accept maps keep the numbers.
			string type = p.Type == PRESENT_RUBY ? "gold" : p.Type == PRESENT_COIN ? "money" : "product";
			return Obj("id", p.Id, "type", type, "nm", p.Name, "count", p.Count.ToString(), "text", p.Text);
		}

		static void Log(UserState user, string line)
		{
			if (user.Logs.Count >= 1000) user.Logs.RemoveAt(0);
			user.Logs.Add(line);
		}
		#endregion

		#region account and settings
		static Dictionary<string, object> CreateAccount(Request r)
		{
			if (r["email"] == "" || r["password"] == "") return Error(ERR_UNKNOWN, "E-mail and password are needed.");
			if (r["password"] != r["confirmPassword"]) return Error(ERR_UNKNOWN, "The passwords differ.");
			if (r.State.Users.Any(u => u != r.User && u.Email == r["email"])) return Error(ERR_USER_ALREADY_REGISTRY, "This e-mail is already registered.");
			r.User.Email = r["email"];
			r.User.Password = r["password"];
			r.User.SecretQuestionType = r["secretQuestionType"];
			r.User.SecretQuestionAnswer = r["secretQuestionAnswer"];
			return Ok("userId", r.User.UserId);
		}

		static Dictionary<string, object> AuthAccount(Request r)
		{
			UserState account = r.State.Users.FirstOrDefault(u => u.Email != null && u.Email == r["email"] && u.Password == r["password"]);
			if (account == null) return Error(ERR_INVALID_USER, "E-mail or password is wrong.");
			r.State.LinkDevice(r["uniqueId"] != "" ? r["uniqueId"] : r["deviceId"], account);
			return Ok("userId", account.UserId);
		}

		static Dictionary<string, object> UpdateAge(Request r)
		{
			if (r.User.BirthYear != 0) return Error(ERR_USERAGE_ALREADY_SET_BIRTH, "The birthday is already set.");
			if (r["year"] == "" || r["month"] == "") return Error(ERR_USERAGE_EMPTY_BIRTH, "The birthday is empty.");
			int year = r.Int("year"), month = r.Int("month");
			if (year < 1900 || year > DateTime.UtcNow.Year || month < 1 || month > 12) return Error(ERR_USERAGE_INVALID_BIRTH, "The birthday is not valid.");
			r.User.BirthYear = year;
			r.User.BirthMonth = month;
			return Ok("year", year, "month", month);
		}

		static Dictionary<string, object> SetPassword(Request r)
		{
			if (r.User.PurchasePassword != null) return Error(ERR_USERSETTING_ALREADY_SET_PASSWORD, "A password is already set.");
			if (r["newpassword"] == "") return Error(ERR_USERSETTING_EMPTY_PASSWORD, "The password is empty.");
			if (r["newpassword"] != r["confirmpassword"]) return Error(ERR_USERSETTING_INVALID_PASSWORD, "The passwords differ.");
			r.User.PurchasePassword = r["newpassword"];
			return Ok();
		}

		static Dictionary<string, object> ResetPassword(Request r)
		{
			if (r["nowpassword"] == "") return Error(ERR_USERSETTING_INPUT_CURRENT_PASSWORD, "Enter the current password.");
			if (r["nowpassword"] != r.User.PurchasePassword) return Error(ERR_USERSETTING_NOT_SAME_CURRENT_PASSWORD, "The password is wrong.");
			r.User.PurchasePassword = null;
			return Ok();
		}
		#endregion

		#region rubies and presents
		/// Spends rubies; refused (ERR_GOLD_LACK_GOLD, with the balance) when the user has fewer.
		static Dictionary<string, object> UseRuby(Request r)
		{
			int ruby = r.Int("ruby");
			if (!RubyUseTypes.Contains(r["type"]) || ruby <= 0) return Error(ERR_GOLD_INVALID_TYPE, "Not a way to spend rubies.", "gold", r.User.Ruby);
			if (r.User.Ruby < ruby) return Error(ERR_GOLD_LACK_GOLD, "Not enough rubies.", "userId", r.User.UserId, "gold", r.User.Ruby);
			r.User.Ruby -= ruby;
			Log(r.User, "ruby " + r["type"] + " " + ruby + " " + r["item"] + (r["all"] == "1" ? " all" : ""));
			return My(r.User);
		}

		static Dictionary<string, object> RubyLottery(Request r)
		{
			bool win = r.State.NextDouble() < r.State.RubyLotteryRate;
			if (win) r.User.Ruby += r.State.RubyLotteryCount;
			return Ok("IS_WIN", win, "RUBY_COUNT", win ? r.State.RubyLotteryCount : 0);
		}

		/// Takes the presents of the ids (comma separated): rubies go to the balance (acceptedIds), coins and items
		/// are the game's to add (acceptClientIds).
		static Dictionary<string, object> AcceptPresents(Request r)
		{
			var ids = new HashSet<int>(r["ids"].Split(',').Select(s => { int id; return int.TryParse(s.Trim(), out id) ? id : -1; }));
			var accepted = new List<int>();
			var client = new List<int>();
			var acceptedNum = new Dictionary<int, int>();
			var clientNum = new Dictionary<int, int>();
			foreach (Present p in r.User.Presents.Where(p => ids.Contains(p.Id)).ToList())
			{
				r.User.Presents.Remove(p);
				if (p.Type == PRESENT_RUBY)
				{
					r.User.Ruby += p.Count;
					accepted.Add(p.Id);
					acceptedNum[p.Type] = (acceptedNum.ContainsKey(p.Type) ? acceptedNum[p.Type] : 0) + p.Count;
				}
				else
				{
					client.Add(p.Id);
					clientNum[p.Type] = (clientNum.ContainsKey(p.Type) ? clientNum[p.Type] : 0) + p.Count;
				}
			}
			return Ok("acceptList", Obj(
				"acceptedIds", accepted,
				"acceptClientIds", client,
				"typeAcceptedNumMap", acceptedNum.Select(n => Obj("type", n.Key, "num", n.Value)).ToList(),
				"typeAcceptClientNumMap", clientNum.Select(n => Obj("type", n.Key, "num", n.Value)).ToList(),
				"nextPresents", r.User.Presents.Select(PresentDetail).ToList()), "my", Obj("gold", r.User.Ruby));
		}

		/// The first request of a day after the account's first (or any, with debug=1) gives the day's bonus as a present.
		static Dictionary<string, object> LoginBonus(Request r)
		{
			DateTime today = DateTime.UtcNow.Date;
			bool isNew = r["debug"] == "1" || r.User.LastLoginBonus != today;
			if (isNew)
			{
				r.User.LoginDays = (r.User.LastLoginBonus == today.AddDays(-1) || r.User.LastLoginBonus == today) ? r.User.LoginDays + 1 : 1;
				r.User.LastLoginBonus = today;
				r.User.AddPresent(PRESENT_COIN, r.State.LoginBonusCoins, "Login bonus", "Login bonus, day " + r.User.LoginDays);
			}
			return Ok("isNew", isNew, "day", r.User.LoginDays, "type", PRESENT_COIN, "count", r.State.LoginBonusCoins);
		}

		/// An achievement's reward is given once; asking again answers success with no new present.
		static Dictionary<string, object> DepositAchievement(Request r)
		{
			if (r.User.AchievementRewards.Add(r.Int("id")))
			{
				r.User.AddPresent(PRESENT_RUBY, r.State.AchievementRubies, "Achievement", "Reward of achievement " + r.Int("id"));
			}
			return Ok();
		}

		static Dictionary<string, object> FacebookReward(Request r)
		{
			if (!r.User.FacebookRewarded)
			{
				r.User.FacebookRewarded = true;
				r.User.AddPresent(PRESENT_RUBY, r.State.FacebookRubies, "Facebook", "Thanks for visiting our page");
			}
			return Ok();
		}

		static Dictionary<string, object> Catfood(Request r)
		{
			r.User.CatfoodCount++;
			r.User.AddPresent(PRESENT_COIN, r.State.CatfoodCoins, "Cat food", "Found in a cat food can");
			return Ok("type", PRESENT_COIN, "count", r.State.CatfoodCoins);
		}

		/// The Funassyi visiting a friend's island gives its pears to the player's present box (the item's ObjectId as its name).
		static Dictionary<string, object> Funassyi(Request r)
		{
			r.User.FunassyiCount++;
			r.User.AddPresent(PRESENT_ITEM + r.State.FunassyiPearId, r.State.FunassyiPears, r.State.FunassyiPearId.ToString(), "From the Funassyi");
			return Ok();
		}
		#endregion

		#region friends and islands
		static Dictionary<string, object> InviteInfo(Request r)
		{
			return Ok("inviteCode", r.User.InviteCode, "inviteCount", r.User.InviteCount, "maxInviteCount", r.State.MaxInviteCount,
				"inviteRubyCount", r.State.InviteRubyCount, "alreadyInvite", r.User.InvitedBy != null, "existUserIsland", r.User.IslandName != "");
		}

		static Dictionary<string, object> OneTimePass(Request r)
		{
			r.User.OneTimeCode = r.State.NewCode(5, u => u.OneTimeCode);
			r.User.OneTimeCodeEnd = DateTime.UtcNow.AddSeconds(r.State.OneTimeCodeLifeTime);
			return Ok("inviteCode", r.User.OneTimeCode, "lifeTime", r.State.OneTimeCodeLifeTime);
		}

		/// The user enters the code of inviter: both follow each other and get rubies as presents (the inviter up to
		/// the most invites).
		static Dictionary<string, object> Invite(Request r, UserState inviter)
		{
			if (inviter == null || inviter == r.User) return Error(ERR_UNKNOWN, "The code is not valid.");
			if (r.User.InvitedBy != null) return Error(ERR_UNKNOWN, "A code was already entered.");
			r.User.InvitedBy = inviter.UserId;
			r.User.Follows.Add(inviter.UserId);
			inviter.Follows.Add(r.User.UserId);
			r.User.AddPresent(PRESENT_RUBY, r.State.InviteRubyCount, "Invite", "Invited by " + inviter.IslandName);
			if (inviter.InviteCount < r.State.MaxInviteCount)
			{
				inviter.InviteCount++;
				inviter.AddPresent(PRESENT_RUBY, r.State.InviteRubyCount, "Invite", "A friend entered your code");
			}
			return Ok();
		}

		static Dictionary<string, object> Follow(Request r, UserState follower, UserState target)
		{
			if (follower == null || target == null) return Error(ERR_INVALID_USER, "No such user.");
			if (follower == target) return Error(ERR_UNKNOWN, "That is your own island.");
			if (follower.Follows.Contains(target.UserId)) return Error(ERR_FRIEND_ALREADY_FOLLOW, "Already a friend.");
			if (follower.Follows.Count >= r.State.MaxFollowCount) return Error(ERR_FRIEND_CAN_NOT_APPLY_OVER_MY_FOLLOW_MAX_COUNT, "Too many friends.");
			follower.Follows.Add(target.UserId);
			return Ok();
		}

		static Dictionary<string, object> RemoveFriend(Request r)
		{
			UserState friend = r.State.FindById(r.Int("id"));
			r.User.Follows.Remove(r.Int("id"));
			if (friend != null) friend.Follows.Remove(r.User.UserId);
			return Ok();
		}

		static Dictionary<string, object> Like(Request r)
		{
			UserState target = r.State.FindById(r.Int("id"));
			if (target == null) return Error(ERR_INVALID_USER, "No such user.");
			if (!target.LikesToday.Add(r.User.UserId + "/" + DateTime.UtcNow.Date.ToString("yyyy-MM-dd"))) return Error(ERR_FRIENDISLAND_ALREADY_LIKE, "Already liked today.");
			target.LikeCount++;
			return Ok("likeCount", target.LikeCount);
		}

		/// An island of the friend list (FriendListInfoModel) and its fireworks (FireworksInfoModel, limit: seconds left).
		static Dictionary<string, object> Island(UserState u)
		{
			return Obj("friendDetail", Obj("userId", u.UserId, "name", u.IslandName, "likeCount", u.LikeCount, "lv", u.Level, "shopLv", u.ShopLevel, "extendFieldLv", u.ExtendFieldLevel, "address", ""));
		}

		static Dictionary<string, object> Fireworks(UserState u)
		{
			int left = (int)(u.FireworksStart.AddSeconds(u.FireworksSeconds) - DateTime.UtcNow).TotalSeconds;
			return Obj("on", left > 0, "typeId", u.FireworksType, "limit", Math.Max(left, 0));
		}

		static Dictionary<string, object> GetIsland(Request r)
		{
			UserState owner = r.State.FindById(r.Int("id"));
			if (owner == null) return Error(ERR_INVALID_USER, "No such user.");
			if (owner.SaveData == null) return Error(ERR_SAVE_NO_USER_RECORD, "This island has no saved data.");
			return Ok("saveData", owner.SaveData, "follow", r.User.Follows.Contains(owner.UserId),
				"like", owner.LikesToday.Contains(r.User.UserId + "/" + DateTime.UtcNow.Date.ToString("yyyy-MM-dd")));
		}

		static Dictionary<string, object> SetIslandName(Request r)
		{
			if (r.User.IslandName != "") return Error(ERR_FRIENDISLAND_ALREADY_REGISTERED, "The island is already registered.");
			r.User.ShopLevel = r.Int("shopLv");
			r.User.ExtendFieldLevel = r.Int("extendLv");
			return SetName(r);
		}

		static Dictionary<string, object> SetName(Request r)
		{
			if (r["name"].Trim() == "") return Error(ERR_UNKNOWN, "The name is empty.");
			r.User.IslandName = r["name"];
			return Ok("name", r.User.IslandName);
		}
		#endregion
	}
}
