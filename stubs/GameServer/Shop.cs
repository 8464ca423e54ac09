// Stand-in game server, shop area: the shop lists (Data/shop.txt), in-game exchanges (rubies for
// chips, VIP, gift codes from Data/shopgiftcode.txt, credit and its repayment, quest offers) and
// the billing requests (card, SMS, bank, in-app), which are always answered unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
	public class ShopRecord
	{
		public int id, category, specialType, priceGold, priceGem, priceVND, status;
		public string list, name, description, method, action;
		public List<long[]> items, bonus;
		/// <summary>Seconds since 1970-01-01 07:00 (the client's base), 0 for none.</summary>
		public long end;
	}

	public class ShopData
	{
		public static readonly DateTime BASE = new DateTime(1970, 1, 1, 7, 0, 0);
		public readonly List<ShopRecord> items = new List<ShopRecord>();
		/// <summary>code → chips, rubies, owner id (0: anyone's code).</summary>
		public readonly List<string[]> codes = Server.Records("shopgiftcode");
		public readonly HashSet<string> codesUsed = new HashSet<string>();
		public readonly HashSet<string> questsTaken = new HashSet<string>();
		public readonly Dictionary<int, int> creditsTaken = new Dictionary<int, int>();
		public readonly Dictionary<int, long> debts = new Dictionary<int, long>();

		public ShopData()
		{
			foreach (string[] f in Server.Records("shop")) {
				long after = long.Parse(f[13]);
				items.Add(new ShopRecord {
					id = items.Count + 1, list = f[0], category = int.Parse(f[1]), specialType = int.Parse(f[2]),
					items = Gifts(f[3]), bonus = Gifts(f[4]), priceGold = int.Parse(f[5]), priceGem = int.Parse(f[6]),
					priceVND = int.Parse(f[7]), name = f[8], description = f[9], method = f[10], action = f[11],
					status = int.Parse(f[12]), end = after == 0 ? 0 : (long)(DateTime.Now.AddSeconds(after) - BASE).TotalSeconds });
			}
		}

		/// <summary>"1:20,2:5000" → (item id, amount) pairs; 1 ruby, 2 chip.</summary>
		static List<long[]> Gifts(string s)
		{
			return s.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(g => g.Split(':').Select(long.Parse).ToArray()).ToList();
		}

		public List<ShopRecord> List(string list) { return items.Where(i => i.list == list).ToList(); }
	}

	public partial class Session
	{
		const int GIFT_RUBY = 1, GIFT_CHIP = 2, VIP_DAYS = 30, NO_MONEY = 5;
		const string SMS_SHORTCODE = "9029";
		static readonly ConditionalWeakTable<Server, ShopData> shops = new ConditionalWeakTable<Server, ShopData>();

		public ShopData Shop { get { return shops.GetValue(server, s => new ShopData()); } }

		void SendShop(int type, List<ShopRecord> list, Func<ShopRecord, int> status = null)
		{
			Writer w = new Writer();
			w.Array(list, i => w.ShopItem(i.id, i.category, i.specialType, i.items, i.bonus, i.priceGold, i.priceGem, i.priceVND,
				i.name, i.description, i.method, i.action, status == null ? i.status : status(i), i.end));
			Send(type, w.ToArray());
		}

		void Give(List<long[]> gifts)
		{
			foreach (long[] g in gifts) {
				if (g[0] == GIFT_RUBY) user.gem += g[1];
				else user.gold += g[1];
			}
		}

		long Chips(List<long[]> gifts) { return gifts.Where(g => g[0] == GIFT_CHIP).Sum(g => g[1]); }

		/// <summary>96: the payment methods of the ruby list, then 85: the list.</summary>
		[On((int)MsgId.C_SHOP_GEM)]
		void ShopGem(Request r)
		{
			List<ShopRecord> list = Shop.List("gem");
			Send(96, new Writer().Strings(list.Select(i => i.method).Distinct().ToList()).ToArray());
			SendShop(85, list);
		}

		/// <summary>86: the chip list.</summary>
		[On((int)MsgId.C_SHOP_CHIP)]
		void ShopChip(Request r)
		{
			SendShop(86, Shop.List("chip"));
		}

		[On((int)MsgId.C_SHOP_VIP)]
		void ShopVip(Request r)
		{
			SendShop(88, Shop.List("vip"));
		}

		/// <summary>84: the VND of the user's next tài phú level and its name ("" at the top), the
		/// levels.</summary>
		[On((int)MsgId.C_SHOP_TAI_PHU)]
		void ShopTaiPhu(Request r)
		{
			List<ShopRecord> list = Shop.List("taiphu");
			ShopRecord next = user.taiphu < list.Count ? list[user.taiphu] : null;
			Writer w = new Writer().Int(next == null ? 0 : next.priceVND).String(next == null ? "" : next.name);
			w.Array(list, i => w.ShopItem(i.id, i.category, i.specialType, i.items, i.bonus, i.priceGold, i.priceGem, i.priceVND,
				i.name, i.description, i.method, i.action, i.status, i.end));
			Send(84, w.ToArray());
		}

		/// <summary>89: the offer list; a quest the user took shows status 0 (disabled).</summary>
		[On((int)MsgId.C_SHOP_OFFER)]
		void ShopOffer(Request r)
		{
			SendShop(89, Shop.List("offer"), i => Shop.questsTaken.Contains(user.id + "|" + i.id) ? 0 : i.status);
		}

		/// <summary>91: the quick list; a credit tile's status is the loans the user has left.</summary>
		[On((int)MsgId.C_SHOP_QUICK)]
		void ShopQuick(Request r)
		{
			SendShop(91, Shop.List("quick"), i => i.method == "credit" ? CreditsLeft(i) : i.status);
		}

		[On((int)MsgId.C_SHOP_QUICK_CANCEL)]
		void ShopQuickCancel(Request r)
		{
			Send(92, new byte[0]);
		}

		/// <summary>Billing: card and in-app payments are always unpaid (-200, 0).</summary>
		[On((int)MsgId.C_CARD_PAYMENT_INFO)]
		void CardPayment(Request r)
		{
			Send(-200, new Writer().Int(0).ToArray());
		}

		[On((int)MsgId.C_IAP_PAYMENT_INFO)]
		void IapPayment(Request r)
		{
			Send(-200, new Writer().Int(0).ToArray());
		}

		/// <summary>carrier, price, shop: 55, the SMS content and shortcode (the payment itself never
		/// arrives).</summary>
		[On((int)MsgId.C_SMS_METHOD)]
		void SmsMethod(Request r)
		{
			string carrier = r.String();
			int price = r.Int();
			Send(55, new Writer().String("NAP " + user.id + " " + price + " " + carrier).String(SMS_SHORTCODE).ToArray());
		}

		/// <summary>price, shop: 54, the bank's payment page.</summary>
		[On((int)MsgId.C_URL_BANK)]
		void UrlBank(Request r)
		{
			int price = r.Int();
			Send(54, new Writer().String("https://pay.example/bank?user=" + user.id + "&amount=" + price).ToArray());
		}

		/// <summary>rubies, shop: the chip tile of that ruby price; 51 (the chips) and 50 when the
		/// user has the rubies, SHOW_ALERT 5 otherwise.</summary>
		[On((int)MsgId.C_EXCHANGE_GEM)]
		void ExchangeGem(Request r)
		{
			int gem = r.Int();
			ShopRecord item = Shop.List("chip").FirstOrDefault(i => i.method == "gem" && i.priceGem == gem);
			if (item == null || user.gem < gem) {
				Alert(NO_MONEY, "Bạn không đủ Ruby để đổi.");
				return;
			}
			user.gem -= gem;
			Give(item.items);
			Send(51, new Writer().Gift(GIFT_CHIP, Chips(item.items)).ToArray());
			SendBalance();
		}

		/// <summary>method: the VIP tile of that method (its place in the list is the VIP level) costs
		/// its rubies and chips; 83 (the end), 53 (User, the tile's gift), 33, 50. SHOW_ALERT 5 when
		/// the user is short.</summary>
		[On((int)MsgId.C_BUY_VIP)]
		void BuyVip(Request r)
		{
			string method = r.String();
			List<ShopRecord> list = Shop.List("vip");
			ShopRecord item = list.FirstOrDefault(i => i.method == method);
			if (item == null || user.gem < item.priceGem || user.gold < item.priceGold) {
				Alert(NO_MONEY, "Bạn không đủ Ruby hoặc Chip để mua VIP.");
				return;
			}
			user.gem -= item.priceGem;
			user.gold -= item.priceGold;
			Give(item.items);
			user.vip = list.IndexOf(item) + 1;
			user.vipDay = (long)(DateTime.UtcNow.AddHours(7).AddDays(VIP_DAYS) - ShopData.BASE).TotalSeconds;
			Send(83, new Writer().Long(user.vipDay).ToArray());
			Send(53, new Writer().User(user).Gift(GIFT_CHIP, Chips(item.items)).ToArray());
			Send(33, new Writer().Int(user.taiphu).String(user.taiphuTitle).Int(user.vip).Long(user.vipDay).ToArray());
			SendBalance();
		}

		/// <summary>10202: the user's own gift code ("" when none).</summary>
		[On((int)MsgId.C_MY_GIFT_CODE)]
		void MyGiftCode(Request r)
		{
			string[] own = Shop.codes.FirstOrDefault(c => c[3] == user.id.ToString());
			Send(10202, new Writer().String(own == null ? "" : own[0]).ToArray());
		}

		/// <summary>code: a known code not yet used by this user (and not the user's own) gives its
		/// chips and rubies: 10201 1, 48 type 3, 50; otherwise 10201 0.</summary>
		[On((int)MsgId.C_ENTER_GIFT_CODE)]
		void EnterGiftCode(Request r)
		{
			string code = r.String().Trim();
			string[] c = Shop.codes.FirstOrDefault(x => x[0].Equals(code, StringComparison.OrdinalIgnoreCase));
			if (c == null || c[3] == user.id.ToString() || !Shop.codesUsed.Add(user.id + "|" + c[0])) {
				Send(10201, new Writer().Int(0).ToArray());
				return;
			}
			user.gold += long.Parse(c[1]);
			user.gem += long.Parse(c[2]);
			Send(10201, new Writer().Int(1).ToArray());
			Send(48, new Writer().Int(3).String("Mã " + c[0]).ToArray());
			SendBalance();
		}

		int CreditsLeft(ShopRecord credit)
		{
			int taken;
			Shop.creditsTaken.TryGetValue(user.id, out taken);
			return credit.status - taken;
		}

		/// <summary>Credit: the quick list's credit tile lends its chips (status: loans allowed); 93
		/// (the debt, a text) and 50, or SHOW_ALERT 5 when none is left.</summary>
		[On((int)MsgId.C_QUEST_LOGINFACEBOOK)]
		void Credit(Request r)
		{
			ShopRecord credit = Shop.List("quick").FirstOrDefault(i => i.method == "credit");
			if (credit == null || CreditsLeft(credit) <= 0) {
				Alert(NO_MONEY, "Bạn đã hết lượt ứng tiền.");
				return;
			}
			Shop.creditsTaken[user.id] = credit.status - CreditsLeft(credit) + 1;
			long debt;
			Shop.debts.TryGetValue(user.id, out debt);
			Shop.debts[user.id] = debt + Chips(credit.items);
			Give(credit.items);
			Send(93, new Writer().Long(Shop.debts[user.id]).String("Bạn đã ứng tiền. Số chip đang nợ:").ToArray());
			SendBalance();
		}

		/// <summary>Repayment: the whole debt leaves the chips (50 and SHOW_ALERT 0), or SHOW_ALERT 5
		/// when the chips are short.</summary>
		[On((int)MsgId.C_QUEST_RETIRE)]
		void Repay(Request r)
		{
			long debt;
			Shop.debts.TryGetValue(user.id, out debt);
			if (user.gold < debt) {
				Alert(NO_MONEY, "Bạn chưa đủ chip để trả nợ.");
				return;
			}
			user.gold -= debt;
			Shop.debts[user.id] = 0;
			SendBalance();
			Alert(0, "Bạn đã trả hết nợ.");
		}

		/// <summary>Quest collect: the first enabled quest offer the user has not taken gives its items;
		/// 94 and 50.</summary>
		[On((int)MsgId.C_QUEST_COLLECT)]
		void QuestCollect(Request r)
		{
			ShopRecord quest = Shop.List("offer").FirstOrDefault(i => i.method == "quest" && i.status == 1 && !Shop.questsTaken.Contains(user.id + "|" + i.id));
			if (quest == null) return;
			Shop.questsTaken.Add(user.id + "|" + quest.id);
			Give(quest.items);
			Send(94, new byte[0]);
			SendBalance();
		}
	}
}
