/*
 * Holds two test classes. TaLaRuleTests calls ConfigCardGameManager's phỏm rules on hands built
 * from rank:suit strings. It checks counts, the cards chosen, whether the input list is changed,
 * and sort orders. TaLaTests drives the Tá Lả screen in two ways. Join and Deal feed table and
 * deal packets by type number straight to the client. Sit and Stack use the server's own table 1,
 * its bots and a fixed deck, and PlayRound plays the user's turns there. Taps go through
 * SendMessage, and outgoing requests are checked with Harness.Sent. Most steps first wait for
 * Actionfinish or chiaXong, because taps during the deal or card animations would act on a
 * half-built hand.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Card = tofu.god.model.Card;

namespace Client.Tests
{
	/// <summary>The phỏm rules of ConfigCardGameManager. Cards are written rank:suit, e.g. "3:0 4:0 5:0".</summary>
	public class TaLaRuleTests
	{
		/// <summary>
		/// Boots the harness before creating GameObjects. Each call builds new CardGame objects, so
		/// cards from separate calls are never the same instance, even with equal rank and suit.
		/// </summary>
		static List<CardGame> Cards(string list)
		{
			Harness.Boot();
			return list.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(s => {
				CardGame c = new GameObject("c").AddComponent<CardGame>();
				c.card = new Card { rank = int.Parse(s.Split(':')[0]), suit = int.Parse(s.Split(':')[1]) };
				return c;
			}).ToList();
		}

		/// <summary>
		/// Prints "null" for a null list so a missing result can be compared as text.
		/// </summary>
		static string Text(List<CardGame> cards)
		{
			return cards == null ? "null" : string.Join(" ", cards.Select(c => c.card.rank + ":" + c.card.suit));
		}

		/// <summary>
		/// Returns the instance in the hand, since the taken lists are matched by instance.
		/// </summary>
		static CardGame Get(List<CardGame> cards, string card)
		{
			return cards.First(c => c.card.rank + ":" + c.card.suit == card);
		}

		[Fact]
		public void SetsAndRunsWithoutWrap()
		{
			Assert.Equal(1, ConfigCardGameManager.countAllPhom(Cards("5:0 5:1 5:2")));
			Assert.Equal(1, ConfigCardGameManager.countAllPhom(Cards("0:3 1:3 2:3")));
			// Runs do not wrap: the highest rank followed by rank 0 is no phỏm.
			Assert.Equal(0, ConfigCardGameManager.countAllPhom(Cards("11:0 12:0 0:0")));
			// A run needs one suit; mixed suits count nothing.
			Assert.Equal(0, ConfigCardGameManager.countAllPhom(Cards("3:0 4:1 5:0")));
			// 5:0 serves either the set or the run; the best split takes both with the 4th five.
			List<CardGame> hand = Cards("3:0 4:0 5:0 5:1 5:2 5:3 9:1");
			Assert.Equal(2, ConfigCardGameManager.countAllPhom(hand));
			// Counting leaves the hand's seven cards in place.
			Assert.Equal(7, hand.Count);
			// Sorted before comparing, so the check does not depend on the order getAllPhom
			// returns.
			Assert.Equal("3:0 4:0 5:0 5:1 5:2 5:3", Text(ConfigCardGameManager.getAllPhom(hand, new List<CardGame>()).OrderBy(c => c.card.rank).ThenBy(c => c.card.suit).ToList()));
			Assert.Equal("5:1 5:2 5:3", Text(ConfigCardGameManager.findOnePhomHaveSameRank(Cards("5:1 5:2 5:3 8:0"), null, false)));
			List<CardGame> rest = Cards("2:1 3:1 4:1 5:1 8:2 9:2 10:2");
			// With true, the found cards are taken out of rest. The four-card run goes, the 8–10
			// run stays, and that has no same-rank phỏm.
			Assert.Equal("2:1 3:1 4:1 5:1", Text(ConfigCardGameManager.findOnePhomHaveSameSuit(rest, null, true)));
			Assert.Equal("8:2 9:2 10:2", Text(rest));
			Assert.Null(ConfigCardGameManager.findOnePhomHaveSameRank(rest, null, true));
			// findCard returns the very instance held, or null when no card matches.
			Assert.Same(hand[6], ConfigCardGameManager.findCard(hand, 9, 1));
			Assert.Null(ConfigCardGameManager.findCard(hand, 9, 2));
		}

		[Fact]
		public void TakenCardsBindCastAndScore()
		{
			List<CardGame> hand = Cards("5:0 5:1 5:2 5:3 6:2 7:2 9:3");
			// two taken cards may not share one phỏm
			List<CardGame> taken = new List<CardGame> { Get(hand, "5:0"), Get(hand, "5:1") };
			// 5:0 and 5:1 can only share the set of fives, so no split is allowed.
			Assert.Empty(ConfigCardGameManager.getAllPhom(hand, taken));
			taken = new List<CardGame> { Get(hand, "5:0"), Get(hand, "7:2") };
			// Six cards: the set 5:0 5:1 5:3 and the run 5:2 6:2 7:2, so each taken card is in its
			// own phỏm.
			Assert.Equal(6, ConfigCardGameManager.getAllPhom(hand, taken).Count);
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "5:0")));
			// 6:2 is needed by the run that holds taken 7:2.
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "6:2")));
			// without 5:3 the set and the run would both need 5:2
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "5:3")));
			// 9:3 belongs to no phỏm, so it may be cast.
			Assert.True(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "9:3")));
			// a discard can be eaten when it makes a phỏm apart from the taken cards' phỏm
			List<CardGame> mine = Cards("2:0 3:0 8:1 8:3 11:2");
			List<CardGame> none = new List<CardGame>();
			// 4:0 extends 2:0 3:0 to a run, and 8:0 makes a set with 8:1 and 8:3. 5:0 fits
			// nothing.
			Assert.True(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("4:0")[0]));
			Assert.True(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("8:0")[0]));
			Assert.False(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("5:0")[0]));
			// With 8:1 already taken, eating 8:0 would put two taken cards in one set.
			Assert.False(ConfigCardGameManager.CheckCardCanScore(mine, new List<CardGame> { Get(mine, "8:1") }, Cards("8:0")[0]));
		}

		[Fact]
		public void SendsToSetsAndBothEndsOfRuns()
		{
			List<CardGame> hand = Cards("2:1 3:1 7:1 8:1 9:0 5:2");
			// Run 4–6 of suit 1: 3:1 and 7:1 fit its ends, then 8:1 beyond 7:1 and 2:1 beyond 3:1,
			// returned in that order.
			Assert.Equal("3:1 7:1 8:1 2:1", Text(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("4:1 5:1 6:1"), false)));
			Assert.Equal("5:2", Text(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("5:0 5:1 5:3"), false)));
			// A full four-card set takes no more cards, and the run of suit 3 gets nothing because
			// no hand card has that suit.
			Assert.Null(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("5:0 5:1 5:3 5:2"), false));
			Assert.Null(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("10:3 11:3 12:3"), false));
			// Checking a send leaves the hand unchanged.
			Assert.Equal(6, hand.Count);
		}

		[Fact]
		public void UGroupingAndSortByCombo()
		{
			// the longest run first would take 5:0 from its set
			Assert.Equal(1, ConfigCardGameManager.countU(Cards("2:0 3:0 4:0 5:0 5:1 5:2"), new List<CardGame>()));
			// same-rank first would take 4:0 from its run
			Assert.Equal(0, ConfigCardGameManager.countU(Cards("2:0 3:0 4:0 4:1 4:2 4:3 9:1 10:1 11:1"), new List<CardGame>()));
			// 5:0 makes the set or the run: mode 0 takes the set, mode 1 the run; pairs come next
			List<CardGame> hand = Cards("12:3 7:0 5:0 1:1 5:1 5:2 6:0 9:2 9:1 2:3");
			// Mode 0 puts the set of fives first, then the run 5–7 without 5:0, then the pair of
			// nines, then the rest.
			List<CardGame> sets = ConfigCardGameManager.sortByCombo(hand, new List<CardGame>(), 0);
			Assert.Equal("5:0 5:1 5:2 6:0 7:0 9:1 9:2 1:1 2:3 12:3", Text(sets));
			Assert.Equal("5:0 6:0 7:0 5:1 5:2 9:1 9:2 1:1 2:3 12:3", Text(ConfigCardGameManager.sortByCombo(hand, new List<CardGame>(), 1)));
			// Sorting only reorders: the same instances and the same count.
			Assert.True(hand.All(c => sets.Contains(c)) && sets.Count == hand.Count);
		}
	}
}

namespace Client.Tests
{
	/// <summary>The Tá Lả table as the program joins it: server packets in, taps by SendMessage, the
	/// screen or the request out. Seat k (view k) holds bot 900k; cards are written rank:suit.</summary>
	public class TaLaTests
	{
		static int Me { get { return Config.user.id; } }

		/// <summary>
		/// Builds server-side cards for packet bodies, unlike the client CardGame objects above.
		/// </summary>
		static List<GameServer.Card> S(string list)
		{
			return list.Split(' ').Select(x => new GameServer.Card(int.Parse(x.Split(':')[0]), int.Parse(x.Split(':')[1]))).ToList();
		}

		static Writer Phoms(int userId, params string[] phoms)
		{
			return new Writer().Hands(phoms.Select(p => new Hand { userId = userId, cards = S(p) }).ToList());
		}

		static string HandText(TaLaScreen s)
		{
			return string.Join(" ", s.listCardGameInMyHand.Select(c => c.card.rank + ":" + c.card.suit));
		}

		static CardGame InHand(TaLaScreen s, string card)
		{
			return s.listCardGameInMyHand.First(c => c.card.rank + ":" + c.card.suit == card);
		}

		/// <summary>
		/// activeInHierarchy, so a button under an inactive parent counts as hidden.
		/// </summary>
		static bool Shown(GameObject button) { return button.activeInHierarchy; }

		/// <summary>1010 with a phỏm table: the user in seat 0 as master, bots in the next seats.</summary>
		static TaLaScreen Join(int seats = 4, int state = 0)
		{
			Harness.SignIn();
			Config.gameTID = new TID(0, 3, "phom");
			GameTable t = new GameTable { id = 5, domain = "phom", name = "Bàn 5", minBet = 1000, cuocLon = 1, state = state };
			for (int i = 0; i < seats; i++)
				t.seats[i] = new Seat { user = i == 0 ? Harness.Server.User(Me) : new Account { id = 9000 + i, name = "Bot " + i }, cash = 100000, state = 0 };
			Harness.Feed(1010, new Writer().Table(t), Me);
			// Waits until the last seat is filled, which shows the whole table was applied.
			Assert.True(Harness.Until(() => TaLaScreen.Instance != null && TaLaScreen.Instance.listPlayer[seats - 1].user != null));
			return TaLaScreen.Instance;
		}

		/// <summary>1020: the user plays first with these cards; waits for the deal and the sort.</summary>
		static TaLaScreen Deal(string cards, int cuocLon = 1, int seats = 4)
		{
			TaLaScreen s = Join(seats);
			// The body holds the first player's id, the user's cards, and the cuocLon flag.
			Harness.Feed(1020, new Writer().Int(Me).Cards(S(cards)).Int(cuocLon));
			Assert.True(Harness.Until(() => s.Actionfinish && s.chiaXong));
			return s;
		}

		/// <summary>The server's next deal from these hands in turn order, then the other cards.</summary>
		static void Stack(string hands)
		{
			List<GameServer.Card> deck = S(hands);
			// The stacked cards come first, then the other cards in rank-major order (i = 14 gives
			// rank 1, suit 1), skipping any already stacked.
			Session.Deck = deck.Concat(Enumerable.Range(0, 52).Select(i => new GameServer.Card(i % 13, i / 13))
				.Where(c => !deck.Any(d => d.rank == c.rank && d.suit == c.suit))).ToList();
		}

		/// <summary>Sits at the stand-in server's table 1 with its bots (bot steps 100 ms apart).</summary>
		static TaLaScreen Sit()
		{
			Harness.SignIn();
			Config.gameTID = new TID(0, 3, "phom");
			// Bot moves are 100 ms apart, so a round fits in the waits below.
			Session.BotDelay = 100;
			ClientRequest.TableJoin(new tofu.god.model.TableInfo { id = 1, tid = new TID(1, 2, "phom") });
			Assert.True(Harness.Until(() => TaLaScreen.Instance != null && TaLaScreen.Instance.listPlayer[3].user != null));
			return TaLaScreen.Instance;
		}

		/// <summary>Plays the user's part of a round until its end: draws or eats, casts, lays down and
		/// sends whenever the screen offers it; the number of casts.</summary>
		static int PlayRound(TaLaScreen s)
		{
			int casts = 0;
			Assert.True(Harness.Until(() => {
				// Does nothing while the screen is locked or animating, so no tap lands mid-move.
				if (LockScene.Instance.gameObject.activeSelf || !s.Actionfinish)
					return s.U;
				// Only seat 3's last discard is considered for eating.
				CardGame eat = s.listPlayer[3].listCardGameCast.LastOrDefault();
				if (Shown(s.haButton))
					Harness.Tap("TaLaScreen", "HaBaiClick");
				else if (Shown(s.guiButton))
					Harness.Tap("TaLaScreen", "guiButtonClick");
				else if (Shown(s.bocbaiButton) && eat != null && eat.canScore.gameObject.activeSelf)
					eat.SendMessage("OnClick");
				else if (Shown(s.bocbaiButton))
					Harness.Tap("TaLaScreen", "boc");
				else if (Shown(s.danhButton)) {
					// Deselects any chosen cards first so that only the one picked next is cast.
					s.listCardGameInMyHand.Where(c => c.state == CardGame.IN_CHOICE).ToList().ForEach(c => c.SendMessage("OnClick"));
					// Picks the last card in hand order that the rules allow to be cast.
					s.listCardGameInMyHand.Last(c => ConfigCardGameManager.checkCardCanCast(s.listCardGameInMyHand, s.listCardTakeScore, c)).SendMessage("OnClick");
					Harness.Tap("TaLaScreen", "Action");
					casts++;
				}
				return s.U;
			}, 200), "the round did not end");
			return casts;
		}

		static void Feed(int type, Writer body, int fromId, int toId = 0, float seconds = 1)
		{
			// Each fed packet is followed by a tick, one second by default, so its animation
			// finishes before the next check.
			Harness.Feed(type, body, fromId, toId);
			Harness.Tick(seconds);
		}

		[Fact]
		public void JoinShowsTheSeatsAndTheMasterStarts()
		{
			TaLaScreen s = Join();
			Assert.Contains("Bot 3", Harness.Screen);
			Assert.True(Shown(s.startAuto) && Shown(s.startButtonAuto));
			// The start countdown begins at 10.
			Assert.Equal("10", s.secondLabel.text);
			Request start = Harness.Sent(MsgId.M_START, () => Harness.Tap("TaLaScreen", "StartTable"));
			// The start request carries the table id 5 given in Join.
			Assert.Equal(5, start.Tid().id);
			Assert.False(Shown(s.startAuto));
		}

		[Fact]
		public void DealTurnCastAndDraw()
		{
			TaLaScreen s = Deal("12:3 7:0 5:0 1:1 5:1 5:2 6:0 9:2 9:1 2:3", 2);
			// After the deal the hand is sorted as sortByCombo mode 1 orders it.
			Assert.Equal("5:0 6:0 7:0 5:1 5:2 9:1 9:2 1:1 2:3 12:3", HandText(s));
			Assert.Equal("card_5_0", s.listCardGameInMyHand[0].cardSprite.CurrentSpriteName);
			// 52 cards minus 10 for the user and 9 for each of three bots leaves 15.
			Assert.Equal("15", s.numcardText.text);
			Assert.True(Shown(s.cuoclon));
			// The sortByCombo tap uses mode 0: the set of fives before the run.
			Harness.Tap("TaLaScreen", "sortByCombo");
			Assert.Equal("5:0 5:1 5:2 6:0 7:0 9:1 9:2 1:1 2:3 12:3", HandText(s));

			Feed(1023, null, Me);
			Assert.True(Shown(s.danhButton) && !Shown(s.bocbaiButton));
			Harness.Tap("TaLaScreen", "Action");
			// Action with no card chosen is refused.
			Assert.Contains("Đánh bài không hợp lệ", Harness.Screen);
			InHand(s, "12:3").SendMessage("OnClick");
			Assert.Equal(CardGame.IN_CHOICE, InHand(s, "12:3").state);
			Request cast = Harness.Sent(MsgId.M_CAST, () => Harness.Tap("TaLaScreen", "Action"));
			Assert.Equal(12, cast.Card().rank);
			Feed(1025, new Writer().Card(new GameServer.Card(12, 3)), Me);
			// Ten cards minus the cast 12:3 leaves 9.
			Assert.Equal(9, s.listCardGameInMyHand.Count);
			Assert.Single(s.listCardGameCast);

			// Bot 9001 draws and casts; 9002 is passed over and 9003 only casts.
			Feed(1023, null, 9001);
			Feed(1024, new Writer().Card(new GameServer.Card(0, 0)), 9001);
			Feed(1025, new Writer().Card(new GameServer.Card(11, 0)), 9001);
			Assert.Single(s.listPlayer[1].listCardGameCast);
			Feed(1023, null, 9003);
			Feed(1025, new Writer().Card(new GameServer.Card(10, 0)), 9003);
			Feed(1023, null, Me);
			Assert.True(Shown(s.bocbaiButton) && !Shown(s.danhButton));
			// The draw tap sends M_SKIP.
			Harness.Sent(MsgId.M_SKIP, () => Harness.Tap("TaLaScreen", "boc"));
			Feed(1024, new Writer().Card(new GameServer.Card(4, 0)), Me);
			Assert.Equal(10, s.listCardGameInMyHand.Count);
			// Two draws since the deal, by 9001 and the user, take the pile from 15 to 13.
			Assert.Equal("13", s.numcardText.text);
			Assert.True(Shown(s.danhButton));
			// a draw of a card already held puts the pile card away
			int onTable = s.listCardGameOnTableTransform.childCount;
			Feed(1024, new Writer().Card(new GameServer.Card(4, 0)), Me);
			Assert.Equal(onTable - 1, s.listCardGameOnTableTransform.childCount);
		}

		/// <summary>A whole round against the stand-in server's bots, joined through the lobby's request:
		/// the user draws or eats, casts, lays down and sends whenever the screen offers it.</summary>
		[Fact]
		public void PlaysARoundWithTheBots()
		{
			TaLaScreen s = Sit();
			long cash = s.listPlayer[0].player.cash;
			Harness.Sent(MsgId.M_START, () => Harness.Tap("TaLaScreen", "StartTable"));
			// A round gives the user four casts.
			Assert.Equal(4, PlayRound(s));
			Assert.Contains(s.listPlayer, p => p.nhatSprite.gameObject.activeSelf);
			// The seat cash changes once results are paid, checked against the server below.
			Assert.True(Harness.Until(() => s.listPlayer[0].player.cash != cash, 5));
			Assert.Equal(Harness.Server.User(Me).gold, Config.balance.gold);
			Harness.Sent(MsgId.C_QUIT_TABLE, () => Harness.Tap("TaLaScreen", "Quit"));
			Assert.True(Harness.Until(() => LockScene.currentScreen == "ManageTableScreen", 15));
		}

		/// <summary>At the server's table: bot 3 casts its highest card outside its phỏm, 4:0, after
		/// drawing 0:3; eating it pays one bet.</summary>
		[Fact]
		public void EatsTheDiscardThatMakesAPhom()
		{
			TaLaScreen s = Sit();
			long gold = Harness.Server.User(Me).gold;
			// Dealt in turn order from the top, so the user gets 2:0 3:0 8:1 8:3, and the last
			// cards decide what seat 3 draws.
			Stack("2:0 3:0 8:1 8:3 11:2 12:0 1:3 6:1 9:2 10:3 5:0 7:1 4:2 9:3 11:0 12:1 6:2 2:3 10:1 6:0 4:1 8:2 5:3 9:0 11:1 12:2 3:3 7:2 "
				+ "4:0 0:1 1:1 2:1 3:1 0:2 1:0 2:2 3:2 0:0 1:2 0:3");
			Harness.Tap("TaLaScreen", "StartTable");
			Assert.True(Harness.Until(() => s.Actionfinish && Shown(s.danhButton)));
			InHand(s, "12:0").SendMessage("OnClick");
			Harness.Tap("TaLaScreen", "Action");
			Assert.True(Harness.Until(() => Shown(s.bocbaiButton) && s.listPlayer[3].listCardGameCast.Count == 1));
			CardGame discard = s.listPlayer[3].listCardGameCast[0];
			Assert.True(discard.canScore.gameObject.activeSelf);
			// Seat 1's discard makes no phỏm with the user's hand, so it is not offered to eat.
			Assert.False(s.listPlayer[1].listCardGameCast[0].canScore.gameObject.activeSelf);
			Request eat = Harness.Sent(MsgId.M_SHOW_PHOM, () => discard.SendMessage("OnClick"));
			Assert.Equal(4, eat.Card().rank);
			// the eater's gain and the discarder's loss, then a discard moved to even the piles
			Assert.True(Harness.Until(() => s.listPlayer[0].goldLabel.text == "+1K" && Shown(s.danhButton)));
			Assert.Equal("-1K", s.listPlayer[3].goldLabel.text);
			Assert.Equal(gold + 1000, Harness.Server.User(Me).gold);
			Assert.Contains(discard, s.listCardGameInMyHand);
			Assert.Contains(discard, s.listCardTakeScore);
			Assert.Empty(s.listPlayer[3].listCardGameCast);
			Assert.True(discard.anim.gameObject.activeSelf && !Shown(s.bocbaiButton));
			// A type 1063 packet moves the user's 12:0 discard to seat 3, so both sides keep
			// matching discard counts.
			Feed(1063, new Writer().Card(new GameServer.Card(12, 0)).Int(Me).Int(9003), 0);
			Assert.Empty(s.listCardGameCast);
			Assert.Equal(12, s.listPlayer[3].listCardGameCast.Single().card.rank);
			// the taken card stays in hand
			discard.SendMessage("OnClick");
			Harness.Tap("TaLaScreen", "Action");
			Assert.Contains("Đánh bài không hợp lệ", Harness.Screen);
		}

		[Fact]
		public void LaysDownAndSendsAfterTheFourthCast()
		{
			TaLaScreen s = Deal("0:0 0:1 0:2 3:3 4:2 7:3 8:1 10:0 12:2 12:3");
			// Bot 1's laid phỏm 9–11 of suit 1 is the target for the later send of 8:1.
			Feed(1064, Phoms(9001, "9:1 10:1 11:1"), 9001);
			Assert.Single(s.listPlayer[1].listPhom);
			// Four casts by the user bring the lay-down step.
			foreach (string c in new[] { "12:3", "12:2", "10:0", "7:3" })
				Feed(1025, new Writer().Card(S(c)[0]), Me);
			Assert.True(Shown(s.haButton) && !Shown(s.danhButton));
			// The set of zeros is chosen automatically for the lay-down.
			Assert.Equal("0:0 0:1 0:2", string.Join(" ", s.listCardGameInMyHand.Where(c => c.state == CardGame.IN_CHOICE).Select(c => c.card.rank + ":" + c.card.suit)));
			List<Hand> ha = Harness.Sent(MsgId.L_HA, () => Harness.Tap("TaLaScreen", "HaBaiClick")).Hands();
			Assert.Equal(3, ha.Single().cards.Count(c => c.rank == 0));
			Feed(1064, Phoms(Me, "0:0 0:1 0:2"), Me);
			Assert.Single(s.listPhom);
			Assert.Equal("3:3 4:2 8:1", HandText(s));
			Assert.True(Shown(s.guiButton));
			List<GameServer.Card> gui = Harness.Sent(MsgId.L_GUI, () => Harness.Tap("TaLaScreen", "guiButtonClick")).Cards();
			Assert.Equal("8:1", gui.Single().rank + ":" + gui.Single().suit);
			// The server's 1061 shows bot 1's phỏm grown to four, and the hand without 8:1.
			Feed(1061, Phoms(9001, "8:1 9:1 10:1 11:1"), Me);
			Assert.Equal(4, s.listPlayer[1].listPhom[0].Count);
			Assert.Equal("3:3 4:2", HandText(s));
		}

		[Fact]
		public void RoundEndShowsResultsAndPayout()
		{
			TaLaScreen s = Deal("0:0 0:1 0:2 3:3 4:2 7:3 8:1 10:0 12:2 12:3");
			// The result body gives the count of players, then one result per player, then the
			// others' hands.
			Writer end = new Writer().Int(4).MatchPlayerResult(Me, 1, 0, 6000).MatchPlayerResult(9001, 2, 0, -1000)
				.MatchPlayerResult(9002, 3, 0, -2000).MatchPlayerResult(9003, 4, 4, -3000);
			end.Hands(new[] { 9001, 9002, 9003 }.Select(id => new Hand { userId = id, cards = S("1:1 2:2") }).ToList());
			Feed(1021, end, 0);
			Assert.True(s.listPlayer[0].nhatSprite.gameObject.activeSelf && s.listPlayer[3].mom.gameObject.activeSelf);
			Assert.Equal("+6K", s.listPlayer[0].goldLabel.text);
			Assert.Equal("-2K", s.listPlayer[2].goldLabel.text);
			// A balance of 106,000 counts up in the seat's cash label over the 4 s tick.
			Feed(50, new Writer().Balance(new Account { id = Me, gold = 106000 }), 0, 0, 4);
			Assert.Contains("106K", s.listPlayer[0].cashLabel.text);
			Harness.Tick(10);
			// Ten seconds after the results the table returns to state 0.
			Assert.Equal(0, TaLaScreen.table.state);
			// a player leaving while their cash counts up: the count stops with the seat
			Feed(50, new Writer().Balance(new Account { id = 9002, gold = 50000 }), 0, 0, 2);
			// Harness.Errors collects logged errors; a seat leaving mid count-up must log no
			// exception.
			Assert.DoesNotContain("Exception", Harness.Errors(() => Feed(1018, null, 9002, 0, 0.5f)));
			Assert.Null(s.listPlayer[2].user);
		}

		/// <summary>Bot 1 draws into an all-phỏm hand: Ù, each seat pays it 5 bets and the user, left
		/// with less than the table's bet, gets the top-up. Bot 1 plays first in the next round and lays
		/// its fives down before the user's fourth cast; the user sends 5:3 to them.</summary>
		[Fact]
		public void UEndsTheRoundAndTheWinnerPlaysFirstNext()
		{
			Harness.SignIn();
			// Set before Sit so the table sees the low balance.
			Harness.Server.User(Me).gold = 5000;
			TaLaScreen s = Sit();
			Stack("3:0 5:1 7:2 9:3 11:0 4:1 6:2 8:3 10:0 12:1 0:0 0:1 0:2 1:0 1:1 1:2 2:0 2:1 2:2 "
				+ "4:0 6:1 8:2 10:3 12:0 5:2 7:3 9:0 11:1 5:0 7:1 9:2 11:3 6:0 8:1 10:2 12:3 3:1 0:3");
			Harness.Tap("TaLaScreen", "StartTable");
			Assert.True(Harness.Until(() => s.Actionfinish && Shown(s.danhButton)));
			InHand(s, "12:1").SendMessage("OnClick");
			Harness.Tap("TaLaScreen", "Action");
			// Bot 1 drew into Ù: its marker shows, with three laid phỏm.
			Assert.True(Harness.Until(() => s.listPlayer[1].u.gameObject.activeSelf && s.listPlayer[1].listPhom.Count == 3));
			Assert.Equal("-5K", s.listPlayer[0].goldLabel.text);
			Assert.True(Shown(s.quickPaymentButton));
			// With too little gold left, the quick payment popup opens on its own.
			Assert.True(Harness.Until(() => QuickPaymentPopUp.Instance != null, 15));
			Assert.True(QuickPaymentPopUp.Instance.isNotEnoughMoney);

			// The second deal makes bot 1, the winner, the first player.
			Stack("5:0 5:1 5:2 7:3 9:0 10:1 11:2 12:3 8:0 6:1 3:0 2:1 0:1 1:1 8:1 0:2 2:2 3:2 11:0 12:0 12:1 10:2 10:3 9:1 9:3 7:0 7:1 4:0 "
				+ "0:0 1:0 2:0 5:3 12:2 11:1 9:2 8:3 3:1 1:3 6:0 2:3 4:3 8:2 10:0 4:1 6:3 0:3 4:2 1:2 11:3 3:3 7:2 6:2");
			Harness.Tap("TaLaScreen", "StartTable");
			Assert.True(Harness.Until(() => s.chiaXong && s.listPlayer[1].listCardGameCast.Count == 1));
			// The user holds 9 cards because bot 1 dealt first and has already cast.
			Assert.Equal(9, s.listCardGameInMyHand.Count);
			PlayRound(s);
			Request r = Harness.Server.Received.Last(x => x.type == (int)MsgId.L_GUI);
			// Builds a fresh Request over the same bytes so Cards() reads the body from its start.
			Assert.Contains(new Request(r.type, r.sessionId, r.from, r.to, r.bytes).Cards(), c => c.rank == 5 && c.suit == 3);
		}

		[Fact]
		public void QuitsAndSeesOthersQuit()
		{
			TaLaScreen s = Join();
			Harness.Sent(MsgId.C_QUIT_TABLE, () => Harness.Tap("TaLaScreen", "Quit"));
			// A type 1012 packet confirms the quit is registered; the seat stays until the round
			// ends.
			Feed(1012, new Writer().Int(1), Me);
			Assert.Contains("Đăng ký rời phòng thành công", Harness.Screen);
			Feed(1018, null, 9002);
			Assert.Null(s.listPlayer[2].user);
			Assert.True(Shown(s.startAuto));
			Feed(1006, null, 9001);
			Assert.False(Shown(s.startButtonAuto));
			// The user's own leave packet returns to ManageTableScreen.
			Feed(1018, null, Me);
			Assert.Equal("ManageTableScreen", LockScene.currentScreen);
		}

		[Fact]
		public void ChatAndEmotionsReachTheSeats()
		{
			TaLaScreen s = Join();
			// the bubble grows in a seat laid out smaller; the seat keeps its size
			s.listPlayer[1].transform.localScale = new Vector3(0.8f, 0.8f, 1);
			// The emotion value -1 means text only; an empty text with 3 shows an emotion instead.
			Feed(60, new Writer().String("Chào cả bàn").Int(-1), 9001, 0, 1);
			Assert.Equal("Chào cả bàn", s.listPlayer[1].chatText.text);
			Assert.Equal(0.8f, s.listPlayer[1].transform.localScale.x);
			Assert.Equal(1f, s.listPlayer[1].chatLB.transform.localScale.x);
			Feed(60, new Writer().String("").Int(3), 9002, 0, 0.2f);
			Assert.True(s.listPlayer[2].emotion.gameObject.activeSelf);
		}

		/// <summary>The connection drops on the user's turn in a round with the server's bots: signed in
		/// again, the table comes back as it was (hand, pile, discards) and the round goes on.</summary>
		[Fact]
		public void ReconnectBringsTheTableBack()
		{
			TaLaScreen s = Sit();
			Harness.Sent(MsgId.M_START, () => Harness.Tap("TaLaScreen", "StartTable"));
			Assert.True(Harness.Until(() => s.chiaXong && s.Actionfinish && (Shown(s.danhButton) || Shown(s.bocbaiButton))));
			if (Shown(s.danhButton)) {
				s.listCardGameInMyHand.Last(c => ConfigCardGameManager.checkCardCanCast(s.listCardGameInMyHand, s.listCardTakeScore, c)).SendMessage("OnClick");
				Harness.Tap("TaLaScreen", "Action");
			}
			Assert.True(Harness.Until(() => Shown(s.bocbaiButton)), "no turn after the bots");
			// A snapshot of the sorted hand, pile count, the user's discards and each seat's
			// discard count, compared before and after the reconnect.
			System.Func<string> table = () => string.Join(" ", s.listCardGameInMyHand.Select(c => c.card.rank + ":" + c.card.suit).OrderBy(c => c))
				+ " / " + s.numcardText.text + " / " + s.listCardGameCast.Count + " " + string.Join(",", s.listPlayer.Select(p => p.listCardGameCast.Count));
			string before = table();
			int session = Config.sessionId;
			Harness.CutConnection();
			// A new session id and a hidden LockScene show that sign-in went through again.
			Assert.True(Harness.Until(() => Config.sessionId != session && !LockScene.Instance.gameObject.activeSelf), "no reconnect");
			Assert.True(Harness.Until(() => Shown(s.bocbaiButton)));
			// The same screen instance is kept and refilled, not reloaded.
			Assert.Same(s, TaLaScreen.Instance);
			Assert.Equal(before, table());
			Harness.Sent(MsgId.M_SKIP, () => Harness.Tap("TaLaScreen", "boc"));
			// The draw after the reconnect brings the hand to 10 and offers a cast.
			Assert.True(Harness.Until(() => s.listCardGameInMyHand.Count == 10 && Shown(s.danhButton)), "the round did not go on");
		}

		/// <summary>Two players join during a two-player round: the result is applied once, so one
		/// stream of coins (one a frame) flies from the loser to the winner.</summary>
		[Fact]
		public void ResultsLeaveOutPlayersWaitingForTheNextRound()
		{
			TaLaScreen s = Deal("0:0 0:1 0:2 3:3 4:2 7:3 8:1 10:0 12:2 12:3", 1, 2);
			foreach (int id in new[] { 9002, 9003 })
				Feed(1010, new Writer().MatchPlayer(new Seat { user = new Account { id = id, name = "Bot " + id }, cash = 100000, state = -1 }), id, 0, 0.2f);
			Assert.Equal(-1, s.listPlayer[3].player.state);
			Writer end = new Writer().Int(2).MatchPlayerResult(Me, 1, 0, 1000).MatchPlayerResult(9001, 2, 0, -1000);
			Feed(1021, end.Hands(new List<Hand> { new Hand { userId = 9001, cards = S("1:1") } }), 0, 0, 0.5f);
			// Half a second at one coin a frame gives between 5 and 11 coins, allowing for frame
			// timing; a doubled result would give more.
			Assert.InRange(PlayerLoop.Objects.Count(o => o != null && o.name == "goldSprite(Clone)"), 5, 11);
			Assert.False(s.listPlayer[2].nhatSprite.gameObject.activeSelf || s.listPlayer[3].goldLabel.gameObject.activeSelf);
		}

		[Fact]
		public void TestSceneDealsThirteenCardsFaceDown()
		{
			Harness.Boot();
			Harness.Load("testTLMN");
			Harness.Tap("testTLMN", "Onclick");
			CardGame[] cards = Harness.Find("testTLMN").GetComponent<testTLMN>().listCardGameOnTableTransform.GetComponentsInChildren<CardGame>();
			// rank*4+suit is unique per card, for example 12:3 gives 51, so 13 distinct values
			// means 13 different cards.
			Assert.Equal(13, cards.Select(c => c.card.rank * 4 + c.card.suit).Distinct().Count());
			Assert.All(cards, c => Assert.Equal("card_back", c.cardSprite.CurrentSpriteName));
		}

		[Fact]
		public void SeatsShowThePlayerAndInviteToAnEmptySeat()
		{
			TaLaScreen s = Join(3);
			// Tapping a seat asks for that player's stat by id.
			Request stat = Harness.Sent(MsgId.C_GET_USER_STAT, () => s.listPlayer[1].SendMessage("showPopupInfo"));
			Assert.Equal(9001, stat.Int());
			ShortInfoPopup popup = ShortInfoPopup.Instance;
			Assert.Equal("Bot 1", popup.nameLabel.text);
			Assert.Equal("100K", popup.cashLabel.text);
			Feed(35, new Writer().UserStat(new Account { id = 9001, name = "Bot 1", level = 7 }, 20, 11), 0, 0, 0.2f);
			Assert.Equal("Level 7", popup.levelLabel.text);
			// The stat packet gives 20 games and 11 wins, shown as "11/20".
			Assert.Equal("11/20", popup.winLabel.text);
			// The invite carries the table id 5.
			Assert.Equal(5, Harness.Sent(MsgId.C_INVITE_PLAYER, () => s.listPlayer[3].SendMessage("QuickInvite")).to.id);
			// a VIP leaves the seat to a player who is not one
			Feed(1010, new Writer().MatchPlayer(new Seat { user = new Account { id = 9003, name = "Bot 3", vip = 2 }, cash = 100000, state = 0 }), 9003, 0, 0.2f);
			Assert.True(s.listPlayer[3].vipIcon2.activeSelf);
			Feed(1018, null, 9003);
			Feed(1010, new Writer().MatchPlayer(new Seat { user = new Account { id = 9004, name = "Bot 4" }, cash = 100000, state = 0 }), 9004, 0, 0.2f);
			Assert.Equal("Bot 4", s.listPlayer[3].nameLabel.text);
			// A player without VIP who takes the seat shows no VIP icon.
			Assert.False(s.listPlayer[3].vipIcon1.activeSelf || s.listPlayer[3].vipIcon2.activeSelf);
		}

		[Fact]
		public void OpensWithNoTableAndAsksForTheQuickShop()
		{
			Harness.SignIn();
			Config.currentTable = null;
			// Loading the table screen with no table still asks for the quick shop, and
			// TaLaScreen.table stays null.
			Harness.Sent(MsgId.C_SHOP_QUICK, () => Harness.Load("TaLaScreen"));
			Assert.Null(TaLaScreen.table);
		}
	}
}
