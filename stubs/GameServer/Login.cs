// Stand-in game server, sign-in area: handshake, version, setup config, account / guest sign-in,
// registration, guest name, login, ping.
using System;
using System.Linq;

namespace GameServer
{
	public partial class Session
	{
		/// <summary>10004 flag: 0 with authen type 0 tells the client it is a new guest (it asks for a name).</summary>
		const int TYPE_GUEST = 0, TYPE_ACCOUNT = 3;

		[On((int)MsgId.C_CONNECT)]
		void Connect(Request r)
		{
			SendKey();
		}

		[On((int)MsgId.C_PING)]
		void Ping(Request r)
		{
			Send(3, new byte[0], r.sessionId);
		}

		/// <summary>ClientInfo: nine fields, the third (an int) the build. 70: status (0 ok, 1 update
		/// required), server version, link, change log, message.</summary>
		[On((int)MsgId.C_CLIENT_INFO)]
		void ClientInfo(Request r)
		{
			r.String();
			r.String();
			int build = r.Int();
			if (server.Maintenance) {
				Alert(30, server.MaintenanceMessage);
				return;
			}
			Send(70, VersionInfo(build));
		}

		/// <summary>72 as 70; no answer in maintenance (C_CLIENT_INFO got the alert).</summary>
		[On((int)MsgId.C_GET_VERSION)]
		void GetVersion(Request r)
		{
			if (!server.Maintenance) Send(72, VersionInfo(r.Int()));
		}

		byte[] VersionInfo(int build)
		{
			bool old = build < server.MinClientBuild;
			return new Writer().Int(old ? 1 : 0).Int(server.ServerVersion).String(server.UpdateLink)
				.String("").String(old ? "Đã có phiên bản mới, vui lòng cập nhật." : "").ToArray();
		}

		/// <summary>71: config version, ConfigInfo[] from Data/config.txt (key=value lines); no answer
		/// in maintenance.</summary>
		[On((int)MsgId.C_SETUP_CONFIG)]
		void SetupConfig(Request r)
		{
			if (server.Maintenance) return;
			var lines = Server.Lines("config");
			Writer w = new Writer().Int(server.ConfigVersion).Int(lines.Count);
			foreach (string line in lines) {
				int eq = line.IndexOf('=');
				w.ConfigInfo(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
			}
			Send(71, w.ToArray());
		}

		/// <summary>type, openId, name, userId, username, password, avatar. Account (3): password check;
		/// guest (0): the guest userId if known, else a new guest. 10004: user id, type, token, flag.</summary>
		[On((int)MsgId.C_AUTHENTICATE_MEGA)]
		void AuthenticateMega(Request r)
		{
			int type = r.Int();
			r.String();
			r.String();
			int userId = r.Int();
			string username = r.String();
			string password = r.String();
			if (server.Maintenance) {
				Alert(30, server.MaintenanceMessage);
				return;
			}
			Account a;
			int flag = 1;
			if (type == TYPE_ACCOUNT) {
				a = server.Users.FirstOrDefault(u => !u.guest && u.username == username);
				if (a == null || a.password != password) {
					Send(10005, new Writer().String("Sai tên đăng nhập hoặc mật khẩu").ToArray());
					return;
				}
			} else if (type == TYPE_GUEST) {
				a = server.User(userId);
				if (a == null || !a.guest) {
					a = NewAccount("", "", true);
					a.name = "Khach" + a.id;
					flag = 0;
				}
			} else {
				Send(10005, new Writer().String("Hình thức đăng nhập này không được hỗ trợ").ToArray());
				return;
			}
			server.SignedIn.Add(a.id);
			Send(10004, new Writer().Int(a.id).Int(type).String(Guid.NewGuid().ToString("N")).Int(flag).ToArray());
		}

		Account NewAccount(string username, string password, bool guest)
		{
			Account a = new Account();
			a.id = server.NewUserId();
			a.username = username;
			a.password = password;
			a.name = username;
			a.guest = guest;
			a.gold = server.StartGold;
			server.Users.Add(a);
			return a;
		}

		/// <summary>username, password. 10006: 1 and the new user id, or 0 and "" when the name is
		/// taken or either field is shorter than 3 characters.</summary>
		[On((int)MsgId.C_AUTHEN_FORM)]
		void Register(Request r)
		{
			string username = r.String().Trim();
			string password = r.String();
			if (username.Length < 3 || password.Length < 3 || server.Users.Any(u => u.username == username)) {
				Send(10006, new Writer().Int(0).String("").ToArray());
				return;
			}
			Account a = NewAccount(username, password, false);
			server.SignedIn.Add(a.id);
			Send(10006, new Writer().Int(1).String(a.id.ToString()).ToArray());
		}

		/// <summary>user id, name: a signed-in guest takes a free name. 10014: 1 done, 0 refused.</summary>
		[On((int)MsgId.C_NAME_CLASH)]
		void NewName(Request r)
		{
			int id;
			int.TryParse(r.String(), out id);
			string name = r.String().Trim();
			Account a = server.User(id);
			bool ok = a != null && a.guest && server.SignedIn.Contains(id) && name.Length > 0 && name.Length <= 20
				&& !server.Users.Any(u => u != a && u.name == name);
			if (ok) a.name = name;
			Send(10014, new Writer().Int(ok ? 1 : 0).ToArray());
		}

		/// <summary>user id, scope id, language: a signed-in user logs in. 30: User, the session id in
		/// the header; 50, the balance, and the daily gold wait for the client's next request (the
		/// screen 30 opens asks at once), as the client reads them only once that screen is up.</summary>
		[On((int)MsgId.C_AUTHEN_USER)]
		void Login(Request r)
		{
			int id;
			int.TryParse(r.String(), out id);
			if (server.Maintenance) {
				Alert(30, server.MaintenanceMessage);
				return;
			}
			Account a = server.User(id);
			if (a == null || !server.SignedIn.Contains(id)) {
				Send(10005, new Writer().String("Phiên đăng nhập không hợp lệ, vui lòng đăng nhập lại").ToArray());
				return;
			}
			user = a;
			sessionId = 1000 + Random.Shared.Next(900000);
			if (Rejoin()) return;
			Send(30, new Writer().User(a).ToArray(), sessionId);
			balanceHeld = true;
		}

		bool balanceHeld;

		/// <summary>Before any request but a ping: the balance and daily gold held back at the login.</summary>
		void SendHeldBalance(Request r)
		{
			if (!balanceHeld || r.type == (int)MsgId.C_PING) return;
			balanceHeld = false;
			SendBalance();
			DailyGold();
		}
	}
}
