/*
 * Exercises the shop scene and the payment, VIP, gift-code, credit and offer flows through the
 * harness, checking the client's labels, the requests it sends and the server's shop and account
 * data. Open signs in, requires the shop tap to send C_SHOP_GEM, and waits until one tile shows
 * per gem item in the server's list. Tab does the same for the other tabs with their own request
 * id. Request bodies are read field by field in the order the client wrote them. Shows waits for a
 * message and dismisses it, so the next step starts with the dialog closed. Most tests end with
 * Back to prove the shop returns to the game list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using tofu.god.model;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Client.Tests
{
	/// <summary>
	/// The shop scene opened from the game list, its tiles and payment popups, VIP, gift codes,
	/// credit and the quick payment at a table, against the server's shop data.
	/// </summary>
	public class ShopTests
	{
		static Account Me { get { return Harness.Server.User(Config.user.id); } }

		/// <summary>
		/// The shop data of the first server session with a signed-in user; tile counts are
		/// compared with its lists.
		/// </summary>
		static ShopData Shop { get { return Harness.Server.Sessions.First(s => s.user != null).Shop; } }

		static SwitchGemScreen Open()
		{
			Harness.SignIn();
			Harness.Sent(MsgId.C_SHOP_GEM, () => Harness.Tap("ListGameScreen", "OpenShop"));
			SwitchGemScreen screen = SwitchGemScreen.Instance;
			Assert.True(Harness.Until(() => Tiles(screen).Length == Shop.List("gem").Count));
			return screen;
		}

		static ShopItemPrefab[] Tiles(Component parent) { return parent.GetComponentsInChildren<ShopItemPrefab>(); }

		/// <summary>
		/// Finds a tile by its item action; First throws and fails the test if no tile has that
		/// action.
		/// </summary>
		static ShopItemPrefab Tile(SwitchGemScreen screen, string action)
		{
			return Tiles(screen).First(t => t.shopitem.action == action);
		}

		/// <summary>
		/// Fails unless the tab's tap sends the expected request.
		/// </summary>
		static void Tab(SwitchGemScreen screen, string tab, MsgId request)
		{
			Harness.Sent(request, () => screen.SendMessage(tab));
		}

		static void Back()
		{
			// Leaving the shop must make the game list the current screen.
			Harness.Tap("SwitchGemScreen", "Back");
			Assert.Equal("ListGameScreen", LockScene.currentScreen);
		}

		static void Shows(string text)
		{
			// The shown text is also passed as the failure message, so a wrong dialog reports what
			// it displayed.
			Assert.True(Harness.Until(() => ThongBao.Instance.txtInfo.gameObject.activeSelf && ThongBao.Instance.txtInfo.text == text), ThongBao.Instance.txtInfo.text);
			// Dismisses the dialog so the next wait cannot match the same message again.
			ThongBao.Instance.Ok();
		}

		[Fact]
		public void EachTabFillsItsTiles()
		{
			SwitchGemScreen screen = Open();
			Assert.Equal(Config.FormatGold(Config.balance.gold), screen.goldvl.text);
			Assert.Equal("20.000 VND", Tile(screen, "card20").valueText.text);
			// The server's payment types include in-app purchase.
			Assert.Contains("iap", Config.listPaymentType);
			Tab(screen, "TabChip", MsgId.C_SHOP_CHIP);
			Assert.True(Harness.Until(() => Tiles(screen).Length == 2));
			Assert.Equal("¶10", Tile(screen, "gem10").valueText.text);
			Tab(screen, "TabVip", MsgId.C_SHOP_VIP);
			Assert.True(Harness.Until(() => screen.GetComponentsInChildren<VipItemGame>().Length == 2));
			// The VIP tab shows its own items in place of the shop tiles, so no ShopItemPrefab
			// remains.
			Assert.Empty(Tiles(screen));
			Assert.Equal("VIP 2", screen.GetComponentsInChildren<VipItemGame>()[1].nameLabel.text);
			Tab(screen, "TabTaiPhu", MsgId.C_SHOP_TAI_PHU);
			Assert.True(Harness.Until(() => screen.GetComponentsInChildren<TaiPhuItemGame>().Length == 2));
			Assert.Equal("Tài phú 1: 100.000 VND", screen.txtTaiPhu.text);
			Tab(screen, "TabGiftCode", MsgId.C_MY_GIFT_CODE);
			Assert.True(Harness.Until(() => screen.txtMyGiftCode.text == "AN2024"));
			Assert.True(screen.giftCodePanel.activeSelf);
			Tab(screen, "TabGem", MsgId.C_SHOP_GEM);
			// Going back to the gem tab hides the gift-code text.
			Assert.False(screen.txtMyGiftCode.gameObject.activeSelf);
			Back();
		}

		[Fact]
		public void ACardNeedsEveryFieldAndIsNotPaid()
		{
			SwitchGemScreen screen = Open();
			Tile(screen, "card20").SendMessage("clickCardPayment");
			PopUpCard card = Object.FindObjectOfType<PopUpCard>();
			// Counts card requests before the attempts. The check after the second Send shows the
			// refused first one sent nothing.
			int sent = Harness.Server.Received.Count(r => r.type == (int)MsgId.C_CARD_PAYMENT_INFO);
			card.pinInput.Text = "123456789";
			card.SendMessage("Send");
			// Only the PIN is given, with no carrier and no serial, so the client refuses the
			// send.
			Shows("Bạn chưa nhập đủ loại thẻ, mã thẻ và số seri.");
			card.SendMessage("Viettel");
			card.serialInput.Text = "987654321";
			// The body is read in order: carrier, PIN, serial, then the shop kind of the tile.
			Request r = Harness.Sent(MsgId.C_CARD_PAYMENT_INFO, () => card.SendMessage("Send"));
			Assert.Equal(sent + 1, Harness.Server.Received.Count(x => x.type == (int)MsgId.C_CARD_PAYMENT_INFO));
			Assert.Equal("viettel", r.String());
			Assert.Equal("123456789", r.String());
			Assert.Equal("987654321", r.String());
			Assert.Equal(ShopItemPrefab.SHOP_NORMAL_GEM, r.Int());
			// The server answers every card payment with an error, so no gold changes.
			Shows("Payment error");
			Back();
		}

		[Fact]
		public void SmsGoesDirectOnlyOnTheDirectCarriers()
		{
			SwitchGemScreen screen = Open();
			// With this mcc/mnc pair the SMS tile takes the direct path: a confirm dialog, then a
			// C_SMS_METHOD request, and the SMS is handed to PluginAPI. With mnc 05 below, the
			// carrier popup opens instead.
			Config.mcc = "452";
			Config.mnc = "04";
			Tile(screen, "sms10").SendMessage("requestShortcode");
			Assert.Equal("Bạn có muốn mua 10 RUBY với mức giá 10.000 VNĐ?", ThongBao.Instance.txtInfo.text);
			Request r = Harness.Sent(MsgId.C_SMS_METHOD, () => ThongBao.Instance.OkClick());
			Assert.Equal("viettel", r.String());
			Assert.Equal(10000, r.Int());
			// The body is "NAP", the server's user id, the amount and the carrier, all separated
			// by spaces.
			Assert.True(Harness.Until(() => PluginAPI.Instance.smsBody == "NAP " + Me.id + " 10000 viettel"));
			Assert.Equal("9029", PluginAPI.Instance.smsTo);
			// LockScene is hidden once the SMS is handed over.
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			// another network picks its carrier in the SMS popup
			Config.mnc = "05";
			Tile(screen, "sms10").SendMessage("requestShortcode");
			PopUpSMS sms = Object.FindObjectOfType<PopUpSMS>();
			Assert.Equal("10 Ruby: 10.000 VNĐ", sms.txtInfo.text);
			r = Harness.Sent(MsgId.C_SMS_METHOD, () => sms.SendMessage("Mobifone"));
			Assert.Equal("mobifone", r.String());
			Assert.True(Harness.Until(() => PluginAPI.Instance.smsBody.EndsWith("mobifone")));
			// Resets the network codes so later tests do not inherit them.
			Config.mcc = Config.mnc = string.Empty;
			Back();
		}

		[Fact]
		public void BankOpensThePaymentPage()
		{
			SwitchGemScreen screen = Open();
			Harness.Sent(MsgId.C_URL_BANK, () => Tile(screen, "bank50").SendMessage("clickBankPayment"));
			// The payment URL carries the user id and the tile's 50,000 amount.
			Assert.True(Harness.Until(() => PluginAPI.Instance.url == "https://pay.example/bank?user=" + Me.id + "&amount=50000"));
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			Back();
		}

		[Fact]
		public void InAppWaitsForTheStoreAndIsNotPaid()
		{
			SwitchGemScreen screen = Open();
			int receipts = Harness.Server.Received.Count(r => r.type == (int)MsgId.C_IAP_PAYMENT_INFO);
			// While Native.isInit is false, the tap must not start a purchase. Once it turns true,
			// the waiting purchase goes through within a tick.
			Native.isInit = false;
			Native.lastPurchase = null;
			Tile(screen, "ruby100").SendMessage("clickIAPPayment");
			Harness.Tick(0.5f);
			Assert.Null(Native.lastPurchase);
			Native.isInit = true;
			Harness.Tick(0.1f);
			Assert.Equal("ruby100", Native.lastPurchase);
			Harness.Tick(0.5f);
			// Without Native.paid, no receipt is sent to the server.
			Assert.Equal(receipts, Harness.Server.Received.Count(r => r.type == (int)MsgId.C_IAP_PAYMENT_INFO));
			// a receipt the store would send is answered unpaid
			Native.paid = true;
			Harness.Sent(MsgId.C_IAP_PAYMENT_INFO, () => Tile(screen, "ruby100").SendMessage("clickIAPPayment"));
			Native.paid = false;
			Shows("Payment error");
			Back();
		}

		[Fact]
		public void RubiesBecomeChipsWhenThereAreEnough()
		{
			SwitchGemScreen screen = Open();
			// 15 rubies: the first exchange of 10 leaves 5 and adds 100,000 gold. The second needs
			// 10 again and is refused, and both balances stay as they were.
			Me.gem = 15;
			Tab(screen, "TabChip", MsgId.C_SHOP_CHIP);
			Assert.True(Harness.Until(() => Tiles(screen).Length == 2));
			long gold = Config.balance.gold;
			Harness.Sent(MsgId.C_EXCHANGE_GEM, () => Tile(screen, "gem10").SendMessage("clickGoldPayment"));
			Assert.True(Harness.Until(() => screen.gemvl.text == "5"));
			Assert.Equal(Config.FormatGold(gold + 100000), screen.goldvl.text);
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			Shows("Đổi Gem thành công");
			Harness.Sent(MsgId.C_EXCHANGE_GEM, () => Tile(screen, "gem10").SendMessage("clickGoldPayment"));
			Shows("Bạn không đủ Ruby để đổi.");
			// A refused exchange must also hide LockScene.
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			Assert.Equal("5", screen.gemvl.text);
			Back();
		}

		[Fact]
		public void VipIsBoughtWithItsPrice()
		{
			SwitchGemScreen screen = Open();
			// 60 rubies: VIP 1 leaves 10, so it costs 50 and also adds 100,000 gold. The 10 left
			// are not enough for VIP 2.
			Me.gem = 60;
			Tab(screen, "TabVip", MsgId.C_SHOP_VIP);
			Assert.True(Harness.Until(() => screen.GetComponentsInChildren<VipItemGame>().Length == 2));
			long gold = Me.gold;
			screen.GetComponentsInChildren<VipItemGame>()[0].SendMessage("BuyVip");
			Assert.True(Harness.Until(() => Config.user.vip == 1 && screen.gemvl.text == "10"));
			Assert.StartsWith("Chúc mừng bạn đã đăng ký thành công tài khoản VIP.", ThongBao.Instance.txtInfo.text);
			Assert.Equal(Config.FormatGold(gold + 100000), screen.goldvl.text);
			screen.GetComponentsInChildren<VipItemGame>()[1].SendMessage("BuyVip");
			Shows("Bạn không đủ Ruby hoặc Chip để mua VIP.");
			Assert.Equal(1, Config.user.vip);
			// on the VIP scene the new level shows
			Harness.Load("VipScreen");
			// Enough rubies for VIP 2, bought through ClientRequest directly because the VIP scene
			// has no shop tiles here.
			Me.gem = 200;
			ClientRequest.BuyVip("vip2");
			Assert.True(Harness.Until(() => VipScreen.Instance.txtVip.text == "VIP 2"));
		}

		[Fact]
		public void AGiftCodeCountsOncePerUser()
		{
			SwitchGemScreen screen = Open();
			Tab(screen, "TabGiftCode", MsgId.C_MY_GIFT_CODE);
			long gold = Config.balance.gold;
			screen.giftCodeInput.Text = "TANTHU";
			Harness.Sent(MsgId.C_ENTER_GIFT_CODE, () => screen.SendMessage("SendGiftCode"));
			// The first TANTHU adds 20,000 and clears the input.
			Assert.True(Harness.Until(() => screen.goldvl.text == Config.FormatGold(gold + 20000)));
			Shows("Nhận quà thành công.");
			Assert.Equal(string.Empty, screen.giftCodeInput.Text);
			// The same code again, an unknown code and the user's own code all get the same
			// rejection, and gold stays at +20,000.
			foreach (string code in new[] { "TANTHU", "SAI", "AN2024" }) {
				screen.giftCodeInput.Text = code;
				Harness.Sent(MsgId.C_ENTER_GIFT_CODE, () => screen.SendMessage("SendGiftCode"));
				Shows("Mã quà tặng không hợp lệ.");
			}
			Assert.Equal(Config.FormatGold(gold + 20000), screen.goldvl.text);
			Back();
		}

		[Fact]
		public void CreditIsLentThenRepaid()
		{
			// the credit tile is in the quick shop of a table, with the loans left
			Harness.SignIn();
			Harness.Tap("phom", "TouchPlayGame");
			Harness.Sent(MsgId.C_JOIN_TABLE, () => Harness.Tap("ManageTableScreen", "PlayNow"));
			Assert.True(Harness.Until(() => TaLaScreen.Instance != null));
			Harness.Sent(MsgId.C_SHOP_QUICK, () => Harness.Tap("TaLaScreen", "RequestQuickShop"));
			// The quick shop at a table lists three tiles, one of them the credit tile.
			Assert.True(Harness.Until(() => Tiles(QuickPaymentPopUp.Instance).Length == 3));
			ShopItemPrefab credit = Tiles(QuickPaymentPopUp.Instance).First(t => t.shopitem.method == "credit");
			// The credit tile shows the number of loans left.
			Assert.Equal("Còn 3 lần", credit.valueText.text);
			long gold = Config.balance.gold;
			// The credit tap is expected to send C_QUEST_LOGINFACEBOOK, and repaying sends
			// C_QUEST_RETIRE.
			Harness.Sent(MsgId.C_QUEST_LOGINFACEBOOK, () => credit.SendMessage("clickCreditRequest"));
			Assert.True(Harness.Until(() => Config.balance.gold == gold + 50000));
			Assert.Equal("Bạn đã ứng tiền. Số chip đang nợ:\n50.000 Chip", ThongBao.Instance.txtInfo.text);
			// While a loan is open, the dialog's OK button repays it.
			Assert.Equal("Trả nợ", ThongBao.Instance.okButton.text);
			Harness.Sent(MsgId.C_QUEST_RETIRE, () => ThongBao.Instance.OkClick());
			Shows("Bạn đã trả hết nợ.");
			// Repaying returns gold to its value before the loan.
			Assert.Equal(gold, Config.balance.gold);
		}

		[Fact]
		public void AQuestOfferIsTakenOnce()
		{
			Harness.SignIn();
			Assert.True(Harness.Until(() => ListGameScreen.Instance.offerButton.activeSelf));
			Harness.Sent(MsgId.C_SHOP_OFFER, () => Harness.Tap("ListGameScreen", "TouchSpecialOffer"));
			Assert.True(Harness.Until(() => SpecialOfferPopup.Instance != null && Tiles(SpecialOfferPopup.Instance).Length == 2));
			ShopItemPrefab quest = Tiles(SpecialOfferPopup.Instance).First(t => t.shopitem.method == "quest");
			Assert.Equal("Nhận", quest.valueText.text);
			long gold = Config.balance.gold;
			Harness.Sent(MsgId.C_QUEST_COLLECT, () => quest.SendMessage("receiveOffer"));
			// Collecting pays 20,000 and closes the offer popup.
			Assert.True(Harness.Until(() => Config.balance.gold == gold + 20000 && SpecialOfferPopup.Instance == null));
			// a quest taken comes back greyed out, its tap off
			Harness.Sent(MsgId.C_SHOP_OFFER, () => Harness.Tap("ListGameScreen", "TouchSpecialOffer"));
			Assert.True(Harness.Until(() => SpecialOfferPopup.Instance != null && Tiles(SpecialOfferPopup.Instance).Length == 2));
			quest = Tiles(SpecialOfferPopup.Instance).First(t => t.shopitem.method == "quest");
			// A collected quest tile comes back with the nut_xam sprite and its collider off, so
			// it cannot be tapped again.
			Assert.Equal("nut_xam", quest.BGValue.CurrentSpriteName);
			Assert.False(quest.button.GetComponent<BoxCollider>().enabled);
		}

		[Fact]
		public void AQuestOfferPopupTakesTheQuest()
		{
			Harness.SignIn();
			// A type 90 packet makes the game list show a quest offer without asking the shop.
			Harness.Feed(90, new Writer().Offer(2, Config.user.id, Offer.TYPE_QUEST, "Nhiệm vụ", "Chơi 5 ván", 0));
			Assert.True(Harness.Until(() => ListGameScreen.Instance.offerLabel.text == "Nhiệm vụ"));
			Harness.Tap("ListGameScreen", "TouchSpecialOffer");
			// With a quest offer, the same tap opens SpecialOfferTypeMission instead of the tile
			// popup.
			Assert.NotNull(SpecialOfferTypeMission.Instance);
			long gold = Config.balance.gold;
			Harness.Sent(MsgId.C_QUEST_COLLECT, () => SpecialOfferTypeMission.Instance.SendMessage("receiveOffer"));
			Assert.True(Harness.Until(() => Config.balance.gold == gold + 20000 && SpecialOfferTypeMission.Instance == null));
		}

		[Fact]
		public void AMissionOpensTheShopOnItsTab()
		{
			Harness.SignIn();
			Harness.Tap("ListGameScreen", "OpenPopup", "PopupMission");
			PopupMission popup = Object.FindObjectOfType<PopupMission>();
			Assert.True(Harness.Until(() => popup.GetComponentsInChildren<MissionItem>().Length == 4));
			// Mission 7 offers a trip to the shop; OK opens it on the chip tab.
			popup.GetComponentsInChildren<MissionItem>().First(m => m.getMissionId() == 7).SendMessage("TouchItemMission");
			Assert.Equal("Đến cửa hàng", ThongBao.Instance.okButton.text);
			Harness.Sent(MsgId.C_SHOP_CHIP, () => ThongBao.Instance.SendMessage("OkClick"));
			Assert.True(Harness.Until(() => SwitchGemScreen.Instance != null && Tiles(SwitchGemScreen.Instance).Length == Shop.List("chip").Count));
		}

		[Fact]
		public void AnOfferCountsDownToItsEnd()
		{
			Harness.Boot();
			// Only end drives the countdown here; each tile below sets a new end before Init.
			ShopItem item = new ShopItem { method = "card", priceVND = 20000, countSeconds = 1 };
			item.items.Add(new Gift { itemId = 1, amount = 30 });
			ShopItemPrefab tile = Object.Instantiate(Resources.Load("ShopItemPrefab", typeof(ShopItemPrefab))) as ShopItemPrefab;
			item.end = DateTime.Now.AddSeconds(2.5);
			tile.Init(item, ShopItemPrefab.SHOP_NORMAL_GEM);
			Harness.Tick(0.1f);
			// 0.1 s after Init, 2.4 s are left and whole seconds show 2.
			Assert.Equal(Config.formatTime(2), tile.timeOrPaymentMethodText.text);
			Harness.Tick(2.5f);
			// After 2.5 s more the end has passed, and the label reads as expired.
			Assert.Equal("Hết hạn", tile.timeOrPaymentMethodText.text);
			// an offer ending now
			ShopItemPrefab now = Object.Instantiate(Resources.Load("ShopItemPrefab", typeof(ShopItemPrefab))) as ShopItemPrefab;
			item.end = DateTime.Now.AddSeconds(0.5);
			now.Init(item, ShopItemPrefab.SHOP_NORMAL_GEM);
			Harness.Tick(1.5f);
			// An end 0.5 s away has also passed after 1.5 s of ticks.
			Assert.Equal("Hết hạn", now.timeOrPaymentMethodText.text);
			// an offer already over shows no time
			ShopItemPrefab over = Object.Instantiate(Resources.Load("ShopItemPrefab", typeof(ShopItemPrefab))) as ShopItemPrefab;
			item.end = DateTime.Now.AddSeconds(-5);
			over.Init(item, ShopItemPrefab.SHOP_NORMAL_GEM);
			// An end already in the past hides the time label from Init on.
			Assert.False(over.timeOrPaymentMethodText.gameObject.activeSelf);
			// The tiles were made outside any scene, so the test destroys them itself.
			foreach (ShopItemPrefab t in new[] { tile, now, over })
				Object.Destroy(t.gameObject);
		}

		[Fact]
		public void QuickPaymentAtATableCancelsWhenTimeRunsOut()
		{
			Harness.SignIn();
			Config.gameTID = new TID(0, 3, "phom");
			// The user's seat holds 100 cash against a 1,000 minimum bet.
			GameTable t = new GameTable { id = 6, domain = "phom", name = "Bàn 6", minBet = 1000 };
			t.seats[0] = new Seat { user = Me, cash = 100, state = 0 };
			t.seats[1] = new Seat { user = new Account { id = 9001, name = "Bot 1" }, cash = 100000, state = 0 };
			Harness.Feed(1010, new Writer().Table(t), Me.id);
			Assert.True(Harness.Until(() => TaLaScreen.Instance != null && TaLaScreen.Instance.listPlayer.Count(p => p.user != null) == 2));
			Harness.Sent(MsgId.C_SHOP_QUICK, () => Harness.Tap("TaLaScreen", "RequestQuickShop"));
			QuickPaymentPopUp popup = QuickPaymentPopUp.Instance;
			Assert.True(Harness.Until(() => Tiles(popup).Length == Shop.List("quick").Count));
			Assert.False(popup.info.gameObject.activeSelf);
			// The tiles show their payment methods in the server's order.
			Assert.Equal(new List<string> { "Thẻ cào", "SMS", "Ứng tiền" }, Tiles(popup).Select(x => x.timeOrPaymentMethodText.text).ToList());
			// Set by hand before RunCountDown so the popup runs its countdown.
			popup.isNotEnoughMoney = true;
			popup.RunCountDown();
			Harness.Tick(1.1f);
			// After 1.1 s the label has dropped by one second.
			Assert.Equal((popup.countDownSeconds - 1) + "", popup.txtCountDown.text);
			// Ticking out the rest of the countdown must send C_SHOP_QUICK_CANCEL and close the
			// popup.
			Harness.Sent(MsgId.C_SHOP_QUICK_CANCEL, () => Harness.Tick(popup.countDownSeconds));
			Assert.True(QuickPaymentPopUp.Instance == null);
		}
	}
}
