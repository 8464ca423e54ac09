// Stand-in game server, social area (stands in for the real server's profile, friends, missions,
// support, guide, lucky-spin, ghép chữ and art-bundle services): game stats and match history, user stat,
// profile and password changes, account linking, friends, missions and their rewards, support
// tickets, guide, rank rewards, lucky spin, ghép chữ, bundle list, daily gold and level up, from
// Data/social*.txt and the state they change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
	public class Mission
	{
		public int id, type, done, needed;
		public string name, des, icon;
		public long gold, gem;
	}

	public class Ticket
	{
		public int userId, id, unread;
		public string title, date, time;
		public List<string> messages;
	}

	public class SocialData
	{
		public readonly List<string[]> settings = Server.Records("social");
		public readonly List<string[]> stats = Server.Records("social_stats");
		public readonly List<string[]> history = Server.Records("social_history");
		public readonly List<int[]> friends = Server.Records("social_friends").Select(f => new[] { int.Parse(f[0]), int.Parse(f[1]) }).ToList();
		public readonly List<Mission> missions = Server.Records("social_missions").Select(f => new Mission {
			id = int.Parse(f[0]), type = int.Parse(f[1]), name = f[2], des = f[3], icon = f[4], done = int.Parse(f[5]),
			needed = int.Parse(f[6]), gold = long.Parse(f[7]), gem = long.Parse(f[8]) }).ToList();
		/// <summary>"user:mission" of the rewards taken.</summary>
		public readonly HashSet<string> claimed = new HashSet<string>();
		public readonly List<Ticket> tickets = Server.Records("social_support").Select(f => new Ticket {
			userId = int.Parse(f[0]), id = int.Parse(f[1]), title = f[2], date = f[3], time = f[4], messages = f[5].Split('#').ToList() }).ToList();
		public readonly Dictionary<int, DateTime> lastTicket = new Dictionary<int, DateTime>();
		public readonly List<long> slots = Server.Lines("social_lucky").Select(long.Parse).ToList();
		public readonly Dictionary<int, int> freeSpins = new Dictionary<int, int>();
		public readonly Dictionary<int, int[]> letters = Server.Records("social_ghepchu").ToDictionary(f => int.Parse(f[0]), f => f[1].Split('#').Select(int.Parse).ToArray());
		public readonly HashSet<int> dailyGiven = new HashSet<int>();

		public string[] Setting(string key) { return settings.First(f => f[0] == key); }
	}

	public partial class Session
	{
		static readonly ConditionalWeakTable<Server, SocialData> socialData = new ConditionalWeakTable<Server, SocialData>();
		/// <summary>A ghép chữ letter is given once a session, on the first look at the event.</summary>
		bool gotLetter;

		public SocialData Social { get { return socialData.GetValue(server, s => new SocialData()); } }

		long SocialValue(string key) { return long.Parse(Social.Setting(key)[1]); }

		/// <summary>46: the user's stats, one per game.</summary>
		[On((int)MsgId.C_USER_GAME_STAT)]
		void GameStats(Request r)
		{
			Writer w = new Writer();
			w.Array(Social.stats.Where(f => int.Parse(f[0]) == user.id).ToList(), f => w.UserGameStat(f[1], int.Parse(f[2]), int.Parse(f[3]), long.Parse(f[4])));
			Send(46, w.ToArray());
		}

		/// <summary>game: 1050 with the game and the user's logs of it.</summary>
		[On((int)MsgId.C_HISTORY_GAME)]
		void GameHistory(Request r)
		{
			string game = r.String();
			Writer w = new Writer().String(game);
			w.Array(Social.history.Where(f => int.Parse(f[0]) == user.id && f[1] == game).ToList(), f => w.MatchLog(f[2], f[3]));
			Send(1050, w.ToArray());
		}

		/// <summary>user id: 35 with the totals of the user's game stats; nothing for an unknown id.</summary>
		[On((int)MsgId.C_GET_USER_STAT)]
		void UserStat(Request r)
		{
			Account a = server.User(r.Int());
			if (a == null) return;
			List<string[]> mine = Social.stats.Where(f => int.Parse(f[0]) == a.id).ToList();
			Send(35, new Writer().UserStat(a, mine.Sum(f => int.Parse(f[2])), mine.Sum(f => int.Parse(f[3]))).ToArray());
		}

		/// <summary>status, gender, phone: saved; 42 answers.</summary>
		[On((int)MsgId.C_UPDATE_USER_INFO)]
		void UpdateInfo(Request r)
		{
			user.status = r.String();
			user.gender = r.Int();
			user.phone = r.String();
			Send(42, new byte[0]);
		}

		/// <summary>old, new password: 10012 1 when the old one is right and the new one not empty (the
		/// new one is set), else 0.</summary>
		[On((int)MsgId.C_CHANGE_PASS)]
		void ChangePassword(Request r)
		{
			string old = r.String();
			string pass = r.String();
			bool ok = !user.guest && user.password == old && pass != "";
			if (ok) user.password = pass;
			Send(10012, new Writer().Int(ok ? 1 : 0).ToArray());
		}

		/// <summary>type, openId, name, avatar, username, password. Only a guest links, only to an
		/// account (type 3), else 10011. A free username: 10007 empty (confirm); a taken one with its
		/// password: 10008 with that account; with a wrong password: 10013.</summary>
		[On((int)MsgId.C_REQUEST_LINK)]
		void Link(Request r)
		{
			int type = r.Int();
			r.String();
			r.String();
			r.String();
			string username = r.String();
			string password = r.String();
			if (!user.guest || type != TYPE_ACCOUNT) {
				Send(10011, new Writer().String(user.guest ? "Hình thức liên kết này không được hỗ trợ" : "Tài khoản đã được liên kết").ToArray());
				return;
			}
			Account other = server.Users.FirstOrDefault(u => !u.guest && u.username == username);
			if (other == null) Send(10007, new byte[0]);
			else if (other.password != password) Send(10013, new Writer().String("Mật khẩu tài khoản liên kết không đúng").ToArray());
			else Send(10008, new Writer().User(other).ToArray());
		}

		/// <summary>user id, type, openId, name, avatar, username, password. This user's id: the guest
		/// becomes the account (a taken or short name: 10013), with the link bonus (56, 50). Another
		/// account's id with its password: the session moves to it. 10007 with the user.</summary>
		[On((int)MsgId.C_REQUEST_LINK_CHOSE)]
		void LinkChose(Request r)
		{
			int id = r.Int();
			r.Int();
			r.String();
			r.String();
			r.String();
			string username = r.String().Trim();
			string password = r.String();
			if (id == user.id) {
				if (username.Length < 3 || password.Length < 3 || server.Users.Any(u => u.username == username)) {
					Send(10013, new Writer().String("Tên tài khoản không hợp lệ hoặc đã có người dùng").ToArray());
					return;
				}
				user.username = username;
				user.password = password;
				user.guest = false;
				long bonus = SocialValue("link.bonus");
				user.gold += bonus;
				Send(10007, new Writer().User(user).ToArray());
				Send(56, new Writer().Int((int)bonus).ToArray());
			} else {
				Account other = server.User(id);
				if (other == null || other.guest || other.username != username || other.password != password) {
					Send(10013, new Writer().String("Mật khẩu tài khoản liên kết không đúng").ToArray());
					return;
				}
				user = other;
				server.SignedIn.Add(other.id);
				Send(10007, new Writer().User(other).ToArray());
			}
			SendBalance();
		}

		bool Friends(int a, int b) { return Social.friends.Any(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a)); }

		void SendFriends()
		{
			List<Account> list = server.Users.Where(u => Friends(user.id, u.id)).ToList();
			Writer w = new Writer();
			w.Array(list, a => w.UserInfoModel(a));
			Send(63, w.ToArray());
		}

		[On((int)MsgId.C_USER_FRIEND)]
		void FriendList(Request r)
		{
			SendFriends();
		}

		/// <summary>user id: a request in that user's mail, one at most (61 answers), or SHOW_ALERT 0 when
		/// there is no such other user or they are friends already.</summary>
		[On((int)MsgId.C_ADD_FRIEND)]
		void AddFriend(Request r)
		{
			Account a = server.User(r.Int());
			if (a == null || a == user || Friends(user.id, a.id)) {
				Alert(0, a == null || a == user ? "Không tìm thấy người chơi" : "Hai bạn đã là bạn bè");
				return;
			}
			if (!Box.requests.Any(f => f.userId == a.id && f.id == user.id))
				Box.requests.Add(new FriendRequest { userId = a.id, id = user.id, name = user.name, avatarUrl = user.avatarUrl });
			Send(61, new byte[0]);
		}

		/// <summary>user id: no longer friends; 63 with the list left.</summary>
		[On((int)MsgId.C_REMOVE_FRIEND)]
		void RemoveFriend(Request r)
		{
			int id = r.Int();
			Social.friends.RemoveAll(p => (p[0] == user.id && p[1] == id) || (p[0] == id && p[1] == user.id));
			SendFriends();
		}

		bool Claimed(Mission m) { return Social.claimed.Contains(user.id + ":" + m.id); }

		/// <summary>The reward as MissionItem reads it: [{"itemId":..,"amount":..}] (2 chips, 1 rubies).</summary>
		static string GiftJson(Mission m)
		{
			List<string> items = new List<string>();
			if (m.gold > 0) items.Add("{\"itemId\":\"2\",\"amount\":\"" + m.gold + "\"}");
			if (m.gem > 0) items.Add("{\"itemId\":\"1\",\"amount\":\"" + m.gem + "\"}");
			return "[" + string.Join(",", items) + "]";
		}

		/// <summary>10100: tick 1 when done, reward 1 when its reward is taken.</summary>
		[On((int)MsgId.C_GET_LIST_MISSION)]
		void MissionList(Request r)
		{
			Writer w = new Writer();
			w.Array(Social.missions, m => w.UserMission(m.id, m.type, m.name, m.des, m.icon, m.done, m.needed, m.done >= m.needed ? 1 : 0, Claimed(m) ? 1 : 0, GiftJson(m)));
			Send(10100, w.ToArray());
		}

		/// <summary>mission id: a done mission's reward, once: 10101 1 and the id, 50; the mission's
		/// experience may lift the level (47, a second later). Else 10101 0.</summary>
		[On((int)MsgId.C_GET_REWARD_MISSION)]
		void MissionReward(Request r)
		{
			int id = r.Int();
			Mission m = Social.missions.FirstOrDefault(x => x.id == id);
			if (m == null || m.done < m.needed || Claimed(m)) {
				Send(10101, new Writer().Int(0).ToArray());
				return;
			}
			Social.claimed.Add(user.id + ":" + m.id);
			user.gold += m.gold;
			user.gem += m.gem;
			Send(10101, new Writer().Int(1).Int(id).ToArray());
			SendBalance();
			user.percenExp += (int)SocialValue("mission.exp");
			if (user.percenExp < 100) return;
			user.level += user.percenExp / 100;
			user.percenExp %= 100;
			server.Later(1000, () => Send(47, new Writer().Int(user.level).Int(user.percenExp).ToArray()));
		}

		List<Ticket> MyTickets { get { return Social.tickets.Where(t => t.userId == user.id).ToList(); } }

		[On((int)MsgId.C_SUPORT_LIST)]
		void SupportList(Request r)
		{
			Writer w = new Writer();
			w.Array(MyTickets, t => w.Support(t.id, t.title, 0, t.messages.Last(), t.date, t.time, t.unread));
			Send(10400, w.ToArray());
		}

		/// <summary>title, phone, content: a new ticket (10401 1 and its id), but not twice within 5
		/// minutes (10401 0).</summary>
		[On((int)MsgId.C_CREATE_SUPORT)]
		void CreateSupport(Request r)
		{
			string title = r.String();
			r.String();
			string content = r.String();
			DateTime last;
			if (Social.lastTicket.TryGetValue(user.id, out last) && DateTime.Now - last < TimeSpan.FromMinutes(5)) {
				Send(10401, new Writer().Int(0).ToArray());
				return;
			}
			Social.lastTicket[user.id] = DateTime.Now;
			Ticket t = new Ticket { userId = user.id, id = Social.tickets.Select(x => x.id).DefaultIfEmpty(0).Max() + 1, title = title,
				date = DateTime.Now.ToString("dd/MM/yyyy"), time = DateTime.Now.ToString("HH:mm"), messages = new List<string> { "Bạn: " + content } };
			Social.tickets.Add(t);
			Send(10401, new Writer().Int(1).Int(t.id).ToArray());
		}

		/// <summary>ticket id: 10403 1 and its messages (now read), then 10204 with the tickets whose
		/// answers are still unread; 10403 0 for a ticket not the user's.</summary>
		[On((int)MsgId.C_SUPORT_MESSAGE_VIEW)]
		void SupportView(Request r)
		{
			int id = r.Int();
			Ticket t = MyTickets.FirstOrDefault(x => x.id == id);
			if (t == null) {
				Send(10403, new Writer().Int(0).ToArray());
				return;
			}
			t.unread = 0;
			Send(10403, new Writer().Int(1).Strings(t.messages).ToArray());
			Send(10204, new Writer().Int(MyTickets.Count(x => x.unread > 0)).ToArray());
		}

		/// <summary>ticket id, text: added (10402 1); a second later the staff's answer (10404), unread
		/// until the ticket is viewed (10204); 10402 0 for a ticket not the user's.</summary>
		[On((int)MsgId.C_SUPORT_MESSAGE)]
		void SupportMessage(Request r)
		{
			int id = r.Int();
			string content = r.String();
			Ticket t = MyTickets.FirstOrDefault(x => x.id == id);
			if (t == null) {
				Send(10402, new Writer().Int(0).ToArray());
				return;
			}
			t.messages.Add("Bạn: " + content);
			Send(10402, new Writer().Int(1).ToArray());
			string reply = Social.Setting("support.reply")[1];
			server.Later(1000, () => {
				t.messages.Add(reply);
				t.unread++;
				Send(10404, new Writer().Int(t.id).String(reply).ToArray());
				Send(10204, new Writer().Int(MyTickets.Count(x => x.unread > 0)).ToArray());
			});
		}

		[On((int)MsgId.C_GUIDE)]
		void GuideList(Request r)
		{
			Writer w = new Writer();
			w.Array(Server.Records("social_guide"), f => w.Guide(int.Parse(f[0]), f[1], f[2]));
			Send(64, w.ToArray());
		}

		[On((int)MsgId.C_RANK_REWARD)]
		void RankReward(Request r)
		{
			Writer w = new Writer();
			w.Array(Server.Records("social_rankreward"), f => w.ConfigRankReward(int.Parse(f[0]), int.Parse(f[1]), f[2]));
			Send(65, w.ToArray());
		}

		int FreeSpins
		{
			get { int n; return Social.freeSpins.TryGetValue(user.id, out n) ? n : (int)SocialValue("lucky.free"); }
			set { Social.freeSpins[user.id] = value; }
		}

		/// <summary>10500: the free spins left.</summary>
		[On((int)MsgId.C_EVENT_PIGGY_LIST)]
		void LuckyList(Request r)
		{
			Send(10500, new Writer().Int(FreeSpins).ToArray());
		}

		/// <summary>A free spin, else one paid at the config's luckyspin.ticket.price (10501 0 when the
		/// chips are short): a random slot's chips are won; 10501 1 and the slot, then 50.</summary>
		[On((int)MsgId.C_EVENT_PIGGY_ROLL)]
		void LuckySpin(Request r)
		{
			long price = long.Parse(Server.Lines("config").First(l => l.StartsWith("luckyspin.ticket.price=")).Split('=')[1]);
			if (FreeSpins > 0) FreeSpins--;
			else if (user.gold >= price) user.gold -= price;
			else {
				Send(10501, new Writer().Int(0).ToArray());
				return;
			}
			int slot = Random.Shared.Next(Social.slots.Count);
			user.gold += Social.slots[slot];
			Send(10501, new Writer().Int(1).Int(slot).ToArray());
			SendBalance();
		}

		int[] Letters(int userId)
		{
			int[] held;
			if (!Social.letters.TryGetValue(userId, out held)) held = Social.letters[userId] = new int[Social.Setting("ghepchu.word")[1].Split('#').Length];
			return held;
		}

		/// <summary>The first look of a session gives a random letter (10602); 10600: 1, the word's
		/// letters, the counts held, the prize, the words the letters make (the scarcest letter's
		/// count) and the rank by words.</summary>
		[On((int)MsgId.C_EVENT_BAT_CHU_INFO)]
		void GhepChuInfo(Request r)
		{
			string[] word = Social.Setting("ghepchu.word")[1].Split('#');
			int[] held = Letters(user.id);
			if (!gotLetter) {
				gotLetter = true;
				int i = Random.Shared.Next(word.Length);
				held[i]++;
				Send(10602, new Writer().String("Bạn nhận được chữ " + word[i]).ToArray());
			}
			string[] gift = Social.Setting("ghepchu.gift");
			int words = held.Min();
			int rank = 1 + Social.letters.Values.Count(h => h.Min() > words);
			Send(10600, new Writer().Int(1).String(string.Join("#", word)).String(string.Join("#", held))
				.Gift(int.Parse(gift[1]), long.Parse(gift[2])).Int(words).Int(rank).ToArray());
		}

		/// <summary>10601: 1, the top ten by words made, the prize of each place.</summary>
		[On((int)MsgId.C_EVENT_BAT_CHU_TOP_USER)]
		void GhepChuRank(Request r)
		{
			List<Account> top = Social.letters.OrderByDescending(p => p.Value.Min()).Select(p => server.User(p.Key)).Where(a => a != null).Take(10).ToList();
			List<string[]> rewards = Social.settings.Where(f => f[0] == "ghepchu.reward").ToList();
			Writer w = new Writer().Int(1);
			w.Array(top, a => w.UserInfoModel(a));
			w.Array(rewards, f => w.Gift(int.Parse(f[2]), long.Parse(f[3])));
			Send(10601, w.ToArray());
		}

		/// <summary>75: the art bundles.</summary>
		[On((int)MsgId.C_GET_BUNDLE_INFO)]
		void BundleInfo(Request r)
		{
			Writer w = new Writer();
			w.Array(Server.Records("social_bundles"), f => w.BundleFile(f[0], int.Parse(f[1]), f[2]));
			Send(75, w.ToArray());
		}

		/// <summary>The first sign-in of the user since the server started: the daily gold (6 with the
		/// gift, then 50).</summary>
		public void DailyGold()
		{
			if (!Social.dailyGiven.Add(user.id)) return;
			long amount = SocialValue("daily.gold");
			user.gold += amount;
			Writer w = new Writer().Int(1);
			w.Gift(GIFT_CHIP, amount);
			Send(6, w.ToArray());
			SendBalance();
		}
	}
}
