/*
 * Drives the profile and social popups the way the game list's buttons do: sign in, open a popup,
 * send its handler messages, wait for server replies, then check the popup's text against the
 * client's Config copy and the server's own account. Open and Me are shared by every test. Me
 * rereads the server account on each access, so it reflects changes made earlier in the same test.
 * The steps inside each test depend on one another, for example a password that was already
 * changed or a reward that was already claimed, so their order must be kept.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The profile, friends, missions, support, guide, rank rewards, lucky wheel and ghép chữ
	/// popups, opened from the game list as its buttons do, against the server's social data.
	/// </summary>
	public class ProfileTests
	{
		/// <summary>
		/// Signs in, taps OpenPopup with the popup type's name, and finds the popup by type right
		/// away. The tap must therefore create the popup within the same call, or the NotNull check
		/// fails.
		/// </summary>
		static T Open<T>() where T : MonoBehaviour
		{
			Harness.SignIn();
			Harness.Tap("ListGameScreen", "OpenPopup", typeof(T).Name);
			T popup = UnityEngine.Object.FindObjectOfType<T>();
			Assert.NotNull(popup);
			return popup;
		}

		/// <summary>
		/// Ticks 0.1 s after Close so the close has run over a frame before another popup is
		/// opened.
		/// </summary>
		static void Close(MonoBehaviour popup)
		{
			popup.SendMessage("Close");
			Harness.Tick(0.1f);
		}

		/// <summary>
		/// Looked up again on every read, from the server's accounts by the client's user id, so a
		/// check sees the server's current values and not a snapshot.
		/// </summary>
		static Account Me { get { return Harness.Server.User(Config.user.id); } }

		[Fact]
		public void ProfileShowsBalanceStatsAndEachGamesHistory()
		{
			UserInfo info = Open<UserInfo>();
			// Waits for both the three per-game rows and the stat line. They can arrive at
			// different times, and checking either one early would fail.
			Assert.True(Harness.Until(() => info.GetComponentsInChildren<ThanhTichItem>().Length == 3 && info.txtStat.text != ""));
			Assert.Equal(Config.FormatGold(Config.balance.gold), info.txtGold.text);
			// The expected numbers are the server's seeded totals. The 58% on the Tá Lả row is
			// that game's own rate, not 23/45, which would round to 51%.
			Assert.Equal("Thắng 23 / 45 ván", info.txtStat.text);
			ThanhTichItem phom = info.GetComponentsInChildren<ThanhTichItem>().First(r => r.nameGame.text == "Tá Lả");
			Assert.Equal("58%", phom.percentWin.text);
			phom.SendMessage("showHistory");
			Assert.True(Harness.Until(() => info.GetComponentsInChildren<MatchLogItem>().Length == 3));
			Assert.Equal("Thắng 50.000 - Ù tròn", info.GetComponentsInChildren<MatchLogItem>()[0].log.text);
			Assert.Equal("Tá Lả", info.txtHistoryGame.text);
			// the second look at a game comes from the row's cache
			int asked = Harness.Server.Received.Count(r => r.type == (int)MsgId.C_HISTORY_GAME);
			ThanhTichItem xocdia = info.GetComponentsInChildren<ThanhTichItem>().First(r => r.nameGame.text == "Xóc Đĩa");
			xocdia.SendMessage("showHistory");
			Assert.True(Harness.Until(() => info.GetComponentsInChildren<MatchLogItem>().Length == 2));
			phom.SendMessage("showHistory");
			// A fixed tick instead of Until, because the rows are expected without a request, and
			// the count below checks that none was sent.
			Harness.Tick(0.5f);
			Assert.Equal(3, info.GetComponentsInChildren<MatchLogItem>().Length);
			Assert.Equal("Tá Lả", info.txtHistoryGame.text);
			Assert.Equal(asked + 1, Harness.Server.Received.Count(r => r.type == (int)MsgId.C_HISTORY_GAME));
		}

		[Fact]
		public void ProfileChangesInfoAndPasswordCheckingTheOldOne()
		{
			UserInfo info = Open<UserInfo>();
			info.inputStatus.Text = "Chơi vui";
			info.inputPhone.Text = "0912345678";
			info.SendMessage("TouchUpdateInfo");
			Assert.True(Harness.Until(() => Toat.Instance.txtToat.text == "Cập nhật thông tin thành công"));
			// Checked on both sides: the server account and the client's Config.user must both
			// hold the new status.
			Assert.Equal("Chơi vui", Me.status);
			Assert.Equal("Chơi vui", Config.user.status);
			info.inputOldPass.Text = "123456";
			info.SendMessage("TouchChangePass");
			// No wait here. An empty new password is turned down on the client before any request
			// is sent.
			Assert.Equal("Mật khẩu mới không được để trống", ThongBao.Instance.txtInfo.text);
			info.inputOldPass.Text = "sai";
			info.inputNewPass.Text = "654321";
			info.SendMessage("TouchChangePass");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Mật khẩu cũ không đúng"));
			// The rejected attempt must leave the server's password as it was.
			Assert.Equal("123456", Me.password);
			info.inputOldPass.Text = "123456";
			info.SendMessage("TouchChangePass");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Đổi mật khẩu thành công"));
			Assert.Equal("654321", Me.password);
			// The stored password in PlayerPrefs follows the change as well.
			Assert.Equal("654321", PlayerPrefs.GetString(App360Plugin.MEGAWIN_PASSWORD));
		}

		[Fact]
		public void GuestLinksAnAccountAndGetsTheBonus()
		{
			UserInfo info = Open<UserInfo>();
			info.inputLinkUser.Text = "an";
			info.inputLinkPass.Text = "123456";
			info.SendMessage("TouchLink");
			// The signed-in account starts out linked, so the first link attempt is refused.
			Assert.True(Harness.Until(() => Toat.Instance.txtToat.text == "Tài khoản đã được liên kết"));
			Account me = Me;
			// Makes the server account a guest with no username, directly on the server object, so
			// the following attempts take the guest path.
			me.guest = true;
			me.username = "";
			info.inputLinkUser.Text = "binh";
			info.inputLinkPass.Text = "sai";
			info.SendMessage("TouchLink");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Mật khẩu tài khoản liên kết không đúng"));
			info.inputLinkPass.Text = "123456";
			info.SendMessage("TouchLink");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Tài khoản đã thuộc về Binh Tran. Chuyển sang tài khoản này?"));
			// Declines the switch to the existing account, so the test goes on with a new
			// username.
			ThongBao.Instance.SendMessage("CancelClick");
			info.inputLinkUser.Text = "an_moi";
			info.inputLinkPass.Text = "abcdef";
			info.SendMessage("TouchLink");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text.StartsWith("Liên kết tài khoản an_moi")));
			// The server gold read just before confirming is the base for the 20,000 bonus check.
			long gold = me.gold;
			ThongBao.Instance.SendMessage("OkClick");
			Assert.True(Harness.Until(() => Toat.Instance.txtToat.text == "Liên kết tài khoản thành công" && ThongBao.Instance.txtInfo.text == "Chúc mừng bạn nhận được 20.000 Chip."));
			Assert.True(Harness.Until(() => Config.balance.gold == gold + 20000));
			Assert.Equal("an_moi", PlayerPrefs.GetString(App360Plugin.MEGAWIN_USER_NAME));
			Assert.False(me.guest);
			// the game list comes back with the linked user
			Assert.True(Harness.Until(() => UserInfo.Instance == null && ListGameScreen.Instance != null));
		}

		[Fact]
		public void FriendsAreListedShownRemovedAndAsked()
		{
			FriendPopup popup = Open<FriendPopup>();
			// The server's seeded friend list holds one friend.
			Assert.True(Harness.Until(() => popup.GetComponentsInChildren<FriendGame>().Length == 1));
			FriendGame binh = popup.GetComponentsInChildren<FriendGame>()[0];
			Assert.Equal("Binh Tran", binh.name.text);
			binh.SendMessage("showUserInfo");
			Assert.Equal("Binh Tran", popup.infoUserPopup.txtName.text);
			// moiBanFB stays inactive when a listed friend's info is shown.
			Assert.False(popup.moiBanFB.activeSelf);
			popup.infoUserPopup.SendMessage("TouchRemoveFriend");
			Assert.True(Harness.Until(() => popup.GetComponentsInChildren<FriendGame>().Length == 0));
			// 99 is an id the server has no player for; 2 is one it has.
			popup.inputFriendId.Text = "99";
			popup.SendMessage("TouchAddFriend");
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Không tìm thấy người chơi"));
			popup.inputFriendId.Text = "2";
			popup.SendMessage("TouchAddFriend");
			Assert.True(Harness.Until(() => Toat.Instance.txtToat.text == "Gửi lời mời kết bạn thành công"));
			// asked twice, one request
			Harness.Sent(MsgId.C_ADD_FRIEND, () => popup.SendMessage("TouchAddFriend"));
			Harness.Tick(0.5f);
			// Although TouchAddFriend was sent twice, the first server session's box must hold
			// exactly one request to id 2 from this user.
			Assert.Single(Harness.Server.Sessions[0].Box.requests, f => f.userId == 2 && f.id == Config.user.id);
			popup.inputFriendId.Text = "";
			popup.SendMessage("TouchAddFriend");
			// An empty id is refused on the client, so the message is already there without
			// waiting.
			Assert.Equal("Bạn chưa nhập ID người chơi", ThongBao.Instance.txtInfo.text);
		}

		[Fact]
		public void MissionRewardIsClaimedOnceAndLiftsTheLevel()
		{
			Harness.SignIn();
			// Waits for bundleItem to be loaded before the mission popup is opened.
			Assert.True(Harness.Until(() => LoadAssetFromAssetBundle.Instance.bundleItem != null));
			PopupMission popup = Open<PopupMission>();
			Assert.True(Harness.Until(() => popup.GetComponentsInChildren<MissionItem>().Length == 4));
			MissionItem login = popup.GetComponentsInChildren<MissionItem>().First(m => m.getMissionId() == 1);
			MissionItem phom = popup.GetComponentsInChildren<MissionItem>().First(m => m.getMissionId() == 2);
			MissionItem xocdia = popup.GetComponentsInChildren<MissionItem>().First(m => m.getMissionId() == 3);
			Assert.Equal("Đăng nhập", login.textTit.text);
			Assert.True(login.btReceive.activeSelf);
			Assert.Equal("1/3", xocdia.textProgress2.text);
			long gold = Me.gold;
			login.SendMessage("sendGetReward");
			// The login mission pays 5,000. The row then shows textDone, and its receive button is
			// hidden.
			Assert.True(Harness.Until(() => login.textDone.gameObject.activeSelf && Config.balance.gold == gold + 5000));
			Assert.False(login.btReceive.activeSelf);
			Assert.Equal("Chúc mừng bạn nhận được Chip x 5.000", ThongBao.Instance.txtInfo.text);
			// the second mission's experience passes 100%: level 6 at 20% a second later
			phom.SendMessage("sendGetReward");
			// The second claim's message reports the new level and its percentage.
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Chúc mừng bạn đạt level 6 %20"));
			// a reward is taken once, and only for a done mission
			int before = Harness.Server.Received.Count;
			login.SendMessage("sendGetReward");
			xocdia.SendMessage("sendGetReward");
			// Waits until both requests have reached the server and LockScene is hidden, so the
			// gold check sees their replies handled.
			Assert.True(Harness.Until(() => Harness.Server.Received.Count >= before + 2 && !LockScene.Instance.gameObject.activeSelf));
			// 15,000 in all: 5,000 for login plus 10,000 for the phỏm mission. The repeated login
			// claim and the claim for the unfinished Xóc Đĩa mission add nothing.
			Assert.Equal(gold + 15000, Me.gold);
			// the game list asks for the user's stat and shows its level
			Harness.Load("ListGameScreen");
			// A fresh game list asks for the stat and shows the level reached here.
			Assert.True(Harness.Until(() => ListGameScreen.Instance != null && ListGameScreen.Instance.levelLabel.text == "Level 6"));
		}

		[Fact]
		public void SupportTicketIsWrittenOpenedAndAnswered()
		{
			SupportPopup popup = Open<SupportPopup>();
			Assert.True(Harness.Until(() => popup.txtList.text.StartsWith("1. Không nhận được quà - Hỗ trợ: Quà đã được gửi")));
			popup.SendMessage("TouchCreate");
			// Empty title and content are refused before any request is sent.
			Assert.Equal("Bạn chưa nhập tiêu đề hoặc nội dung", ThongBao.Instance.txtInfo.text);
			popup.inputTitle.Text = "Lỗi nạp thẻ";
			popup.inputPhone.Text = "0912345678";
			popup.inputContent.Text = "Thẻ đã trừ tiền";
			popup.SendMessage("TouchCreate");
			// The new ticket is numbered after the seeded one.
			Assert.True(Harness.Until(() => popup.txtList.text.Contains("2. Lỗi nạp thẻ - Bạn: Thẻ đã trừ tiền")));
			Assert.Equal("Gửi yêu cầu hỗ trợ thành công", Toat.Instance.txtToat.text);
			// not two tickets within five minutes
			popup.inputTitle.Text = "Lần nữa";
			popup.inputContent.Text = "Thẻ đã trừ tiền";
			popup.SendMessage("TouchCreate");
			Assert.True(Harness.Until(() => Toat.Instance.txtToat.text == "Bạn không được gửi 2 hỗ trợ liên tiếp trong vòng 5 phút."));
			// ViewSupport takes the ticket number as a string.
			popup.SendMessage("ViewSupport", "2");
			SupportDetail detail = SupportDetail.Instance;
			Assert.True(Harness.Until(() => detail.txtMessages.text == "Bạn: Thẻ đã trừ tiền"));
			detail.inputMessage.Text = "Mã thẻ 1234";
			detail.SendMessage("TouchSend");
			Assert.True(Harness.Until(() => detail.txtMessages.text == "Bạn: Thẻ đã trừ tiền\nBạn: Mã thẻ 1234\nHỗ trợ: Chúng tôi đã nhận được tin nhắn và sẽ trả lời bạn sớm nhất."));
			// The input is cleared after a successful send.
			Assert.Equal("", detail.inputMessage.Text);
			// the answer is unread on the game list's badge, then and after a reload, until the ticket is viewed
			Assert.True(Harness.Until(() => ListGameScreen.Instance.supportCount.text == "1"));
			Harness.Load("ListGameScreen");
			Assert.True(Harness.Until(() => ListGameScreen.Instance != null && ListGameScreen.Instance.supportCount.text == "1"));
			popup = Open<SupportPopup>();
			// "(*)" marks the ticket whose answer is unread.
			Assert.True(Harness.Until(() => popup.txtList.text.Contains("2. Lỗi nạp thẻ (*)")));
			popup.SendMessage("ViewSupport", "2");
			// Viewing the ticket hides the badge on the still-loaded game list.
			Assert.True(Harness.Until(() => !ListGameScreen.Instance.supportBadge.activeSelf));
		}

		[Fact]
		public void GuideAndRankRewardsAreShown()
		{
			GuidePopup guide = Open<GuidePopup>();
			Assert.True(Harness.Until(() => guide.txtTitles.text == "1. Tá Lả\n2. Xóc Đĩa\n3. Nhiệm vụ\n"));
			Assert.Equal("Tá Lả", guide.txtTitle.text);
			// ShowGuide takes the guide's position as a string, so "2" is the second title.
			guide.SendMessage("ShowGuide", "2");
			Assert.StartsWith("Đặt cược Chẵn", guide.txtContent.text);
			// Closes the guide before the rank popup is opened.
			Close(guide);
			RankRewardPopup rank = Open<RankRewardPopup>();
			Assert.True(Harness.Until(() => rank.txtRewards.text == "Top 1: 1.000.000 Chip\nTop 2-5: 500.000 Chip\nTop 6-20: 100.000 Chip\n"));
		}

		[Fact]
		public void LuckyWheelSpinsOntoTheDrawnSlotAndPaysIt()
		{
			LuckyPopup popup = Open<LuckyPopup>();
			// A new account has one free spin.
			Assert.True(Harness.Until(() => popup.txtFree.text == "Miễn phí 1 lượt"));
			long gold = Config.balance.gold;
			popup.SendMessage("TouchSpin");
			// Waits for the first dot to get a sprite, meaning the spin has started, and then for
			// a result.
			Assert.True(Harness.Until(() => popup.dots[0].itemDot.CurrentSpriteName != null));
			Assert.True(Harness.Until(() => popup.txtResult.text != ""));
			long won = Config.balance.gold - gold;
			// The expected text depends on the drawn slot. A gain is formatted with FormatGold,
			// and no gain gets the better-luck message.
			Assert.Equal(won > 0 ? "Chúc mừng bạn nhận được " + Config.FormatGold(won) + " chip" : "Chúc bạn may mắn lần sau", popup.txtResult.text);
			Assert.Equal(Me.gold, Config.balance.gold);
			// With the free spin used, the price label shows the paid price of 10,000.
			Assert.Equal("Giá 10.000 chip/lượt", popup.txtFree.text);
			Assert.Equal("cham_nho", popup.dots[0].itemDot.CurrentSpriteName);
			Assert.Equal(Config.FormatGold(Config.balance.gold), ListGameScreen.Instance.goldLabel.text);
			// a paid spin on a 2.000 slot shows 2.000 and costs the ticket less the slot
			List<long> slots = Harness.Server.Sessions[0].Social.slots;
			// Every slot is set to 2,000 on the server, which fixes the draw. The paid spin costs
			// 10,000 and pays 2,000, a net change of −8,000.
			for (int i = 0; i < slots.Count; i++) slots[i] = 2000;
			gold = Config.balance.gold;
			popup.SendMessage("TouchSpin");
			// Waits for the result to be cleared at spin start first. The previous spin may also
			// have shown 2,000, which would otherwise satisfy the next wait at once.
			Assert.True(Harness.Until(() => popup.txtResult.text == ""));
			Assert.True(Harness.Until(() => popup.txtResult.text == "Chúc mừng bạn nhận được 2.000 chip"));
			Assert.Equal(gold - 8000, Config.balance.gold);
		}

		[Fact]
		public void GhepChuGivesALetterAndShowsTheRanking()
		{
			Harness.SignIn();
			// Cloned before opening, since letters[1] is later read live from the server session
			// and will have changed.
			int[] held = (int[])Harness.Server.Sessions[0].Social.letters[1].Clone();
			GhepChuPopup popup = Open<GhepChuPopup>();
			Assert.True(Harness.Until(() => popup.txtRank.text != ""));
			Assert.StartsWith("Bạn nhận được chữ ", Toat2.Instance.txtToat.text);
			int[] now = Harness.Server.Sessions[0].Social.letters[1];
			// Opening the popup gives exactly one letter.
			Assert.Equal(held.Sum() + 1, now.Sum());
			Assert.Equal("T:" + now[0] + " Ế:" + now[1] + " T:" + now[2], popup.txtLetters.text);
			Assert.Equal("Chip x 100.000", popup.txtGift.text);
			// The "Đã ghép" count is the smallest of the letter counts, for example 2, 1 and 3
			// give 1.
			Assert.Equal("Đã ghép " + now.Min(), popup.txtCount.text);
			popup.SendMessage("TouchXepHang");
			// The ranking starts with the seeded top entry.
			Assert.True(Harness.Until(() => popup.txtXepHang.text.StartsWith("1. Binh Tran - Chip x 500.000\n")));
		}
	}
}
