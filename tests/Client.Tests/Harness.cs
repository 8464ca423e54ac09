using System;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
	/// <summary>
	/// Runs the program as the player does, once per test run: the stand-in server in-process on a
	/// free port of its own, the first scene (MSplash), frames ticked on demand, taps by SendMessage,
	/// server packets fed through PacketListener, and the screen as the player's `look` prints it.
	/// </summary>
	public static class Harness
	{
		public static Server Server;
		public static string FirstScene;
		static readonly object gate = new object();

		public static void Boot()
		{
			lock (gate) {
				if (Server != null)
					return;
				Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Environment.ProcessId);
				Directory.CreateDirectory(Application.persistentDataPath);
				Server = new Server(0);
				Server.Start();
				Config.serverPort = Server.Port;
				Player.Boot.Start("MSplash");
				FirstScene = UnityEngine.Object.FindObjectOfType<MSplash>() != null ? LockScene.currentScreen : null;
			}
		}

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
		/// leaves the program on the game list.</summary>
		public static void SignIn(string user = "an", string pass = "123456")
		{
			Boot();
			if (Config.user != null && LockScene.currentScreen != "MMainLoginScreen" && LockScene.currentScreen != "MLoginScreen") {
				if (LockScene.currentScreen != "ListGameScreen")
					Load("ListGameScreen");
				Assert.True(Until(() => ListGameScreen.Instance != null));
				return;
			}
			Assert.True(Until(() => LockScene.currentScreen == "MMainLoginScreen" || LockScene.currentScreen == "MLoginScreen"), "no login screen");
			if (LockScene.currentScreen == "MMainLoginScreen")
				Tap("MMainLoginScreen", "OpenLogin");
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<MLoginScreen>() != null));
			Find("txtUserName").GetComponent<tk2dUITextInput>().Text = user;
			Find("txtPassword").GetComponent<tk2dUITextInput>().Text = pass;
			Tap("MLoginScreen", "Login");
			Assert.True(Until(() => LockScene.currentScreen == "ListGameScreen" && Config.user != null), "not signed in");
		}

		/// <summary>A server packet through the real listener, as the reading thread hands it on.</summary>
		public static void Feed(int type, Writer body, int fromId = 0, int toId = 0, int sessionId = 0)
		{
			Packet p = new Packet(type, sessionId, new TID(fromId, 0, ""), new TID(toId, 0, ""));
			p.setBody(body == null ? new byte[0] : body.ToArray());
			PacketListener.packetListened(p);
			PlayerLoop.Tick(0);
		}

		/// <summary>Runs act and waits for the next request of the given type at the server (its body unread).</summary>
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
