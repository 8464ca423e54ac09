// Stand-in game server: one connection, one user. Reads the client's frames, finds the handler
// marked [On(type)] among the methods of this partial class (each area adds its own in
// <Area>.cs) and runs it under the server lock; handlers answer with Send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method)]
	public class OnAttribute : Attribute
	{
		public readonly int type;
		public OnAttribute(int type) { this.type = type; }
	}

	/// <summary>Marks a parameterless Session method to run (under the server lock) when the connection ends.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class OnCloseAttribute : Attribute
	{
	}

	public partial class Session
	{
		static Dictionary<int, MethodInfo> handlers;
		static List<MethodInfo> closeHandlers;
		bool closed;

		public readonly Server server;
		/// <summary>The signed-in user (null before the login).</summary>
		public Account user;
		public int sessionId;
		/// <summary>The session key; frames are encrypted with it from the first type-10 frame on.</summary>
		public readonly byte[] key = new byte[6];
		byte[] agreed;
		readonly TcpClient client;
		readonly Stream stream;

		public Session(Server server, TcpClient client)
		{
			this.server = server;
			this.client = client;
			stream = client.GetStream();
			Random.Shared.NextBytes(key);
			lock (typeof(Session)) {
				if (handlers == null) {
					handlers = new Dictionary<int, MethodInfo>();
					closeHandlers = new List<MethodInfo>();
					foreach (MethodInfo m in typeof(Session).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (m.GetCustomAttribute<OnCloseAttribute>() != null) closeHandlers.Add(m);
						OnAttribute on = m.GetCustomAttribute<OnAttribute>();
						if (on == null) continue;
						if (handlers.ContainsKey(on.type)) Server.Say("two handlers for " + on.type + ": " + handlers[on.type].Name + ", " + m.Name);
						handlers[on.type] = m;
					}
				}
			}
		}

		internal void Run()
		{
			Server.Say("client connected");
			try {
				lock (server) SendKey();
				while (true) {
					Request r = Frame.Read(stream, agreed);
					server.Record(r);
					if (r.type != (int)MsgId.C_PING) Server.Say("<< " + r + (user != null ? " from " + user.id : ""));
					MethodInfo handler;
					if (!handlers.TryGetValue(r.type, out handler)) {
						Server.Say("no handler for " + r);
						continue;
					}
					lock (server) {
						SendHeldBalance(r);
						try {
							handler.Invoke(this, new object[] { r });
						} catch (TargetInvocationException e) {
							Server.Say("error in " + handler.Name + ": " + e.InnerException);
						}
					}
				}
			} catch (Exception e) {
				if (!(e is EndOfStreamException || e is IOException || e is ObjectDisposedException)) Server.Say("error: " + e);
			}
			Close();
		}

		/// <summary>Type 10 with the key, in the order the client unscrambles it (b0, b3, b5, b1, b2, b4).
		/// Sent on connect and again after C_CONNECT: a first-time client (connectCount 0) ignores the
		/// first and answers C_CONNECT, a reconnecting one takes the key from it.</summary>
		void SendKey()
		{
			Send(10, new byte[] { key[0], key[3], key[4], key[1], key[5], key[2] });
			agreed = key;
		}

		public void Send(int type, byte[] body, int sessionId = 0, int fromId = 0, int toId = 0)
		{
			Tid from = fromId == 0 ? null : new Tid(fromId, Tid.USER, "user");
			Tid to = toId == 0 ? null : new Tid(toId, Tid.USER, "user");
			byte[] frame = Frame.Build(type, body, sessionId, from, to, agreed);
			if (type != 3) Server.Say(">> " + type + " (" + body.Length + " bytes)" + (user != null ? " to " + user.id : ""));
			try {
				lock (stream) stream.Write(frame, 0, frame.Length);
			} catch (Exception) {
				// the client went away; Run ends the session
			}
		}

		/// <summary>SHOW_ALERT: code and text (0 info box, 30 maintenance on the splash, ...).</summary>
		public void Alert(int code, string text)
		{
			Send(0, new Writer().Int(code).String(text).ToArray());
		}

		/// <summary>UPDATE_BALANCE of a user (the signed-in one by default).</summary>
		public void SendBalance(Account a = null)
		{
			Send(50, new Writer().Balance(a ?? user).ToArray());
		}

		public void Close()
		{
			lock (server) {
				if (closed) return;
				closed = true;
				server.Sessions.Remove(this);
				foreach (MethodInfo m in closeHandlers) {
					try {
						m.Invoke(this, null);
					} catch (TargetInvocationException e) {
						Server.Say("error in " + m.Name + ": " + e.InnerException);
					}
				}
			}
			client.Close();
			Server.Say("client disconnected" + (user != null ? ": " + user.id : ""));
		}
	}
}
