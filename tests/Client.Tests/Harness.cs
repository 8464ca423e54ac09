using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using TCP;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Client.Tests.EachTest]

namespace Client.Tests
{
	/// <summary>Counts the tests as they start: a test's first sign-in starts the program afresh.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class EachTestAttribute : BeforeAfterTestAttribute
	{
		public override void Before(MethodInfo test) { Harness.test++; }
	}

	/// <summary>
	/// Runs the program as the player does: the stand-in server in-process on a free port of its own,
	/// the first scene (MSplash), frames ticked on demand, taps by SendMessage, server packets fed
	/// through PacketListener, and the screen as the player's `look` prints it. Each test that signs in
	/// (or starts signed out) gets a new server with its data as loaded and the program started again
	/// as a new install, so no test sees the scene, popups, seats, data or settings of another.
	/// </summary>
	public static class Harness
	{
		public static Server Server;
		public static string FirstScene;
		static readonly object gate = new object();
		static readonly FieldInfo outbox = typeof(ClientConnection).GetField("messageSentBuffer", BindingFlags.NonPublic | BindingFlags.Static);
		internal static int test;
		static int startedFor = -1, installs;
		static bool dailyGift;

		/// <summary>Starts the server and the program once; the key handshake done, it is on the login screen.</summary>
		public static void Boot()
		{
			lock (gate) {
				if (Server != null)
					return;
				Start();
				Player.Boot.Start("MSplash");
				FirstScene = UnityEngine.Object.FindObjectOfType<MSplash>() != null ? LockScene.currentScreen : null;
				SignedOut();
			}
		}

		/// <summary>The program as this test started it: on the login screen, signed out.</summary>
		public static void SignedOut()
		{
			Boot();
			if (startedFor != test)
				Restart();
			Assert.True(Until(() => LockScene.currentScreen == "MMainLoginScreen" && !LockScene.Instance.gameObject.activeSelf), "no login screen");
		}

		/// <summary>A new server and an empty data folder (no saved settings or files).</summary>
		static void Start()
		{
			string root = Path.Combine(Path.GetTempPath(), "client-tests-" + Environment.ProcessId);
			if (Directory.Exists(root))
				Directory.Delete(root, true);
			Application.persistentDataPath = Path.Combine(root, (++installs).ToString());
			Directory.CreateDirectory(Application.persistentDataPath);
			Server = new Server(0);
			Server.Start();
			Config.serverPort = Server.Port;
			startedFor = test;
			dailyGift = true;
		}

		/// <summary>The program quits (its last requests out, the old server gone: the reading side
		/// stops) and starts again as a new install, signed out; its own reconnect (as after a stale
		/// ping) takes the one connection object to the new server.</summary>
		static void Restart()
		{
			Assert.True(SpinWait.SpinUntil(() => !ClientConnection.runningGame || Outbox == 0, 10000), "requests not sent");
			Server.Stop();
			Assert.True(SpinWait.SpinUntil(() => !ClientConnection.runningGame, 10000), "connection not closed");
			PlayerLoop.Tick(0);
			PlayerLoop.Reset();
			Start();
			ClientConnection.instance.port = Server.Port;
			Config.user = null;
			Player.Boot.Start("MSplash");
			EnergyCount.Instance.Reconnect();
		}

		/// <summary>Waits (no frames) until the connection has written out every queued request.</summary>
		public static void Flushed()
		{
			Assert.True(SpinWait.SpinUntil(() => Outbox == 0, 10000), "requests not sent");
		}

		/// <summary>The server drops the connection; the program notices, reconnects and signs the same
		/// user (if any) in again.</summary>
		public static void CutConnection()
		{
			foreach (Session s in Server.Sessions.ToArray()) s.Close();
			Assert.True(SpinWait.SpinUntil(() => !ClientConnection.runningGame, 10000), "connection not lost");
		}

		static int Outbox { get { return ((ICollection)outbox.GetValue(null)).Count; } }

