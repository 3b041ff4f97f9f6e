// Part of the game's server stand-in: what the server keeps for one user (in memory only).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// A present waiting in the box. Type: 1 rubies (kept by the server), 2 coins, 1000 + ObjectId an item.
	/// </summary>
	public class Present
	{
		public int Id;
		public int Type;
		public int Count;
		public string Name;
		public string Text;
	}

	public class UserState
	{
		public int UserId;
		public string InviteCode;

		// account (advanced account: e-mail and password)
		public string Email;
		public string Password;
		public string SecretQuestionType;
		public string SecretQuestionAnswer;

		// island
		public string IslandName = "";
		public int ShopLevel;
		public int ExtendFieldLevel;
		public int Level;
		public long Money;
		/// The island's save data as the game backs it up (JSON text); null until the first backup.
		public string SaveData;
		public int FireworksType;
		public int FireworksSeconds;
		public DateTime FireworksStart;

		// rubies
		public int Ruby;

		// presents
		public List<Present> Presents = new List<Present>();

		// friends
		public int? InvitedBy;
		public int InviteCount;
		public string OneTimeCode;
		public DateTime OneTimeCodeEnd;
		public HashSet<int> Follows = new HashSet<int>();
		public int LikeCount;
		/// "likerId/date" of the likes given to this island, one a day per liker.
		public HashSet<string> LikesToday = new HashSet<string>();

		// settings
		public bool Stopper;
		public string PurchasePassword;
		public int BirthYear;
		public int BirthMonth;

		// rewards
		public HashSet<int> AchievementRewards = new HashSet<int>();
		public bool FacebookRewarded;
		/// The day the account is made counts as its first login: the first bonus comes on the next day.
		public DateTime LastLoginBonus = DateTime.UtcNow.Date;
		public int LoginDays;
		public int CatfoodCount;
		public int FunassyiCount;

		/// Action logs, log data, event currency reports and error backups, as received.
		public List<string> Logs = new List<string>();

		public Present AddPresent(int type, int count, string name, string text)
		{
			var present = new Present { Id = m_NextPresentId++, Type = type, Count = count, Name = name, Text = text };
			Presents.Add(present);
			return present;
		}

		int m_NextPresentId = 1;
	}
}
