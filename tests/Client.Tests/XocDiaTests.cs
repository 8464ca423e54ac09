/*
 * Drives XocDiaScreen end to end through Harness: server packets are fed by id and sender, button
 * taps go by name, frames are ticked, and each step checks either the screen's labels, seats and
 * sprites or the request it sent. Every test signs in first and sets Config.gameTID before any
 * table packet or join, and Join also waits for a fresh screen instance. Door labels read as the
 * door total over the user's own bet, for example "3K\n0".
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>The Xóc Đĩa table through XocDiaScreen: packets in, taps by SendMessage, the screen or the
	/// request out. Doors: 0 chẵn, 1 lẻ, 2 bốn đỏ, 3 bốn trắng, 4 ba đỏ, 5 ba trắng.</summary>
	public class XocDiaTests
	{
		/// <summary>
		/// User ids for the fake server and the senders of fed packets; Me is the signed-in user,
		/// who always sits in seat 0.
		/// </summary>
		const int Me = 1, Binh = 2, Cuong = 3;

		/// <summary>
		/// Pads the given values with zeros to six doors, so Doors(0, 1000) gives {0, 1000, 0, 0,
		/// 0, 0}; more than six values makes the array size negative and throws.
		/// </summary>
		static long[] Doors(params long[] v) { return v.Concat(new long[6 - v.Length]).ToArray(); }

		/// <summary>An xocdia table of 9 seats: the user (10000 chips) first, Binh (the boss, 20000 chips)
		/// seven seats on (the eighth of the nine), history 4, 1, 0 red coins.</summary>
		static GameTable Table(int state, long[] totals)
		{
			// Only state and door totals vary per test; bossId Binh matches seat 7, and results is
			// the history the screen paints.
			GameTable t = new GameTable { id = 11, domain = "xocdia", name = "Xóc đĩa 1", minBet = 1000, maxPlayers = 9, seats = new Seat[9],
				state = state, bossId = Binh, timePlay = 15, results = new List<int> { 4, 1, 0 }, totals = totals };
			t.seats[0] = new Seat { user = Harness.Server.User(Me), cash = 10000 };
			// All other seats stay null, which is why seat 1 starts empty and Cuong later takes
			// it.
			t.seats[7] = new Seat { user = Harness.Server.User(Binh), cash = 20000 };
			return t;
		}

		/// <summary>1010 with the table, as the lobby's join brings it; waits for the screen's start.</summary>
		static XocDiaScreen Join(int state = GameTable.FREE, long[] totals = null)
		{
			Harness.SignIn();
			Config.gameTID = new TID(0, 3, "xocdia");
			// The previous instance is kept so the wait passes only for a new screen whose seat 0
			// already holds the user.
			XocDiaScreen old = XocDiaScreen.Instance;
			// Default totals are 3000 on chẵn, 1000 on lẻ and 2000 on ba trắng, with none of it
			// the user's.
			Harness.Feed(1010, new Writer().Table(Table(state, totals ?? Doors(3000, 1000, 0, 0, 0, 2000))), Me);
			Assert.True(Harness.Until(() => XocDiaScreen.Instance != null && XocDiaScreen.Instance != old && XocDiaScreen.Instance.listPlayer[0].matchPlayer != null));
			return XocDiaScreen.Instance;
		}

		static string[] History(XocDiaScreen s)
		{
			// Passing true includes inactive children, so every history item is read, in order.
			return s.historyTransform.GetComponentsInChildren<XocDiaItemChanLe>(true).Select(i => i.item.CurrentSpriteName).ToArray();
		}

		[Fact]
		public void JoinShowsSeatsBossHistoryAndDoorsThenOthersComeTalkAndAllGo()
		{
			XocDiaScreen s = Join();
			Assert.Equal("An Nguyen", s.listPlayer[0].txtName.text);
			Assert.Equal("Binh Tran", s.listPlayer[7].txtName.text);
			Assert.False(s.listPlayer[1].userObj.activeSelf);
			Assert.True(s.listPlayer[7].homeObj.activeSelf);
			Assert.False(s.listPlayer[0].homeObj.activeSelf);
			// history in red coins: 4 and 0 are chẵn, 1 is lẻ
			Assert.Equal(new[] { "an_do", "an_xam", "an_do" }, History(s));
			Assert.Equal("3K\n0", s.cuaChan.text);
			Assert.Equal("2K\n0", s.cuaBaTrang.text);
			// In the free state the loading marker shows along with the waiting message.
			Assert.True(s.loadTest.gameObject.activeSelf);
			Assert.Equal("Chờ ván mới", s.thongBaoLabel.text);

			Harness.Feed(1010, new Writer().MatchPlayer(new Seat { user = Harness.Server.User(Cuong), cash = 5000 }), Cuong);
			Harness.Tick(0.1f);
			Assert.Equal("Cuong Le", s.listPlayer[1].txtName.text);
			// Packet 60 carries the text and -1, and the text shows over the sender's seat.
			Harness.Feed(60, new Writer().String("chào").Int(-1), Cuong);
			Harness.Tick(0.1f);
			Assert.Equal("chào", s.listPlayer[1].chatText.text);
			// Packet 1018 from another player empties only that seat; from the user it leaves the
			// table.
			Harness.Feed(1018, null, Cuong);
			Harness.Tick(0.1f);
			Assert.Null(s.listPlayer[1].matchPlayer);
			Harness.Feed(1018, null, Me);
			Assert.True(Harness.Until(() => LockScene.currentScreen == "ManageTableScreen"));
		}

		[Fact]
		public void RegistersAndLeavesAsBoss()
		{
			XocDiaScreen s = Join();
			Assert.False(s.huyCaiButton.activeSelf);
			// Sent runs the action and checks that a request of that id goes out, returning it for
			// inspection.
			Harness.Sent(MsgId.X_BOSS_REGISTER, () => Harness.Tap("XocDiaScreen", "DangKyCai"));
			// Packet 3004 names the boss; the home icon moves from seat 7 to seat 0 and the
			// register and cancel buttons swap.
			Harness.Feed(3004, new Writer().Int(Me));
			Assert.True(s.listPlayer[0].homeObj.activeSelf);
			Assert.False(s.listPlayer[7].homeObj.activeSelf);
			Assert.True(s.huyCaiButton.activeSelf);
			Assert.False(s.dangKyCaiButton.activeSelf);

			Harness.Sent(MsgId.X_BOSS_UNREGISTER, () => Harness.Tap("XocDiaScreen", "HuyCai"));
			// Boss id 0 matches no seat, so no home icon is shown and registering is offered
			// again.
			Harness.Feed(3004, new Writer().Int(0));
			Assert.False(s.listPlayer[0].homeObj.activeSelf);
			Assert.True(s.dangKyCaiButton.activeSelf);
		}

		[Fact]
		public void TheShakeOpensTheBettingAndTheBossStartsIt()
		{
			XocDiaScreen s = Join();
			// 1009 from Binh marks his seat waiting; 3000 then starts the shake, hiding that mark
			// and the loader and zeroing every door.
			Harness.Feed(1009, null, Binh);
			Assert.True(s.listPlayer[7].waitPlayerText.gameObject.activeSelf);
			Harness.Feed(3004, new Writer().Int(Me));
			Harness.Feed(3000, null);
			Assert.False(s.loadTest.gameObject.activeSelf);
			Assert.False(s.listPlayer[7].waitPlayerText.gameObject.activeSelf);
			Assert.Equal("0\n0", s.cuaChan.text);
			Assert.Equal("Nhà cái đang xóc", s.thongBaoLabel.text);
			// After 6 s the dish is at scale 1.2, and 1.5 s later it is back at 1 with betting
			// open, compared to two decimals.
			Harness.Tick(6f);
			Assert.Equal(1.2f, s.dia.transform.localScale.x, 2);
			// the betting opens on the frames, before the network answers (frames run ahead of it)
			Harness.Sent(MsgId.X_START_BET, () => {
				Harness.Tick(1.5f);
				Assert.Equal(1f, s.dia.transform.localScale.x, 2);
				Assert.Equal("Đặt cược", s.thongBaoLabel.text);
				// The countdown lies between 1 and the table's timePlay of 15.
				Assert.InRange(int.Parse(s.secondLabel.text), 1, 15);
			});
		}

		[Fact]
		public void BetsRevertsDoublesAndCancelsUpdateDoorsAndSeats()
		{
			XocDiaScreen s = Join(GameTable.PLAYING, Doors());
			Request bet = Harness.Sent(MsgId.X_BET, () => Harness.Tap("XocDiaScreen", "CuaLe"));
			// One tap on lẻ asks for minBet 1000 on door 1; the bytes are read back by wrapping
			// them in a new Request.
			Assert.Equal(Doors(0, 1000), new Request(bet.type, 0, null, null, bet.bytes).Longs());
			// 3001 holds the bettor, their own bets and the door totals; each packet replaces the
			// last, so cash is 10000 minus 0 + 1000 + 1000 = 8000, not 7000.
			Harness.Feed(3001, new Writer().Int(Me).Longs(Doors(0, 1000)).Longs(Doors(0, 1000)));
			Harness.Feed(3001, new Writer().Int(Me).Longs(Doors(0, 1000, 1000)).Longs(Doors(0, 1000, 1000)));
			Assert.Equal("1K\n1K", s.cuaBonDo.text);
			Assert.Equal(8000, s.listPlayer[0].matchPlayer.cash);

			Harness.Sent(MsgId.X_REVERT, () => Harness.Tap("XocDiaScreen", "HoanCuoc"));
			// The revert leaves own bets at {0, 1000}, so cash is 10000 − 1000 = 9000 and bốn đỏ
			// drops to 0.
			Harness.Feed(3002, new Writer().Int(Me).Longs(Doors(0, 1000)).Longs(Doors(0, 1000)));
			Assert.Equal("0\n0", s.cuaBonDo.text);
			Assert.Equal(9000, s.listPlayer[0].matchPlayer.cash);

			// Binh's own bets come off his cash (20000 − 5000 = 15000) but not the user's line, so
			// lẻ still shows the user's 1K.
			Harness.Feed(3001, new Writer().Int(Binh).Longs(Doors(5000)).Longs(Doors(5000, 1000)));
			Assert.Equal("5K\n0", s.cuaChan.text);
			Assert.Equal("1K\n1K", s.cuaLe.text);
			Assert.Equal(15000, s.listPlayer[7].matchPlayer.cash);

			Harness.Sent(MsgId.X_DOUBLE, () => Harness.Tap("XocDiaScreen", "GapDoi"));
			Harness.Sent(MsgId.X_CANCEL, () => Harness.Tap("XocDiaScreen", "HuyCuoc"));
			// Only the cancel is answered: own bets all zero give back the full 10000.
			Harness.Feed(3003, new Writer().Int(Me).Longs(Doors()).Longs(Doors(5000)));
			Assert.Equal("0\n0", s.cuaLe.text);
			Assert.Equal(10000, s.listPlayer[0].matchPlayer.cash);
		}

		[Fact]
		public void TheDishOpensOnTheResultThenWinningsAndBalances()
		{
			XocDiaScreen s = Join(GameTable.PLAYING, Doors());
			Harness.Feed(3001, new Writer().Int(Me).Longs(Doors(0, 1000, 0, 0, 1000)).Longs(Doors(0, 1000, 0, 0, 1000)));
			// lẻ and ba đỏ win: three red coins
			Harness.Feed(1021, new Writer().Int(7).Ints(new[] { 1, 4 }).Longs(Doors(0, 1000, 0, 0, 3000)));
			// Balances 14000 and 16000 against seat cash 10000 and 20000 yield the +4K and −4K
			// seat labels.
			Harness.Feed(50, new Writer().Balance(new Account { id = Me, gold = 14000 }));
			Harness.Feed(50, new Writer().Balance(new Account { id = Binh, gold = 16000 }));
			Harness.Tick(0.5f);
			// The seat's gold label stays empty until after the result message appears.
			Assert.Equal("", s.listPlayer[0].goldLabel.text);
			Assert.True(Harness.Until(() => s.thongBaoLabel.text.StartsWith("Cửa thắng")));
			Assert.Equal("Cửa thắng: Lẻ Ba đỏ\nBạn thắng +4K", s.thongBaoLabel.text);
			// Lẻ with ba đỏ means three red coins on the dish, matching SoMatDo({1, 4}).
			Assert.Equal(3, s.dia.listResults.Count(c => c.item.CurrentSpriteName == "cham2_to"));
			Assert.Equal(new[] { "an_do", "an_xam", "an_do", "an_xam" }, History(s));
			Assert.True(s.loadTest.gameObject.activeSelf);
			Harness.Tick(0.1f);
			Assert.Equal("+4K", s.listPlayer[0].goldLabel.text);
			Assert.Equal("-4K", s.listPlayer[7].goldLabel.text);
			Harness.Tick(3f);
			Assert.False(s.listPlayer[0].goldLabel.gameObject.activeSelf);
			Assert.Equal(14000, s.listPlayer[0].matchPlayer.cash);
			Assert.EndsWith("14K", s.listPlayer[0].txtChip.text);
		}

		[Fact]
		public void AJoinDuringTheShakeBetsWhenTheBettingOpens()
		{
			Harness.SignIn();
			// The shake is made long so the quit and rejoin land inside it; the finally block puts
			// both timings back.
			int pause = Session.XocDiaPause, shake = Session.XocDiaShake;
			Session.XocDiaPause = 100;
			Session.XocDiaShake = 3000;
			try {
				Harness.Server.Tables.Add(new GameTable { id = 99, domain = "xocdia", minBet = 1000, maxPlayers = 9, seats = new Seat[9], timePlay = 15 });
				tofu.god.model.TableInfo info = new tofu.god.model.TableInfo { id = 99 };
				Config.gameTID = new TID(0, 3, "xocdia");
				ClientRequest.TableJoin(info);
				Assert.True(Harness.Until(() => XocDiaScreen.Instance != null && XocDiaScreen.Instance.thongBaoLabel.text == "Nhà cái đang xóc"));
				// out and in again while the dish shakes: the round goes on without the user
				Harness.Sent(MsgId.C_QUIT_TABLE, () => ClientRequest.TableQuit());
				Assert.True(Harness.Until(() => LockScene.currentScreen == "ManageTableScreen"));
				ClientRequest.TableJoin(info);
				// Rejoining mid-shake first shows the waiting message, then the next shake and
				// betting, where a tap on chẵn counts as 1K total and 1K own.
				Assert.True(Harness.Until(() => XocDiaScreen.Instance != null && XocDiaScreen.Instance.thongBaoLabel.text == "Chờ ván mới"));
				Assert.True(Harness.Until(() => XocDiaScreen.Instance.thongBaoLabel.text == "Nhà cái đang xóc"));
				Assert.True(Harness.Until(() => XocDiaScreen.Instance.thongBaoLabel.text == "Đặt cược"));
				Harness.Tap("XocDiaScreen", "CuaChan");
				Assert.True(Harness.Until(() => XocDiaScreen.Instance.cuaChan.text == "1K\n1K"));
			} finally {
				Session.XocDiaPause = pause;
				Session.XocDiaShake = shake;
			}
		}

		/// <summary>
		/// The order of winning doors does not change the count, as {0, 2} and {2, 0} both give 4.
		/// </summary>
		[Theory]
		[InlineData(new[] { 0, 2 }, 4)]
		[InlineData(new[] { 2, 0 }, 4)]
		[InlineData(new[] { 1, 4 }, 3)]
		[InlineData(new[] { 0 }, 2)]
		[InlineData(new[] { 1, 5 }, 1)]
		[InlineData(new[] { 0, 3 }, 0)]
		public void TheWinningDoorsGiveTheRedCoins(int[] arrMatchWin, int red)
		{
			Assert.Equal(red, XocDiaScreen.SoMatDo(arrMatchWin));
		}

		/// <summary>The connection drops after a bet on a table of the server: signed in again, the table
		/// comes back with the door totals and the user's own bets, and the user bets on in that round.</summary>
		[Fact]
		public void AReconnectBringsBackTheTableAndOwnBets()
		{
			Harness.SignIn();
			// Short pause and shake bring the betting phase quickly after the join.
			Session.XocDiaPause = Session.XocDiaShake = 100;
			Config.gameTID = new TID(0, 3, "xocdia");
			ClientRequest.TableTLBaseCreate("Bàn của An", 1000, 0, 0, 0);
			Assert.True(Harness.Until(() => Harness.Server.Tables.Any(t => t.name == "Bàn của An")));
			// Joins the table just created, the last one the server holds.
			ClientRequest.TableJoin(new tofu.god.model.TableInfo { id = Harness.Server.Tables.Last().id, tid = new TID(0, 2, "xocdia") });
			Assert.True(Harness.Until(() => XocDiaScreen.Instance != null && XocDiaScreen.Instance.thongBaoLabel.text == "Đặt cược"), "no betting");
			XocDiaScreen s = XocDiaScreen.Instance;
			Harness.Sent(MsgId.X_BET, () => Harness.Tap("XocDiaScreen", "CuaLe"));
			Assert.True(Harness.Until(() => s.cuaLe.text == "1K\n1K"));
			int session = Config.sessionId;
			Harness.CutConnection();
			// A new session id with the lock screen hidden marks the reconnect as finished.
			Assert.True(Harness.Until(() => Config.sessionId != session && !LockScene.Instance.gameObject.activeSelf), "no reconnect");
			// The same screen object survives the reconnect and is refilled in place.
			Assert.Same(s, XocDiaScreen.Instance);
			Assert.Equal("1K\n1K", s.cuaLe.text);
			// The user's seat cash is the account gold less the single 1000 bet.
			Assert.Equal(Config.balance.gold - 1000, s.listPlayer[0].matchPlayer.cash);
			Assert.Equal("Đặt cược", s.thongBaoLabel.text);
			Harness.Sent(MsgId.X_BET, () => Harness.Tap("XocDiaScreen", "CuaLe"));
			// A second tap raising lẻ to 2K on both lines shows the same round went on.
			Assert.True(Harness.Until(() => s.cuaLe.text == "2K\n2K"), "the round did not go on");
		}
	}
}
