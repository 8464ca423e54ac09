// Stand-in game server, lobby area: main info (10200), notifications (2), announcements (10000,
// once a session), rank (73) and event rank (200), the special offer (90) from Data/lobby.txt;
// the tables of Data/tables.txt: list (1001), play now (1007, or alert 101 when the game has no
// free table the user can afford), create (1008) and join, which hands the user to the game's own
// join: JoinTaLa (TaLa.cs) for "phom", JoinXocDia (XocDia.cs) for "xocdia". A table's size is its
// taken seats: the data's, with each Xóc Đĩa join and leave counted; a Tá Lả table is full while its
// one user sits at it.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
	public static class Lobby
	{
		static readonly ConditionalWeakTable<Server, List<string[]>> data = new ConditionalWeakTable<Server, List<string[]>>();

		/// <summary>The records of Data/lobby.txt of that kind; the first call also adds the tables of
		/// Data/tables.txt to server.Tables.</summary>
		public static List<string[]> LobbyData(this Server s, string kind)
		{
			return data.GetValue(s, Load).Where(f => f[0] == kind).ToList();
		}

		static List<string[]> Load(Server s)
		{
			foreach (string[] f in Server.Records("tables")) {
				s.Tables.Add(new GameTable { id = int.Parse(f[0]), domain = f[1], name = f[2], minBet = long.Parse(f[3]),
					size = int.Parse(f[4]), maxPlayers = int.Parse(f[5]), seats = new Seat[int.Parse(f[5])], timePlay = int.Parse(f[6]) });
			}
			return Server.Records("lobby");
		}

		/// <summary>The tables of a game (its domain), data tables first.</summary>
		public static List<GameTable> GameTables(this Server s, string domain)
		{
			s.LobbyData("");
			return s.Tables.Where(t => t.domain == domain).ToList();
		}

		/// <summary>The table with that id (data or created), or null.</summary>
		public static GameTable FindTable(this Server s, int id)
		{
			s.LobbyData("");
			return s.Tables.FirstOrDefault(t => t.id == id);
		}
	}

	public partial class Session
	{
		bool announced;

		/// <summary>10200: user, gold, unread mails, favourite game (most played), notifications,
		/// support tickets with unread answers; then the announcements the first time.</summary>
		[On((int)MsgId.C_REQUEST_INFO_MAIN)]
		void MainInfo(Request r)
		{
			string[] fav = Social.stats.Where(f => f[0] == user.id + "").OrderByDescending(f => int.Parse(f[2])).FirstOrDefault();
			Send(10200, new Writer().User(user).Long(user.gold).Int(MyMails.Count(m => m.status == 0)).String(fav == null ? "" : fav[1])
				.Int(server.LobbyData("notify").Count).Int(MyTickets.Count(t => t.unread > 0)).ToArray());
			if (announced) return;
			announced = true;
			Send(10000, new Writer().Strings(server.LobbyData("announce").Select(f => f[1]).ToList()).ToArray());
		}

		[On((int)MsgId.C_NOTIFICATION)]
		void Notifications(Request r)
		{
			Writer w = new Writer();
			w.Array(server.LobbyData("notify"), f => w.Notification(int.Parse(f[1]), f[2], f[3], 0, 0, f[4], f[5], ""));
			Send(2, w.ToArray());
		}

		/// <summary>rank key, friends only (1): the user's place by gold and the top ten (73).</summary>
		[On((int)MsgId.C_RANK)]
		void Rank(Request r)
		{
			r.String();
			bool friends = r.Int() == 1;
			List<Account> ranked = server.Users.Where(u => u.id < 9000 && (!friends || u == user || Friends(user.id, u.id)))
				.OrderByDescending(u => u.gold).ToList();
			Writer w = new Writer().Int(ranked.IndexOf(user) + 1).Long(0);
			w.Array(ranked.Take(10).ToList(), w.UserInfoModel);
			Send(73, w.ToArray());
		}

		[On((int)MsgId.C_RANK_INFO_ALL)]
		void EventRank(Request r)
		{
			Writer w = new Writer();
			w.Array(server.LobbyData("event"), f => w.EventRank(int.Parse(f[1]), f[2], long.Parse(f[3])));
			Send(200, w.ToArray());
		}

		/// <summary>90: the offer of the data, or none.</summary>
		[On((int)MsgId.C_EVENT_SPECIAL_OFFER)]
		void SpecialOffer(Request r)
		{
			string[] f = server.LobbyData("offer").FirstOrDefault();
			Writer w = new Writer();
			if (f == null) w.Obj(false);
			else w.Offer(int.Parse(f[1]), user.id, int.Parse(f[2]), f[3], f[4], long.Parse(f[5]));
			Send(90, w.ToArray());
		}

		/// <summary>TableFilter (domain, channel, order, ascending); the game is the header's to.</summary>
		[On((int)MsgId.C_SEARCH_TABLE)]
		void SearchTable(Request r)
		{
			Send(1001, new Writer().TableInfos(server.GameTables(r.to.domain)).ToArray());
		}

		static bool Free(GameTable t) { return t.size < t.maxPlayers; }

		/// <summary>1007 with the first free table the user can afford; alert 101 when the game has
		/// none (the client creates one).</summary>
		[On((int)MsgId.C_PLAY_NOW)]
		void PlayNow(Request r)
		{
			GameTable t = server.GameTables(r.to.domain).FirstOrDefault(x => Free(x) && x.minBet <= user.gold);
			if (t == null) Alert(101, "Không còn bàn trống, đang tạo bàn mới.");
			else Send(1007, new Writer().String("").TableInfo(t).ToArray());
		}

		/// <summary>name, bet, then the game's own fields: a new empty table of the header's game, seated
		/// like the game's other tables (1008).</summary>
		[On((int)MsgId.C_CREATE_TABLE)]
		void CreateTable(Request r)
		{
			string name = r.String();
			int bet = r.Int();
			GameTable like = server.GameTables(r.to.domain).FirstOrDefault() ?? new GameTable();
			GameTable t = new GameTable { id = server.Tables.Max(x => x.id) + 1, domain = r.to.domain, name = name, minBet = bet,
				maxPlayers = like.maxPlayers, seats = new Seat[like.maxPlayers], timePlay = like.timePlay };
			server.Tables.Add(t);
			Send(1008, new Writer().TableInfo(t).ToArray());
		}

		/// <summary>table id: a full table, a bet above the user's chips or a game without tables here
		/// gives alert 100 (the client asks the list again); else the game's join.</summary>
		[On((int)MsgId.C_JOIN_TABLE)]
		void JoinTable(Request r)
		{
			GameTable t = server.FindTable(r.Int());
			if (t == null || !Free(t)) Alert(100, "Bàn đã đầy.");
			else if (t.minBet > user.gold) Alert(100, "Bạn không đủ chip để vào bàn này.");
			else if (t.domain == "phom") JoinTaLa(t);
			else if (t.domain == "xocdia") JoinXocDia(t);
			else Alert(100, "Trò chơi chưa mở.");
		}
	}
}
