/*
 * These tests cover sign-in, the wire frame in both directions, reconnection and guest naming
 * through the Harness and in-process server. They change client-wide statics: Config.sessionKey,
 * sessionId, user and pingCount, and ClientConnection.writer. The frame test saves these and
 * restores them at its end so later steps keep the live session. Written swaps the connection's
 * writer for a memory stream to capture one frame. The test feeds that frame back through
 * SecurePacketReader and checks that the same fields come out.
 */
using System;
using TCP;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using tofu.god.model;
using tofu.god.serialization;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>Sign-in, the frame both ways, the ping and the guest name.</summary>
	public class LoginTests
	{
		/// <summary>
		/// This is the text of the object named txtInfo, which holds the ThongBao popup's message;
		/// Find returning null makes the getter throw NullReferenceException.
		/// </summary>
		static string Popup { get { return Harness.Find("txtInfo").GetComponent<tk2dTextMesh>().text; } }

		[Fact]
		public void AccountSignInReachesTheGameListAndIsKept()
		{
			Harness.SignIn("an", "123456");
			Assert.Equal(1, Config.user.id);
			Assert.Equal("ListGameScreen", LockScene.currentScreen);
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			// An account sign-in keeps its auth type and user name in PlayerPrefs.
			Assert.Equal(App360Plugin.AUTHENTICATE_TYPE_MEGAWIN, PlayerPrefs.GetInt(App360Plugin.OLD_AUTHEN_TYPE));
			Assert.Equal("an", PlayerPrefs.GetString(App360Plugin.MEGAWIN_USER_NAME));
		}

		[Fact]
		public void AWrongPasswordShowsTheServersMessage()
		{
			Harness.SignedOut();
			Harness.Load("MLoginScreen");
			Harness.Find("txtUserName").GetComponent<tk2dUITextInput>().Text = "an";
			Harness.Find("txtPassword").GetComponent<tk2dUITextInput>().Text = "wrong";
			Harness.Tap("MLoginScreen", "Login");
			Assert.True(Harness.Until(() => Popup == "Sai tên đăng nhập hoặc mật khẩu"));
			Assert.Equal("MLoginScreen", LockScene.currentScreen);
			Assert.False(LockScene.Instance.gameObject.activeSelf);
			// OkClick dismisses the popup, so its message is gone from the Screen dump.
			Harness.Tap("ThongBao", "OkClick");
			Assert.DoesNotContain("Sai tên", Harness.Screen);
		}

		/// <summary>Frames ClientConnection's writer puts out, caught in memory.</summary>
		static byte[] Written(byte[] key, int type, byte[] body, TID from, TID to, int sessionId)
		{
			MemoryStream wire = new MemoryStream();
			// the requests already queued go out under the live key, a ping's answer comes in under it
			Harness.Flushed();
			Assert.True(SpinWait.SpinUntil(() => Config.pingCount == 0, 10000));
			// A null key gives a plain frame, and a non-null key an XORed one, as the test below
			// checks.
			Config.sessionKey = key;
			ClientConnection.writer = new BinaryWriter(wire);
			ClientConnection.writeMessage(type, body, from, to, sessionId);
			Harness.Flushed();
			// The capture writer is taken away again after the frame is written.
			ClientConnection.writer = null;
			return wire.ToArray();
		}

		[Fact]
		public void AFrameReadsBackFieldForFieldWithAndWithoutTheKey()
		{
			Harness.SignIn();
			User me = Config.user;
			int mySession = Config.sessionId;
			byte[] myKey = Config.sessionKey;
			User u = new User { id = 77, name = "Frame Test", tid = new TID(77, 1, "user"), vip = 2, avatarUrl = "a.png" };
			// Two passes: one without a key and one with a six-byte key.
			foreach (byte[] key in new[] { null, new byte[] { 9, 8, 7, 6, 5, 4 } }) {
				byte[] frame = Written(key, 30, SerializationUtil.Serialize(u), new TID(5, 3, "phom"), null, 4321);
				// with a key the identifier and the payload go out XORed
				Assert.Equal(key == null, frame.Take(4).SequenceEqual(Packet.PROTOCOL_IDENTIFIER));
				// packetReader leaves its own reader in the static field; saving and restoring it
				// keeps the live connection's reader.
				BinaryReader live = SecurePacketReader.reader;
				SecurePacketReader.packetReader(new MemoryStream(frame));
				SecurePacketReader.reader = live;
				// Reading the frame applies it to Config, so the session id and user now come from
				// the frame's fields.
				Assert.Equal(4321, Config.sessionId);
				Assert.Equal(new object[] { 77, "Frame Test", 77, 1, "user", 2, "a.png" },
					new object[] { Config.user.id, Config.user.name, Config.user.tid.id, Config.user.tid.type, Config.user.tid.domain, Config.user.vip, Config.user.avatarUrl });
			}
			Config.sessionKey = myKey;
			Config.user = me;
			Config.sessionId = mySession;
			Harness.Tick(0.1f);
		}

		[Fact]
		public void AStalePingOrALostConnectionReconnectsAndSignsInAgainUntilSignedOut()
		{
			Harness.SignIn();
			// A ping count of 5 stands for unanswered pings. A ping answer (type 3) under session
			// 4 clears the count, while one under session 2 makes the client sign in again.
			Config.pingCount = 5;
			Harness.Feed(3, null, sessionId: 4);
			Assert.Equal(0, Config.pingCount);
			Config.pingCount = 5;
			Request login = Harness.Sent(MsgId.C_AUTHEN_USER, () => Harness.Feed(3, null, sessionId: 2));
			// The sign-in request again carries "1" as its first string.
			Assert.Equal("1", login.String());
			Assert.True(Harness.Until(() => Config.user != null && LockScene.currentScreen == "ListGameScreen" && !LockScene.Instance.gameObject.activeSelf));
			Assert.NotNull(Config.sessionKey);
			// the server cuts the connection in the middle of the game list, as a request's write fails
			MemoryStream gone = new MemoryStream();
			ClientConnection.writer = new BinaryWriter(gone);
			// Disposing the stream makes the next write through the writer fail with
			// ObjectDisposedException, the way a dropped socket would.
			gone.Dispose();
			ClientRequest.Ping2(0);
			Thread.Sleep(500);
			login = Harness.Sent(MsgId.C_AUTHEN_USER, Harness.CutConnection);
			Assert.Equal("1", login.String());
			Assert.True(Harness.Until(() => Config.user != null && LockScene.currentScreen == "ListGameScreen" && !LockScene.Instance.gameObject.activeSelf));
			// A request after the reconnect still reaches the server.
			Harness.Sent(MsgId.C_GET_MAIL, () => Harness.Tap("ListGameScreen", "OpenPopup", "MailPopup"));
			// signed out, a reconnect signs no one in
			Harness.Tap("ListGameScreen", "Logout");
			// Login requests are counted before the cut; after Logout the cut may send
			// C_SETUP_CONFIG, but the count must not grow.
			int logins = Harness.Server.Received.Count(r => r.type == (int)MsgId.C_AUTHEN_USER);
			Harness.Sent(MsgId.C_SETUP_CONFIG, Harness.CutConnection);
			Assert.True(Harness.Until(() => LockScene.currentScreen == "MMainLoginScreen" && !LockScene.Instance.gameObject.activeSelf));
			Harness.Flushed();
			Assert.Null(Config.user);
			Assert.Equal(logins, Harness.Server.Received.Count(r => r.type == (int)MsgId.C_AUTHEN_USER));
		}

		[Fact]
		public void AnOldBuildGetsTheForcedUpdateOfTheServersSetting()
		{
			Harness.SignedOut();
			// Raising the server's minimum build above the client's makes the next connection's
			// config answer force an update.
			Harness.Server.MinClientBuild = 2;
			EnergyCount.Instance.Reconnect();
			Assert.True(Harness.Until(() => Harness.Screen.Contains("ForceUpdateVersion(Clone)/txtInfo \"Đã có phiên bản mới, vui lòng cập nhật.\"")));
		}

		[Fact]
		public void ANewGuestPicksANameAndSignsIn()
		{
			Harness.SignedOut();
			Harness.Tap("MMainLoginScreen", "LoginGuest");
			Assert.True(Harness.Until(() => InputNameGuest.Instance != null && InputNameGuest.Instance.gameObject.activeSelf));
			Harness.Tick(0.1f);
			tk2dUITextInput name = Harness.Find("textNameInput").GetComponent<tk2dUITextInput>();
			// a suggestion from the Vietnamese bundle's randomName
			Assert.Contains(name.Text.Split(' ')[0], LanguageManager.GetText("randomName").Split('@'));
			// An empty name is refused with the toast message.
			name.Text = "";
			Harness.Tap("InputNameGuest", "creatName");
			Assert.Equal("Vui lòng nhập tên nhân vật", Harness.Find("txtToat").GetComponent<tk2dTextMesh>().text);
			name.Text = "Khách Mới";
			Harness.Tap("InputNameGuest", "creatName");
			Assert.True(Harness.Until(() => LockScene.currentScreen == "ListGameScreen" && Config.user != null && Config.user.name == "Khách Mới"));
			// The account made this way is marked as a guest.
			Assert.True(Config.isGuest);
		}
	}
}