		/// <summary>Ticks frames (with real time for the network) until cond holds; false on time-out.</summary>
		public static bool Until(Func<bool> cond, float seconds = 10)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end) {
				PlayerLoop.Tick(0.05f);
				if (cond())
					return true;
				Thread.Sleep(5);
			}
			return false;
		}

		/// <summary>Simulated time: ticks frames for the given seconds.</summary>
		public static void Tick(float seconds)
		{
			for (float t = 0; t < seconds; t += 0.05f)
				PlayerLoop.Tick(0.05f);
		}

		/// <summary>Signs in with an account of the server's data, as typed on the login screens, and
		/// leaves the program on the game list with every answer of its start in (the special offer's
		/// is the last) and the daily gift's message closed.</summary>
		public static void SignIn(string user = "an", string pass = "123456")
		{
			Boot();
			if (startedFor == test && Config.user != null && LockScene.currentScreen != "MMainLoginScreen" && LockScene.currentScreen != "MLoginScreen") {
				if (LockScene.currentScreen != "ListGameScreen")
					Load("ListGameScreen");
				Assert.True(Until(() => ListGameScreen.Instance != null));
				return;
			}
			if (startedFor != test)
				SignedOut();
			Assert.True(Until(() => LockScene.currentScreen == "MMainLoginScreen" || LockScene.currentScreen == "MLoginScreen"), "no login screen");
			if (LockScene.currentScreen == "MMainLoginScreen")
				Tap("MMainLoginScreen", "OpenLogin");
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<MLoginScreen>() != null));
			Find("txtUserName").GetComponent<tk2dUITextInput>().Text = user;
			Find("txtPassword").GetComponent<tk2dUITextInput>().Text = pass;
			Tap("MLoginScreen", "Login");
			Assert.True(Until(() => LockScene.currentScreen == "ListGameScreen" && Config.user != null), "not signed in");
			Assert.True(Until(() => ListGameScreen.Instance != null && ListGameScreen.Instance.offerLabel.text != ""), "game list not loaded");
			if (dailyGift) {
				dailyGift = false;
				Assert.True(Until(() => ThongBao.Instance.txtInfo.gameObject.activeSelf && ThongBao.Instance.txtInfo.text.StartsWith("Bạn nhận được quà hằng ngày")
					&& Config.balance != null && Config.balance.gold == Server.User(Config.user.id).gold), "no daily gift");
				Tap("ThongBao", "OkClick");
			}
		}

		/// <summary>A server packet through the real listener, as the reading thread hands it on.</summary>
		public static void Feed(int type, Writer body, int fromId = 0, int toId = 0, int sessionId = 0)
		{
			Packet p = new Packet(type, sessionId, new TID(fromId, 0, ""), new TID(toId, 0, ""));
			p.setBody(body == null ? new byte[0] : body.ToArray());
			PacketListener.packetListened(p);
			PlayerLoop.Tick(0);
		}

		/// <summary>Runs act and waits for the next request of the given type at the server (its body
		/// unread); the server may not have handled it yet.</summary>
		public static Request Sent(MsgId type, Action act)
		{
			int before = Server.Received.Count(r => r.type == (int)type);
			act();
			Assert.True(Until(() => Server.Received.Count(r => r.type == (int)type) > before), "no request " + type);
			Request r = Server.Received.Last(x => x.type == (int)type);
			return new Request(r.type, r.sessionId, r.from, r.to, r.bytes);
		}

		public static GameObject Find(string name)
		{
			return Player.Boot.Find(name);
		}

		public static void Tap(string name, string method, string arg = null)
		{
			Player.Boot.Tap(Find(name), method, arg);
			PlayerLoop.Tick(0);
		}

		public static void Load(string scene)
		{
			LockScene.Instance.LoadLevel(scene);
			PlayerLoop.Tick(0);
		}

		public static string Screen { get { return Player.Boot.Look(); } }

		/// <summary>What the program writes to standard error (errors, exceptions) while act runs.</summary>
		public static string Errors(Action act)
		{
			TextWriter err = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try {
				act();
			} finally {
				Console.SetError(err);
			}
			return log.ToString();
		}
	}

	public class StartTests
	{
		[Fact]
		public void TheProgramStartsOnMSplash()
		{
			Harness.Boot();
			Assert.Equal("MSplash", Harness.FirstScene);
		}
	}
}
