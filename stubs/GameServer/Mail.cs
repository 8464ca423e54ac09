// Stand-in game server, mail area: each user's mails (Data/mail.txt) and friend requests
// (Data/mailfriend.txt); reading, deleting and receiving a mail change its state, receiving a gift
// adds it to the balance; answers to friend requests (an accepted one joins the social area's
// friends) and to top-up mails.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
	public class MailRecord
	{
		public int userId, id, type, status;
		public string title, content, item;
		public long time, gold, gem;
	}

	public class FriendRequest
	{
		public int userId, id;
		public string name, avatarUrl;
	}

	public class MailBox
	{
		public readonly List<MailRecord> mails = Server.Records("mail").Select(f => new MailRecord {
			userId = int.Parse(f[0]), id = int.Parse(f[1]), type = int.Parse(f[2]), status = int.Parse(f[3]), title = f[4],
			content = f[5], time = long.Parse(f[6]), item = f[7], gold = long.Parse(f[8]), gem = long.Parse(f[9]) }).ToList();
		public readonly List<FriendRequest> requests = Server.Records("mailfriend").Select(f => new FriendRequest {
			userId = int.Parse(f[0]), id = int.Parse(f[1]), name = f[2], avatarUrl = f[3] }).ToList();
	}

	public partial class Session
	{
		public const int MAIL_GIFT = 1, MAIL_READ = 1, MAIL_DELETE = 2, MAIL_RECEIVE = 3, MAIL_RECEIVED = 3;
		static readonly ConditionalWeakTable<Server, MailBox> mailBoxes = new ConditionalWeakTable<Server, MailBox>();

		public MailBox Box { get { return mailBoxes.GetValue(server, s => new MailBox()); } }

		List<MailRecord> MyMails { get { return Box.mails.Where(m => m.userId == user.id).ToList(); } }

		/// <summary>45: the user's mails, then the friend requests.</summary>
		[On((int)MsgId.C_GET_MAIL)]
		void GetMail(Request r)
		{
			Writer w = new Writer();
			w.Array(MyMails, m => w.Mail(m.id, m.type, m.status, m.title, m.content, m.time, m.item));
			w.Array(Box.requests.Where(f => f.userId == user.id).ToList(), f => w.Friend(f.id, f.name, f.avatarUrl));
			Send(45, w.ToArray());
		}

		/// <summary>mail id, kind: 1 read (status 1), 2 delete, 3 receive: a gift not yet received adds
		/// its chips and rubies (48 type 3, then 50); the mail is then status 3. Then 10203 with the
		/// mails not yet read.</summary>
		[On((int)MsgId.C_UPDATE_MAIL)]
		void UpdateMail(Request r)
		{
			int id = r.Int();
			int kind = r.Int();
			MailRecord m = MyMails.FirstOrDefault(x => x.id == id);
			if (m == null) return;
			if (kind == MAIL_DELETE) {
				Box.mails.Remove(m);
			} else if (kind == MAIL_READ) {
				if (m.status == 0) m.status = MAIL_READ;
			} else if (kind == MAIL_RECEIVE && m.status != MAIL_RECEIVED) {
				m.status = MAIL_RECEIVED;
				if (m.type == MAIL_GIFT) {
					user.gold += m.gold;
					user.gem += m.gem;
					Send(48, new Writer().Int(3).String(m.content).ToArray());
					SendBalance();
				}
			}
			SendUnreadMail();
		}

		void SendUnreadMail()
		{
			Send(10203, new Writer().Int(MyMails.Count(x => x.status == 0)).ToArray());
		}

		/// <summary>49: the number of mails not yet read.</summary>
		[On((int)MsgId.C_UNREAD_MAIL)]
		void UnreadMail(Request r)
		{
			Send(49, new Writer().Int(MyMails.Count(m => m.status == 0)).ToArray());
		}

		/// <summary>requester id, accept (1) or refuse (0): the request goes, an accepted requester
		/// becomes a friend; 62 answers.</summary>
		[On((int)MsgId.C_FRIEND_UPDATE)]
		void FriendUpdate(Request r)
		{
			int id = r.Int();
			if (Box.requests.RemoveAll(f => f.userId == user.id && f.id == id) > 0 && r.Int() == 1 && !Friends(user.id, id))
				Social.friends.Add(new[] { user.id, id });
			Send(62, new byte[0]);
		}

		/// <summary>mail id, payment type: the user's own top-up mail (type 2) is taken and read (98, then 10203);
		/// any other id is refused (SHOW_ALERT 60).</summary>
		[On((int)MsgId.C_SHOP_TOPUP_MAIL)]
		void ShopTopupMail(Request r)
		{
			int id = r.Int();
			MailRecord m = MyMails.FirstOrDefault(x => x.id == id && x.type == 2);
			if (m == null) {
				Alert(60, "Thư nạp tiền không hợp lệ");
				return;
			}
			if (m.status == 0) m.status = MAIL_READ;
			Send(98, new byte[0]);
			SendUnreadMail();
		}
	}
}
