/*
 * These tests drive the mail popup from the game list and the mail scene, then check both the
 * client's rows and the server's mailbox. Box finds the server-side MailBox of the signed-in
 * user's session, so each action can be checked on the server after the client's answer. Open
 * signs in, asks for the mail and waits until there is one row per mail of the user. Friend
 * requests are their own ItemMailFriendScript rows and are not in that count. Row finds a mail's
 * row by the MailRecord it carries.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The mail popup opened from the game list and the mail scene, against the server's mail data.
	/// </summary>
	public class MailTests
	{
		/// <summary>
		/// First throws InvalidOperationException if no session belongs to the signed-in user.
		/// </summary>
		static MailBox Box { get { return Harness.Server.Sessions.First(s => s.user != null && s.user.id == Config.user.id).Box; } }

		/// <summary>
		/// This gives null once the mail is gone from the box, which the delete tests wait for.
		/// </summary>
		static MailRecord Mail(int id) { return Box.mails.FirstOrDefault(m => m.id == id); }

		static MailPopup Open()
		{
			Harness.SignIn();
			Harness.Sent(MsgId.C_GET_MAIL, () => Harness.Tap("ListGameScreen", "OpenPopup", "MailPopup"));
			MailPopup popup = MailPopup.Instance;
			// Only mails whose userId is the user's count, matching what the popup lists.
			Assert.True(Harness.Until(() => popup.GetComponentsInChildren<ItemMailScript>().Length == Box.mails.Count(m => m.userId == Config.user.id)));
			return popup;
		}

		static ItemMailScript Row(MailPopup popup, int mailId)
		{
			return popup.GetComponentsInChildren<ItemMailScript>().First(r => r.mail.id == mailId);
		}

		[Fact]
		public void TheListShowsEachRequestThenEachMail()
		{
			MailPopup popup = Open();
			ItemMailFriendScript request = popup.GetComponentInChildren<ItemMailFriendScript>();
			Assert.Equal("Cuong Le yêu cầu kết bạn.", request.txtInfo.text);
			ItemMailScript first = popup.GetComponentsInChildren<ItemMailScript>()[0];
			Assert.Equal("Chào mừng", first.txtContent.text);
			// Smaller local y is lower, so the friend request sits above the first mail.
			Assert.True(first.transform.localPosition.y < request.transform.localPosition.y);
			Assert.Equal("iconQua", Row(popup, 2).iconMail.CurrentSpriteName);
			Assert.True(Row(popup, 3).buttonReceive.activeSelf);
		}

		[Fact]
		public void ReadingAMailOpensItAndMarksItRead()
		{
			MailPopup popup = Open();
			ItemMailScript row = Row(popup, 1);
			Request read = Harness.Sent(MsgId.C_UPDATE_MAIL, () => row.SendMessage("ViewDetail"));
			// The C_UPDATE_MAIL body is two ints, and both are 1 here.
			Assert.Equal(1, read.Int());
			Assert.Equal(1, read.Int());
			DetailMailPopup detail = Object.FindObjectOfType<DetailMailPopup>();
			Assert.Equal("Chào mừng bạn đến với trò chơi.", detail.txtContent.text);
			Assert.Equal("Đóng", detail.txtTextButton.text);
			// After reading, the row swaps its view button for a delete button.
			Assert.True(row.buttonDelete.activeSelf && !row.buttonViewDetail.activeSelf);
			// The server marks the mail read with status 1.
			Assert.True(Harness.Until(() => Mail(1).status == 1));
			// the game list's badge counts one unread mail less
			Assert.True(Harness.Until(() => ListGameScreen.Instance.mailCount.text == "2"));
		}

		[Fact]
		public void ReceivingAGiftAddsItOnce()
		{
			MailPopup popup = Open();
			long gold = Config.balance.gold;
			Row(popup, 2).SendMessage("Recieve");
			// The gift adds exactly 10000 gold to the client's balance.
			Assert.True(Harness.Until(() => Config.balance.gold == gold + 10000));
			Assert.Equal("Nhận quà thành công.", ThongBao.Instance.txtInfo.text);
			DetailMailPopup detail = Object.FindObjectOfType<DetailMailPopup>();
			Assert.Equal("Đóng", detail.txtTextButton.text);
			// a gift received once is not received again
			Harness.Sent(MsgId.C_UPDATE_MAIL, () => ClientRequest.sendUserReceiveMail(2));
			Harness.Tick(0.5f);
			Assert.Equal(gold + 10000, Config.balance.gold);
		}

		[Fact]
		public void DeletingAMailRemovesItsRow()
		{
			MailPopup popup = Open();
			int rows = popup.GetComponentsInChildren<ItemMailScript>().Length;
			Harness.Sent(MsgId.C_UPDATE_MAIL, () => Row(popup, 4).SendMessage("Delete"));
			// The row goes on the next tick; the server's removal can come later, hence the wait.
			Harness.Tick(0.1f);
			Assert.Equal(rows - 1, popup.GetComponentsInChildren<ItemMailScript>().Length);
			Assert.True(Harness.Until(() => Mail(4) == null));
		}

		[Fact]
		public void AcceptingAFriendRequestMakesAFriend()
		{
			MailPopup popup = Open();
			ItemMailFriendScript request = popup.GetComponentInChildren<ItemMailFriendScript>();
			Request update = Harness.Sent(MsgId.C_FRIEND_UPDATE, () => request.SendMessage("TouchYes"));
			// The first int, 3, is the requester's id, the same id the friends list holds.
			Assert.Equal(3, update.Int());
			Assert.Equal(1, update.Int());
			Assert.True(Harness.Until(() => !LockScene.Instance.gameObject.activeSelf));
			Assert.Equal("Đã trả lời lời mời kết bạn.", ThongBao.Instance.txtInfo.text);
			Assert.Empty(popup.GetComponentsInChildren<ItemMailFriendScript>());
			// A friend entry pairs the user id with the friend id; the session is the first one
			// with a user.
			Assert.Contains(Harness.Server.Sessions.First(s => s.user != null).Social.friends, f => f[0] == Config.user.id && f[1] == 3);
		}

		[Fact]
		public void ATopUpMailSendsItsPaymentType()
		{
			MailPopup popup = Open();
			Row(popup, 3).SendMessage("Recieve");
			TopupMailPopup topup = Object.FindObjectOfType<TopupMailPopup>();
			Assert.Equal("Nạp thẻ hôm nay được thêm 50% Ruby.", topup.txtContent.text);
			Request sent = Harness.Sent(MsgId.C_SHOP_TOPUP_MAIL, () => topup.SendMessage("Confirm"));
			// The top-up request carries the mail id 3 and the payment type "card".
			Assert.Equal(3, sent.Int());
			Assert.Equal("card", sent.String());
			Assert.True(Harness.Until(() => Object.FindObjectOfType<TopupMailPopup>() == null));
			Assert.Equal(1, Mail(3).status);
			Assert.True(Harness.Until(() => ListGameScreen.Instance.mailCount.text == "2"));
			// only the user's own top-up mail is taken
			Harness.Sent(MsgId.C_SHOP_TOPUP_MAIL, () => ClientRequest.SendShopTopupMail(1, "card"));
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.text == "Thư nạp tiền không hợp lệ"));
		}

		[Fact]
		public void TheMailSceneBrowsesOneByOneAndDeletesAReceivedGift()
		{
			Harness.SignIn();
			// Gift 2 is received first, so its page has no receive button later.
			Harness.Sent(MsgId.C_UPDATE_MAIL, () => ClientRequest.sendUserReceiveMail(2));
			Harness.Sent(MsgId.C_GET_MAIL, () => Harness.Tap("ListGameScreen", "OpenMail"));
			MailScreen screen = Object.FindObjectOfType<MailScreen>();
			int count = Box.mails.Count(m => m.userId == Config.user.id);
			Assert.True(Harness.Until(() => screen.mailPopup.mails.Count == count));
			PopupDetailMail page = screen.popupDetailMail;
			Assert.False(page.gameObject.activeSelf);
			screen.mailPopup.GetComponentsInChildren<ItemMailScript>()[0].SendMessage("ShowDetailMail");
			// Pages count from 1. prevMail on the first page stays there, while nextMail moves on
			// one mail at a time.
			Assert.Equal("1/" + count, page.txtPage.text);
			page.SendMessage("prevMail");
			Assert.Equal("1/" + count, page.txtPage.text);
			page.SendMessage("nextMail");
			Assert.Equal("2/" + count, page.txtPage.text);
			Assert.Equal(screen.mailPopup.mails[1].title, page.txtTitle.text);
			page.SendMessage("prevMail");
			Assert.Equal(screen.mailPopup.mails[0].content, page.txtContent.text);
			page.SendMessage("nextMail");
			// The second page is mail 2, already received.
			Assert.Equal(2, page.mail.id);
			Assert.False(page.btnReceive.activeSelf);
			Harness.Sent(MsgId.C_UPDATE_MAIL, () => page.SendMessage("Delete"));
			Assert.True(Harness.Until(() => Mail(2) == null));
			// The deleted mail also leaves the scene's own list.
			Assert.Equal(count - 1, screen.mailPopup.mails.Count);
			// the page view is hidden again: the list's close leaves the scene
			Assert.False(page.gameObject.activeSelf);
			screen.mailPopup.SendMessage("Close");
			Assert.True(Harness.Until(() => Object.FindObjectOfType<ListGameScreen>() != null));
		}
	}
}
