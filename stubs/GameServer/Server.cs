// Stand-in game server: listens on 127.0.0.1, one Session (one user) per connection, holds the
// users, tables and data every handler shares. Data comes from Data/*.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		static readonly List<string> log = new List<string>();
		readonly List<Request> received = new List<Request>();
		TcpListener listener;
		volatile bool running;

		public int Port;
		public readonly List<Account> Users = new List<Account>();
		public readonly List<GameTable> Tables = new List<GameTable>();
		public readonly List<Session> Sessions = new List<Session>();
		/// <summary>Users that proved who they are (password, registration or guest id) since start.</summary>
		public readonly HashSet<int> SignedIn = new HashSet<int>();

		/// <summary>On: version and sign-in requests get SHOW_ALERT code 30 with MaintenanceMessage; set in Data/server.txt.</summary>
		public bool Maintenance;
		public string MaintenanceMessage = "Máy chủ đang bảo trì, vui lòng quay lại sau.";
		/// <summary>Clients with a lower build get version status 1 (update required); set in Data/server.txt.</summary>
		public int MinClientBuild = 1;
		public int ServerVersion = 1;
		public string UpdateLink = "http://127.0.0.1/update";
		public int ConfigVersion = 1;
		public long StartGold = 50000;

		public Server(int port)
		{
			Port = port;
			foreach (string[] f in Records("users")) {
				Account a = new Account();
				a.id = int.Parse(f[0]);
				a.username = f[1];
				a.password = f[2];
				a.name = f[3];
				a.gold = long.Parse(f[4]);
				a.gem = long.Parse(f[5]);
				a.level = int.Parse(f[6]);
				a.vip = int.Parse(f[7]);
				Users.Add(a);
			}
			foreach (string[] f in Records("server")) {
				if (f[0] == "min.client.build") MinClientBuild = int.Parse(f[1]);
				else if (f[0] == "maintenance") Maintenance = f[1] == "1";
			}
		}

		/// <summary>Every log line of every server in this process, in order.</summary>
		public static List<string> Log { get { lock (log) return new List<string>(log); } }

		public static void Say(string line)
		{
			lock (log) log.Add(line);
			Console.WriteLine("[server] " + line);
		}

		/// <summary>The requests received so far, in order (type, header and decrypted body).</summary>
		public List<Request> Received { get { lock (received) return new List<Request>(received); } }

		internal void Record(Request r) { lock (received) received.Add(r); }

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			running = true;
			Say("listening on 127.0.0.1:" + Port);
			Thread accept = new Thread(() => {
				while (running) {
					TcpClient client;
					try { client = listener.AcceptTcpClient(); } catch (Exception) { break; }
					Session session = new Session(this, client);
					lock (this) Sessions.Add(session);
					new Thread(session.Run) { IsBackground = true, Name = "session" }.Start();
				}
			});
			accept.IsBackground = true;
			accept.Start();
		}

		public void Stop()
		{
			running = false;
			listener.Stop();
			foreach (Session s in Sessions.ToArray()) s.Close();
			Say("stopped");
		}

		/// <summary>Runs action under the server lock after ms milliseconds, unless the server stopped.</summary>
		public void Later(int ms, Action action)
		{
			System.Threading.Tasks.Task.Delay(ms).ContinueWith(_ => {
				if (!running) return;
				lock (this) {
					try { action(); } catch (Exception e) { Say("error: " + e); }
				}
			});
		}

		public Account User(int id) { return Users.FirstOrDefault(u => u.id == id); }

		public int NewUserId() { return Users.Count == 0 ? 1 : Users.Max(u => u.id) + 1; }

		public static string Dir { get { return Path.GetDirectoryName(typeof(Server).Assembly.Location); } }

		/// <summary>The port of the shipped setting Resources/server.txt ("host:port").</summary>
		public static int PortFromSetting()
		{
			return int.Parse(File.ReadAllText(Path.Combine(Dir, "Resources", "server.txt")).Trim().Split(':')[1]);
		}

		/// <summary>The lines of Data/name.txt, without blank lines and # comments.</summary>
		public static List<string> Lines(string name)
		{
			return File.ReadAllLines(Path.Combine(Dir, "Data", name + ".txt"))
				.Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToList();
		}

		/// <summary>The records of Data/name.txt: each line split on '|'.</summary>
		public static List<string[]> Records(string name)
		{
			return Lines(name).Select(l => l.Split('|').Select(f => f.Trim()).ToArray()).ToList();
		}
	}
}
