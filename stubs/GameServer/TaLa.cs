// Stand-in game server, Tá Lả (phỏm) tables: join (the user and three bots, the user master),
// deal, turns, draw, eat (paid with 1028), discard, lay down, send, Ù, results and payout (1009 to
// a user left short of the table's bet), quit, chat. Bots draw and discard on their turns, BotDelay
// ms apart. The table's cast / score hands are the discard piles and the taken cards of each seat;
// seat 0 is the user; the last round's winner (at first the user) plays first with 10 cards.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Session
	{
		/// <summary>Milliseconds between two bot steps.</summary>
		public static int BotDelay = 700;
		/// <summary>The next deal's deck from the top (first player's 10 cards, then 9 a seat in seat
		/// order from the first, then the pile) instead of a shuffled one; used once.</summary>
		public static List<Card> Deck;
		static readonly Dictionary<GameTable, PhomRound> rounds = new Dictionary<GameTable, PhomRound>();

		class PhomRound
		{
			public int number;
			public List<Card> deck = new List<Card>();
			public int turn;
			/// <summary>The seat that plays first: the last round's winner.</summary>
			public int first;
			public bool drawn;
			public int[] discards = new int[4];
			public List<Hand> laid = new List<Hand>();
			public bool[] quitting = new bool[4];
			/// <summary>The table's seats taken before the user sat down.</summary>
			public int size;
		}

		/// <summary>1010 with the table: the user in seat 0 as master, bots in the other seats. A table
		/// takes one user: it is full until the user leaves.</summary>
		public void JoinTaLa(GameTable t)
		{
			t.seats = new Seat[4];
			t.seats[0] = new Seat { user = user, cash = user.gold, state = -1, session = this };
			for (int i = 1; i < 4; i++) t.seats[i] = new Seat { user = Bot(i), cash = Bot(i).gold, state = -1, bot = true };
			t.masterPosition = 0;
			t.state = GameTable.FREE;
			if (t.cuocLon == 0) t.cuocLon = 1;
			rounds[t] = new PhomRound { number = rounds.ContainsKey(t) ? rounds[t].number : 0, size = t.size };
			t.size = t.maxPlayers;
			Send(1010, new Writer().Table(t).ToArray(), 0, user.id);
		}

		Account Bot(int i)
		{
			Account a = server.User(9000 + i);
			if (a == null) {
				a = new Account { id = 9000 + i, name = "Bot " + i, gold = 1000000 };
				server.Users.Add(a);
			}
			return a;
		}

		GameTable MyPhomTable()
		{
			return server.Tables.FirstOrDefault(t => t.domain == "phom" && t.seats[0] != null && t.seats[0].session == this);
		}

		int Prev(int seat) { return (seat + 3) % 4; }

		int Points(List<Card> cards) { return cards.Sum(c => c.rank + 1); }

		void ToTable(GameTable t, int type, byte[] body, int fromId, int toId = 0)
		{
			foreach (Seat s in t.seats) if (s != null && s.session != null) s.session.Send(type, body, 0, fromId, toId);
		}

		[On((int)MsgId.M_START)]
		void TaLaStart(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null || t.state == GameTable.PLAYING) return;
			PhomRound round = rounds[t];
			round.number++;
			round.turn = round.first;
			round.drawn = true;
			round.discards = new int[4];
			round.laid.Clear();
			Random random = new Random(t.id * 1000 + round.number);
			round.deck = Deck ?? Enumerable.Range(0, 52).Select(i => new Card(i % 13, i / 13)).OrderBy(c => random.Next()).ToList();
			Deck = null;
			t.cast.Clear();
			t.score.Clear();
			for (int k = 0; k < 4; k++) {
				int i = (round.first + k) % 4;
				t.seats[i].state = 0;
				t.seats[i].cards = round.deck.Take(k == 0 ? 10 : 9).ToList();
				round.deck.RemoveRange(0, t.seats[i].cards.Count);
			}
			for (int i = 0; i < 4; i++) {
				t.cast.Add(new Hand { userId = t.seats[i].user.id });
				t.score.Add(new Hand { userId = t.seats[i].user.id });
			}
			t.currentCard = round.deck.Count;
			t.state = GameTable.PLAYING;
			Seat first = t.seats[round.first];
			Send(1020, new Writer().Int(first.user.id).Cards(t.seats[0].cards).Int(t.cuocLon).ToArray());
			if (U(t, round.first)) return;
			ToTable(t, 1023, new byte[0], first.user.id);
			// a bot that plays first casts once the client's deal (about 2.3 s) is over
			if (first.bot) BotStep(t, round.number, () => BotCast(t), 4);
		}

		/// <summary>The user draws the next card of the deck.</summary>
		[On((int)MsgId.M_SKIP)]
		void TaLaDraw(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null || t.state != GameTable.PLAYING || rounds[t].turn != 0 || rounds[t].drawn) return;
			Draw(t, 0);
		}

		void Draw(GameTable t, int seat)
		{
			PhomRound round = rounds[t];
			Card c = round.deck[0];
			round.deck.RemoveAt(0);
			t.currentCard = round.deck.Count;
			round.drawn = true;
			t.seats[seat].cards.Add(c);
			ToTable(t, 1024, new Writer().Card(c).ToArray(), t.seats[seat].user.id);
			U(t, seat);
		}

		/// <summary>Ù: a hand of 10 (dealt to the first player, or after a draw or an eat) that is all
		/// phỏm ends the round with that seat the winner.</summary>
		bool U(GameTable t, int seat)
		{
			List<Card> cards = t.seats[seat].cards;
			if (Phoms(cards).Sum(p => p.Count) < cards.Count) return false;
			EndRound(t, seat);
			return true;
		}

		/// <summary>The user eats the previous player's last discard instead of drawing; that player pays
		/// the eater one bet (1028: eater, eaten, amount).</summary>
		[On((int)MsgId.M_SHOW_PHOM)]
		void TaLaEat(Request r)
		{
			Card c = r.Card();
			GameTable t = MyPhomTable();
			if (t == null || t.state != GameTable.PLAYING || rounds[t].turn != 0 || rounds[t].drawn) return;
			List<Card> pile = t.cast[Prev(0)].cards;
			if (pile.Count == 0 || pile[pile.Count - 1].rank != c.rank || pile[pile.Count - 1].suit != c.suit) return;
			pile.RemoveAt(pile.Count - 1);
			t.seats[0].cards.Add(c);
			t.score[0].cards.Add(c);
			rounds[t].drawn = true;
			Seat eaten = t.seats[Prev(0)];
			ToTable(t, 1060, new Writer().Card(c).ToArray(), user.id, eaten.user.id);
			Pay(t.seats[0], Bet(t));
			Pay(eaten, -Bet(t));
			ToTable(t, 1028, new Writer().Int(user.id).Int(eaten.user.id).Int((int)Bet(t)).ToArray(), 0);
			U(t, 0);
		}

		[On((int)MsgId.M_CAST)]
		void TaLaCast(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null || t.state != GameTable.PLAYING || rounds[t].turn != 0 || !rounds[t].drawn) return;
			Card c = r.Card();
			Card held = t.seats[0].cards.FirstOrDefault(h => h.rank == c.rank && h.suit == c.suit);
			if (held == null) return;
			Cast(t, 0, held);
			if (rounds[t].discards[0] < 4) NextTurn(t);
		}

		void Cast(GameTable t, int seat, Card c)
		{
			t.seats[seat].cards.Remove(c);
			t.cast[seat].cards.Add(c);
			rounds[t].discards[seat]++;
			ToTable(t, 1025, new Writer().Card(c).ToArray(), t.seats[seat].user.id);
		}

		/// <summary>After the user's fourth discard: the phỏm laid down (HandPhom[]), echoed as 1064.</summary>
		[On((int)MsgId.L_HA)]
		void TaLaLayDown(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null || t.state != GameTable.PLAYING) return;
			LayDown(t, 0, r.Hands());
		}

		void LayDown(GameTable t, int seat, List<Hand> phoms)
		{
			foreach (Hand h in phoms) {
				h.userId = t.seats[seat].user.id;
				t.seats[seat].cards.RemoveAll(c => h.cards.Any(p => p.rank == c.rank && p.suit == c.suit));
				rounds[t].laid.Add(h);
			}
			ToTable(t, 1064, new Writer().Hands(phoms).ToArray(), t.seats[seat].user.id);
		}

		/// <summary>The cards the user sends to laid phỏm; 1061 carries each whole phỏm that grew. Then
		/// the turn passes.</summary>
		[On((int)MsgId.L_GUI)]
		void TaLaSend(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null || t.state != GameTable.PLAYING || rounds[t].turn != 0) return;
			List<Hand> grown = new List<Hand>();
			foreach (Card c in r.Cards()) {
				Hand phom = rounds[t].laid.FirstOrDefault(h => Fits(h.cards, c));
				if (phom == null) continue;
				phom.cards.Add(c);
				t.seats[0].cards.RemoveAll(h => h.rank == c.rank && h.suit == c.suit);
				if (!grown.Contains(phom)) grown.Add(phom);
			}
			if (grown.Count > 0) ToTable(t, 1061, new Writer().Hands(grown).ToArray(), user.id);
			NextTurn(t);
		}

		/// <summary>The fourth of a set, or a card at either end of a run.</summary>
		static bool Fits(List<Card> phom, Card c)
		{
			if (phom[0].rank == phom[1].rank) return phom.Count < 4 && c.rank == phom[0].rank;
			return c.suit == phom[0].suit && (c.rank == phom.Min(p => p.rank) - 1 || c.rank == phom.Max(p => p.rank) + 1);
		}

		void NextTurn(GameTable t)
		{
			PhomRound round = rounds[t];
			if (round.discards.All(d => d >= 4)) {
				EndRound(t);
				return;
			}
			round.turn = (round.turn + 1) % 4;
			round.drawn = false;
			ToTable(t, 1023, new byte[0], t.seats[round.turn].user.id);
			if (t.seats[round.turn].bot) BotStep(t, round.number, () => BotDraw(t));
		}

		void BotStep(GameTable t, int number, Action step, int steps = 1)
		{
			server.Later(BotDelay * steps, () => {
				if (rounds.ContainsKey(t) && rounds[t].number == number && t.state == GameTable.PLAYING) step();
			});
		}

		void BotDraw(GameTable t)
		{
			Draw(t, rounds[t].turn);
			BotStep(t, rounds[t].number, () => BotCast(t));
		}

		/// <summary>A bot casts its highest card outside its phỏm; at its fourth discard it lays them down.</summary>
		void BotCast(GameTable t)
		{
			int seat = rounds[t].turn;
			List<Card> cards = t.seats[seat].cards;
			List<List<Card>> phoms = Phoms(cards);
			List<Card> loose = cards.Where(c => !phoms.Any(p => p.Contains(c))).ToList();
			Cast(t, seat, (loose.Count > 0 ? loose : cards).OrderBy(c => c.rank).Last());
			if (rounds[t].discards[seat] == 4) {
				phoms = Phoms(cards);
				if (phoms.Count > 0) LayDown(t, seat, phoms.Select(p => new Hand { cards = p }).ToList());
			}
			NextTurn(t);
		}

		/// <summary>Disjoint phỏm found greedily: sets first, then runs of one suit.</summary>
		static List<List<Card>> Phoms(List<Card> cards)
		{
			List<List<Card>> found = new List<List<Card>>();
			List<Card> rest = cards.OrderBy(c => c.rank).ToList();
			foreach (var set in rest.GroupBy(c => c.rank).Where(g => g.Count() >= 3).ToList()) {
				found.Add(set.ToList());
				rest.RemoveAll(c => set.Contains(c));
			}
			foreach (var suit in rest.GroupBy(c => c.suit).ToList()) {
				List<Card> run = new List<Card>();
				foreach (Card c in suit.OrderBy(c => c.rank)) {
					if (run.Count > 0 && c.rank != run[run.Count - 1].rank + 1) {
						if (run.Count >= 3) found.Add(run);
						run = new List<Card>();
					}
					run.Add(c);
				}
				if (run.Count >= 3) found.Add(run);
			}
			return found;
		}

		static long Bet(GameTable t) { return Math.Max(t.minBet, 1) * t.cuocLon; }

		static void Pay(Seat s, long gold)
		{
			s.cash += gold;
			s.user.gold += gold;
		}

		/// <summary>1021: results ranked by points left in hand (móm, no phỏm laid, last), each loser
		/// paying the bet per place below first; after an Ù of seat u (type 1) each other seat pays it 5
		/// bets. Hand[] of what each holds; then 50 per seat, and 1009 when the user has less than the
		/// table's bet left. The winner plays first next round.</summary>
		void EndRound(GameTable t, int u = -1)
		{
			PhomRound round = rounds[t];
			List<int> order = Enumerable.Range(0, 4).OrderBy(i => i == u ? 0 : 1)
				.ThenBy(i => round.laid.Any(h => h.userId == t.seats[i].user.id) ? 0 : 1)
				.ThenBy(i => Points(t.seats[i].cards)).ToList();
			Writer w = new Writer().Int(4);
			long won = 0;
			for (int place = 3; place >= 0; place--) {
				Seat s = t.seats[order[place]];
				bool mom = u < 0 && !round.laid.Any(h => h.userId == s.user.id);
				long gold = place == 0 ? won : -(u >= 0 ? 5 : mom ? 4 : place) * Bet(t);
				won -= gold;
				Pay(s, gold);
				s.state = -1;
				w.MatchPlayerResult(s.user.id, place + 1, place == 0 && u >= 0 ? 1 : mom ? 4 : 0, gold);
			}
			w.Hands(t.seats.Select(s => new Hand { userId = s.user.id, cards = s.cards }).ToList());
			t.state = GameTable.FREE;
			round.first = order[0];
			ToTable(t, 1021, w.ToArray(), 0);
			foreach (Seat s in t.seats) ToTable(t, 50, new Writer().Balance(s.user).ToArray(), 0);
			if (round.quitting[0]) Leave(t);
			else if (user.gold < t.minBet) Send(1009, new byte[0], 0, user.id);
		}

		/// <summary>During a round the first quit registers leaving after it (1012 with 1) and a second
		/// one cancels (1012 with 0); otherwise 1018 and the user leaves the table. Off a phỏm table
		/// the Xóc Đĩa table is left.</summary>
		[On((int)MsgId.C_QUIT_TABLE)]
		void TableQuit(Request r)
		{
			GameTable t = MyPhomTable();
			if (t == null) {
				QuitXocDia();
				return;
			}
			if (t.state == GameTable.PLAYING) {
				rounds[t].quitting[0] = !rounds[t].quitting[0];
				Send(1012, new Writer().Int(rounds[t].quitting[0] ? 1 : 0).ToArray());
				return;
			}
			Leave(t);
		}

		void Leave(GameTable t)
		{
			ToTable(t, 1018, new byte[0], user.id);
			t.seats = new Seat[4];
			t.size = rounds[t].size;
			rounds[t].quitting[0] = false;
		}

		/// <summary>60: text and emotion id, echoed to the user's table (of any game).</summary>
		[On((int)MsgId.C_CHAT)]
		void TableChat(Request r)
		{
			GameTable t = server.Tables.FirstOrDefault(x => x.seats.Any(s => s != null && s.session == this));
			if (t == null) return;
			ToTable(t, 60, new Writer().String(r.String()).Int(r.Int()).ToArray(), user.id);
		}
	}
}
