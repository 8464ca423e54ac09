/*
 * These tests drive the client's lobby screens through the Harness against the in-process
 * GameServer. Each test signs in, opens the game list or a game's table list, and taps objects by
 * name and method. It then checks either the UI labels and sprites or the requests the server
 * received. The helpers build on each other: List signs in and waits, Tables opens a game's table
 * list, and Rows, Id and Seats read the shown rows of either row kind. Other acts as a second
 * player on its own TCP connection, so server state changes without the client asking.
 */
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The game list and the table lists, against the server's lobby data (Data/lobby.txt,
	/// Data/tables.txt: Tá Lả tables 1-4, table 2 full, table 4 above the user's chips; Xóc Đĩa
	/// tables all full).
	/// </summary>
	public class LobbyTests
	{
		static ListGameScreen List()
		{
			// The offer and rank labels fill from answers that arrive after the screen opens, so
			// the wait keeps later reads from seeing empty text; Until returning false fails the
			// Assert.
			Harness.SignIn();
			Assert.True(Harness.Until(() => ListGameScreen.Instance.offerLabel.text != "" && ListGameScreen.Instance.rankLabel.text != ""));
			return ListGameScreen.Instance;
		}

		/// <summary>The table list of a game, opened by its tile; the shown rows once they came.</summary>
		static MonoBehaviour[] Tables(string game)
		{
			List();
			Harness.Tap(game, "TouchPlayGame");
			Assert.Equal("ManageTableScreen", LockScene.currentScreen);
			Assert.True(Harness.Until(() => Rows().Length > 0));
			return Rows();
		}

		static MonoBehaviour[] Rows()
		{
			// Blank filler rows keep their id label hidden, so only rows with an active id label
			// count; TableGame rows come before Table9Game rows in the array.
			return ManageTableScreen.Instance.GetComponentsInChildren<TableGame>().Where(r => r.idLabel.gameObject.activeSelf).Cast<MonoBehaviour>()
				.Concat(ManageTableScreen.Instance.GetComponentsInChildren<Table9Game>().Where(r => r.idLabel.gameObject.activeSelf)).ToArray();
		}

		static string Id(MonoBehaviour row)
		{
			// Any row that is not a TableGame is cast to Table9Game, so another MonoBehaviour
			// throws InvalidCastException.
			return row is TableGame ? ((TableGame)row).idLabel.text : ((Table9Game)row).idLabel.text;
		}

		static string Seats(MonoBehaviour row)
		{
			// Only valid for TableGame rows: one sprite name per seat icon, joined by spaces, as
			// "nguoiTrang nguoiTrang nguoiDen nguoiDen".
			return string.Join(" ", ((TableGame)row).playerCountIcons.Select(i => i.CurrentSpriteName));
		}

		/// <summary>A request of another player on a connection of its own, once the server answered.</summary>
		static void Other(TcpClient client, Session other, MsgId type, Writer body)
		{
			// Counting the bytes already waiting first means the wait ends only when new bytes
			// come, not on earlier buffered ones; SpinUntil gives up after 5000 ms and returns
			// false.
			int before = client.Available;
			// The frame is built under the second session's key, so the server reads it as coming
			// from that session.
			byte[] frame = Frame.Build((int)type, body.ToArray(), 0, null, null, other.key);
			client.GetStream().Write(frame, 0, frame.Length);
			Assert.True(SpinWait.SpinUntil(() => client.Available > before, 5000));
		}

		static void Quit()
		{
			// The quit goes out through ClientRequest directly, not a button, and half a second of
			// ticks lets the client handle the answer.
			Harness.Sent(MsgId.C_QUIT_TABLE, () => ClientRequest.TableQuit());
			Harness.Tick(0.5f);
		}

		[Fact]
		public void GameListShowsGoldGamesBadgesRankNewsAndOffer()
		{
			ListGameScreen screen = List();
			Assert.True(Harness.Until(() => Notifications.Instance.titleLabel.text != "" && screen.mailCount.text != ""));
			string look = Harness.Screen;
			// The label must show the server's own gold for this user, formatted by
			// Config.FormatGold.
			Assert.Contains("goldLabel \"" + Config.FormatGold(Harness.Server.User(Config.user.id).gold) + "\"", look);
			// Tiles appear for phom and xocdia only, in that order.
			Assert.Equal(new[] { "phom", "xocdia" }, screen.GetComponentsInChildren<ItemGame>().Select(g => g.name));
			Assert.Equal("3", screen.mailCount.text);
			Assert.True(screen.mailBadge.activeSelf);
			Assert.False(screen.supportBadge.activeSelf);
			Assert.Equal("Hạng 2", screen.rankLabel.text);
			Assert.StartsWith("1. Binh Tran\n2. An Nguyen", screen.topRankLabel.text);
			Assert.StartsWith("1. Binh Tran 2.500.000", screen.eventRankLabel.text);
			Assert.Equal("Ưu đãi đặc biệt", screen.offerLabel.text);
			// the carousel opens on the most played game (xocdia) and pages to Tá Lả
			ItemDotGame[] dots = screen.GetComponentsInChildren<ItemDotGame>();
			Assert.Equal("cham_do cham_vang", string.Join(" ", dots.Select(d => d.dot.CurrentSpriteName)));
			// PrevGame moves the highlight to the first dot, and the phom tile then has full scale
			// 1.
			Harness.Tap("ListGameScreen", "PrevGame");
			Assert.Equal("cham_vang cham_do", string.Join(" ", dots.Select(d => d.dot.CurrentSpriteName)));
			Assert.Equal(1f, Harness.Find("phom").GetComponent<ItemGame>().itemGameObject.transform.localScale.x);
			// notifications one at a time; announcements cross the screen in turn
			Assert.Equal("Chào mừng", Notifications.Instance.titleLabel.text);
			// Each Next shows the following notification; after the second one the panel hides
			// itself.
			Harness.Tap("notifications", "Next");
			Assert.Equal("Sự kiện ghép chữ", Notifications.Instance.titleLabel.text);
			Harness.Tap("notifications", "Next");
			Assert.False(Notifications.Instance.gameObject.activeSelf);
			Assert.True(Harness.Until(() => screen.announecement.label.text.StartsWith("Nạp thẻ")));
		}

		[Fact]
		public void TalaListShowsItsTablesAndATapJoins()
		{
			MonoBehaviour[] rows = Tables("phom");
			// Opening a tile sets Config.gameTID to that game, whose domain later table requests
			// use.
			Assert.Equal("phom", Config.gameTID.domain);
			Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(Id));
			Assert.Equal("Tá lả vui vẻ", ((TableGame)rows[0]).nameTableLabel.text);
			Assert.Equal("nguoiTrang nguoiTrang nguoiDen nguoiDen", Seats(rows[0]));
			// blank rows fill the list
			Assert.Equal(6, ManageTableScreen.Instance.GetComponentsInChildren<TableGame>().Length);
			// another player (binh) sits at table 1, which is then full, and leaves: the list asked again follows
			using (TcpClient client = new TcpClient(Config.serverHost, Harness.Server.Port)) {
				Session other = null;
				// The lambda also assigns other as a side effect; it waits for the server's first
				// bytes and for a session that has no user yet, which is the new connection's.
				Assert.True(Harness.Until(() => client.Available > 0 && (other = Harness.Server.Sessions.FirstOrDefault(x => x.user == null)) != null));
				// The session is bound to user 2 on the server directly, without a sign-in.
				other.user = Harness.Server.User(2);
				foreach (MsgId type in new[] { MsgId.C_JOIN_TABLE, MsgId.C_QUIT_TABLE }) {
					// Int(1) is the table id, used for both the join and the quit.
					Other(client, other, type, new Writer().Int(1));
					// Reset asks for the list again; only then do the seats show the other
					// player's change.
					Harness.Tap("ManageTableScreen", "Reset");
					string seats = type == MsgId.C_JOIN_TABLE ? "nguoiTrang nguoiTrang nguoiTrang nguoiTrang" : "nguoiTrang nguoiTrang nguoiDen nguoiDen";
					Assert.True(Harness.Until(() => Rows().Length == 4 && Seats(Rows()[0]) == seats), type + "");
					if (type == MsgId.C_JOIN_TABLE) {
						// Tapping a full row sends C_SEARCH_TABLE rather than a join, and the
						// server's refusal shows in the toast.
						Harness.Sent(MsgId.C_SEARCH_TABLE, () => Rows()[0].SendMessage("Click"));
						Assert.Equal("Bàn đã đầy.", Toat.Instance.txtToat.text);
					}
				}
			}
			TableGame first = (TableGame)Rows()[0];
			// Once the other player has left, table 1 has room again, so the tap joins it and the
			// request carries table id 1.
			Request join = Harness.Sent(MsgId.C_JOIN_TABLE, () => first.SendMessage("Click"));
			Assert.Equal(1, join.Int());
			Assert.True(Harness.Until(() => LockScene.currentScreen == "TaLaScreen"));
		}

		[Fact]
		public void AFullOrTooDearTableIsRefusedAndTheListAskedAgain()
		{
			foreach (string id in new[] { "2", "4" }) {
				// Tables runs again for each id, so each refusal starts from a freshly opened
				// list.
				MonoBehaviour row = Tables("phom").First(r => Id(r) == id);
				Harness.Sent(MsgId.C_SEARCH_TABLE, () => row.SendMessage("Click"));
				Assert.Equal("ManageTableScreen", LockScene.currentScreen);
				// Table 2 is refused as full, and table 4 as above the user's chips.
				Assert.Equal(id == "2" ? "Bàn đã đầy." : "Bạn không đủ chip để vào bàn này.", Toat.Instance.txtToat.text);
			}
		}

		[Fact]
		public void PlayNowJoinsTheFirstFreeTableTheUserCanAffordOrCreatesOne()
		{
			Tables("phom");
			Request join = Harness.Sent(MsgId.C_JOIN_TABLE, () => Harness.Tap("ManageTableScreen", "PlayNow"));
			Assert.Equal(1, join.Int());
			Assert.True(Harness.Until(() => LockScene.currentScreen == "TaLaScreen"));
			Quit();
			// with every table full the Tá Lả create request goes out (cược lớn 1) and the new table joins
			Tables("phom");
			// Every table on the server is marked full by setting its size to maxPlayers, which
			// leaves PlayNow no table to join.
			foreach (GameTable t in Harness.Server.GameTables("phom"))
				t.size = t.maxPlayers;
			Request create = Harness.Sent(MsgId.C_CREATE_TABLE, () => Harness.Tap("ManageTableScreen", "PlayNow"));
			Assert.Equal("An Nguyen", create.String());
			// The create body is the name, then five ints in this order.
			Assert.Equal(new[] { 10000, 0, 0, 0, 1 }, new[] { create.Int(), create.Int(), create.Int(), create.Int(), create.Int() });
			Assert.Equal("phom", create.to.domain);
			// After the create, the list holds only the new table.
			Assert.True(Harness.Until(() => Rows().Length == 1 && Seats(Rows()[0]) == "nguoiDen nguoiDen nguoiDen nguoiDen"));
			Harness.Sent(MsgId.C_JOIN_TABLE, () => Rows()[0].SendMessage("Click"));
			Assert.True(Harness.Until(() => LockScene.currentScreen == "TaLaScreen"));
		}

		[Fact]
		public void AFullGameGetsACreatedTable()
		{
			MonoBehaviour[] rows = Tables("xocdia");
			// Every xocdia table is full, so the first Table9Game already shows (9/9).
			Table9Game full = rows.OfType<Table9Game>().First();
			Assert.Equal("(9/9)", full.txtPlayers.text);
			Request create = Harness.Sent(MsgId.C_CREATE_TABLE, () => Harness.Tap("ManageTableScreen", "PlayNow"));
			Assert.Equal("An Nguyen", create.String());
			// the lowest bet of the user's channel: 500.000 chips are in "Trung lưu"
			Assert.Equal(10000, create.Int());
			Assert.Equal("xocdia", create.to.domain);
			// The created table comes back alone, with no players.
			Assert.True(Harness.Until(() => Rows().Length == 1 && ((Table9Game)Rows()[0]).txtPlayers.text == "(0/9)"));
			Harness.Sent(MsgId.C_JOIN_TABLE, () => Rows()[0].SendMessage("Click"));
			Assert.True(Harness.Until(() => LockScene.currentScreen == "XocDiaScreen"));
		}

		[Fact]
		public void OfferOpensItsPopupAndAPaymentClosesIt()
		{
			List();
			Harness.Sent(MsgId.C_SHOP_OFFER, () => Harness.Tap("ListGameScreen", "TouchSpecialOffer"));
			Assert.True(Harness.Until(() => SpecialOfferPopup.Instance != null));
			Assert.Equal("Ưu đãi đặc biệt", SpecialOfferPopup.Instance.nameLabel.text);
			Assert.NotEmpty(SpecialOfferPopup.Instance.GetComponentsInChildren<ShopItemPrefab>());
			// Message 81 with no body stands for the payment answer; feeding it while the popup is
			// open closes the popup.
			Harness.Feed(81, null);
			Assert.True(Harness.Until(() => SpecialOfferPopup.Instance == null));
			// without an open offer the payment answer goes through without an error
			Assert.DoesNotContain("Exception", Harness.Errors(() => {
				Harness.Feed(81, null);
				Harness.Tick(0.5f);
			}));
		}

		[Fact]
		public void BinhTableOpensTheMauBinhScreen()
		{
			List();
			// The current game is set to binh by hand, and the fed table (message 1000) also has
			// the binh domain; the client then opens MauBinhScreen.
			Config.gameTID = new TID(0, 3, "binh");
			Harness.Feed(1000, new Writer().Table(new GameTable { id = 5, domain = "binh" }));
			Harness.Tick(0.1f);
			Assert.Equal("MauBinhScreen", LockScene.currentScreen);
		}

		[Fact]
		public void LogoutForgetsTheAccountAndGoesToTheLoginScreen()
		{
			List();
			// A stored auth type lets the test check that Logout removes it.
			PlayerPrefs.SetInt(App360Plugin.OLD_AUTHEN_TYPE, 3);
			Harness.Tap("ListGameScreen", "Logout");
			Assert.Equal("MMainLoginScreen", LockScene.currentScreen);
			Assert.False(PlayerPrefs.HasKey(App360Plugin.OLD_AUTHEN_TYPE));
		}
	}
}
