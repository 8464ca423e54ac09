// Stand-in game server, Xóc Đĩa tables: join (1010 with the table: boss, history, door totals,
// timePlay), rounds while anyone sits (3000; bets for timePlay seconds once the dish is down;
// 1021 with the winning doors of four coins thrown at random and each player's own pays; 50
// balances), bet and double (3001), revert (3002), cancel (3003), boss register / unregister
// (3004), leaving. Doors as in the client's XocDiaScreen: 0 chẵn, 1 lẻ, 2 bốn đỏ, 3 bốn trắng,
// 4 ba đỏ, 5 ba trắng. History entries are the red coins of each throw. While no user is boss the
// system is, and the betting opens XocDiaShake ms after 3000; a user boss opens it (X_START_BET). Who
// joins during the shake gets 3000 when the betting opens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Session
	{
		/// <summary>Milliseconds from 3000 to the betting while the system is boss (the client's shake),
		/// and from 1021 (or the first join) to the next 3000.</summary>
		public static int XocDiaShake = 7000, XocDiaPause = 8000;
		/// <summary>What each door pays for one chip bet on it.</summary>
		static readonly int[] tiLeCua = { 1, 1, 12, 12, 3, 3 };
		static readonly Dictionary<GameTable, XocDiaRound> xocDiaRounds = new Dictionary<GameTable, XocDiaRound>();

		class XocDiaRound
		{
			public int number;
			public bool running;
			public bool shaking;
			/// <summary>Each user's bets of this round in the order placed, one door array each.</summary>
			public Dictionary<int, List<long[]>> bets = new Dictionary<int, List<long[]>>();
			public HashSet<int> leaving = new HashSet<int>();
			/// <summary>The seats 3000 went to this round.</summary>
			public List<Seat> started = new List<Seat>();

			public long[] Own(int userId)
			{
				long[] own = new long[6];
				if (bets.ContainsKey(userId)) foreach (long[] bet in bets[userId]) for (int d = 0; d < 6; d++) own[d] += bet[d];
				return own;
			}
		}

		/// <summary>The user takes the first free seat: 1010 with the MatchPlayer to the others, 1010 with
		/// the table to the user. The first one in starts the rounds.</summary>
		public void JoinXocDia(GameTable t)
		{
			if (!xocDiaRounds.ContainsKey(t)) xocDiaRounds[t] = new XocDiaRound();
			XocDiaRound round = xocDiaRounds[t];
			if (t.totals.Length == 0) t.totals = new long[6];
			Seat seat = new Seat { user = user, cash = user.gold, session = this };
			ToTable(t, 1010, new Writer().MatchPlayer(seat).ToArray(), user.id);
			t.seats[Array.IndexOf(t.seats, null)] = seat;
			t.size++;
			if (!round.running) {
				round.running = true;
				t.state = GameTable.FREE;
				XocDiaLater(t, XocDiaPause, () => XocDiaStart(t));
			}
			Send(1010, new Writer().Table(t).ToArray(), 0, user.id);
		}

		GameTable MyXocDiaTable()
		{
			return server.Tables.FirstOrDefault(t => t.domain == "xocdia" && t.seats.Any(s => s != null && s.session == this));
		}

		/// <summary>Runs step after ms unless another round has started meanwhile.</summary>
		void XocDiaLater(GameTable t, int ms, Action step)
		{
			int number = xocDiaRounds[t].number;
			server.Later(ms, () => {
				if (xocDiaRounds[t].number == number) step();
			});
		}

		void XocDiaStart(GameTable t)
		{
			XocDiaRound round = xocDiaRounds[t];
			if (!t.seats.Any(s => s != null)) {
				round.running = false;
				return;
			}
			round.number++;
			round.bets.Clear();
			round.shaking = true;
			round.started = t.seats.Where(s => s != null).ToList();
			t.totals = new long[6];
			ToTable(t, 3000, new byte[0], 0);
			if (t.bossId == 0) XocDiaLater(t, XocDiaShake, () => XocDiaOpenBets(t));
		}

		/// <summary>Once a round; who joined during the shake gets its 3000 now.</summary>
		void XocDiaOpenBets(GameTable t)
		{
			XocDiaRound round = xocDiaRounds[t];
			if (!round.shaking) return;
			round.shaking = false;
			t.state = GameTable.PLAYING;
			foreach (Seat s in t.seats.Where(s => s != null && !round.started.Contains(s))) s.session.Send(3000, new byte[0]);
			XocDiaLater(t, t.timePlay * 1000, () => XocDiaEnd(t));
		}

		/// <summary>The boss's dish is down: the betting opens.</summary>
		[On((int)MsgId.X_START_BET)]
		void XocDiaStartBet(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t != null && t.bossId == user.id && xocDiaRounds[t].shaking) XocDiaOpenBets(t);
		}

		/// <summary>The coins fall; each bettor gets 1021 with the winning doors and its pays per door
		/// (a win pays the bet times the door's rate, a loss takes the bet), the boss pays or takes the
		/// rest; 50 for every seat; who asked to leave leaves.</summary>
		void XocDiaEnd(GameTable t)
		{
			XocDiaRound round = xocDiaRounds[t];
			t.state = GameTable.FREE;
			int red = Enumerable.Range(0, 4).Count(i => Random.Shared.Next(2) == 1);
			List<int> wins = XocDiaWins(red);
			t.results.Add(red);
			if (t.results.Count > 20) t.results.RemoveAt(0);
			long bossTakes = 0;
			foreach (Seat s in t.seats.Where(s => s != null).ToList()) {
				long[] own = round.Own(s.user.id);
				long[] pays = new long[6];
				for (int d = 0; d < 6; d++) pays[d] = wins.Contains(d) ? own[d] * tiLeCua[d] : -own[d];
				s.user.gold += pays.Sum();
				bossTakes -= pays.Sum();
				s.session.Send(1021, new Writer().Int(round.number).Ints(wins).Longs(pays).ToArray());
			}
			if (t.bossId != 0) server.User(t.bossId).gold += bossTakes;
			foreach (Seat s in t.seats.Where(s => s != null)) {
				s.cash = s.user.gold;
				ToTable(t, 50, new Writer().Balance(s.user).ToArray(), 0);
			}
			foreach (Seat s in t.seats.Where(s => s != null && round.leaving.Contains(s.user.id)).ToList()) s.session.LeaveXocDia(t);
			round.leaving.Clear();
			XocDiaLater(t, XocDiaPause, () => XocDiaStart(t));
		}

		/// <summary>The doors a throw with that many red coins wins.</summary>
		public static List<int> XocDiaWins(int red)
		{
			List<int> wins = new List<int> { red % 2 == 0 ? 0 : 1 };
			if (red == 4) wins.Add(2);
			if (red == 0) wins.Add(3);
			if (red == 3) wins.Add(4);
			if (red == 1) wins.Add(5);
			return wins;
		}

		/// <summary>long[] one amount per door, while the betting is open and the user is not the boss.
		/// Bets beyond the user's gold get 1009 (the client offers a top-up).</summary>
		[On((int)MsgId.X_BET)]
		void XocDiaBet(Request r)
		{
			XocDiaAddBet(r.Longs());
		}

		/// <summary>Bets again what the user has bet this round.</summary>
		[On((int)MsgId.X_DOUBLE)]
		void XocDiaDouble(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t != null) XocDiaAddBet(xocDiaRounds[t].Own(user.id));
		}

		void XocDiaAddBet(long[] bet)
		{
			GameTable t = MyXocDiaTable();
			if (t == null || t.state != GameTable.PLAYING || t.bossId == user.id) return;
			XocDiaRound round = xocDiaRounds[t];
			if (bet.Sum() + round.Own(user.id).Sum() > user.gold) {
				Send(1009, new byte[0], 0, user.id);
				return;
			}
			if (!round.bets.ContainsKey(user.id)) round.bets[user.id] = new List<long[]>();
			round.bets[user.id].Add(bet);
			XocDiaBets(t, 3001);
		}

		/// <summary>Takes back the user's last bet.</summary>
		[On((int)MsgId.X_REVERT)]
		void XocDiaRevert(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t == null || t.state != GameTable.PLAYING || !xocDiaRounds[t].bets.ContainsKey(user.id)) return;
			List<long[]> bets = xocDiaRounds[t].bets[user.id];
			bets.RemoveAt(bets.Count - 1);
			if (bets.Count == 0) xocDiaRounds[t].bets.Remove(user.id);
			XocDiaBets(t, 3002);
		}

		/// <summary>Takes back all the user's bets of this round.</summary>
		[On((int)MsgId.X_CANCEL)]
		void XocDiaCancel(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t == null || t.state != GameTable.PLAYING) return;
			xocDiaRounds[t].bets.Remove(user.id);
			XocDiaBets(t, 3003);
		}

		/// <summary>To the table: the user's id, its bets per door and the door totals.</summary>
		void XocDiaBets(GameTable t, int type)
		{
			XocDiaRound round = xocDiaRounds[t];
			t.totals = new long[6];
			foreach (int id in round.bets.Keys) {
				long[] own = round.Own(id);
				for (int d = 0; d < 6; d++) t.totals[d] += own[d];
			}
			ToTable(t, type, new Writer().Int(user.id).Longs(round.Own(user.id)).Longs(t.totals).ToArray(), user.id);
		}

		/// <summary>3004 with the new boss's id to the table, or a message when there is a boss already or
		/// the user has less than 100 times the table's bet.</summary>
		[On((int)MsgId.X_BOSS_REGISTER)]
		void XocDiaRegisterBoss(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t == null) return;
			if (t.bossId != 0) {
				Alert(0, "Bàn đã có nhà cái");
				return;
			}
			if (user.gold < t.minBet * 100) {
				Alert(0, "Cần ít nhất " + t.minBet * 100 + " chip để làm nhà cái");
				return;
			}
			t.bossId = user.id;
			ToTable(t, 3004, new Writer().Int(user.id).ToArray(), user.id);
		}

		/// <summary>The boss gives the table back to the system: 3004 with 0.</summary>
		[On((int)MsgId.X_BOSS_UNREGISTER)]
		void XocDiaRemoveBoss(Request r)
		{
			GameTable t = MyXocDiaTable();
			if (t != null && t.bossId == user.id) XocDiaNoBoss(t);
		}

		void XocDiaNoBoss(GameTable t)
		{
			t.bossId = 0;
			ToTable(t, 3004, new Writer().Int(0).ToArray(), user.id);
			if (xocDiaRounds[t].shaking) XocDiaOpenBets(t);
		}

		/// <summary>Quitting with bets on the table registers leaving after the round (1012 with 1; again
		/// cancels it, 1012 with 0); otherwise the user leaves now.</summary>
		public void QuitXocDia()
		{
			GameTable t = MyXocDiaTable();
			if (t == null) return;
			XocDiaRound round = xocDiaRounds[t];
			if (round.bets.ContainsKey(user.id)) {
				if (!round.leaving.Remove(user.id)) round.leaving.Add(user.id);
				Send(1012, new Writer().Int(round.leaving.Contains(user.id) ? 1 : 0).ToArray());
			} else {
				LeaveXocDia(t);
			}
		}

		/// <summary>1018 from the user to the table (the user's own client leaves the screen); a boss
		/// gives the table back first.</summary>
		void LeaveXocDia(GameTable t)
		{
			if (t.bossId == user.id) XocDiaNoBoss(t);
			ToTable(t, 1018, new byte[0], user.id);
			t.seats[Array.FindIndex(t.seats, s => s != null && s.session == this)] = null;
			t.size--;
		}

		/// <summary>The seat stays until the round ends (a sign-in again takes it back, Reconnect.cs); a
		/// boss leaves now, as the round waits on the boss's dish.</summary>
		[OnClose]
		void XocDiaClosed()
		{
			GameTable t = MyXocDiaTable();
			if (t == null) return;
			if (t.bossId == user.id) LeaveXocDia(t);
			else xocDiaRounds[t].leaving.Add(user.id);
		}
	}
}
