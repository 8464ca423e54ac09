// Stand-in game server: the client's frame, both ways (see the client's SecurePacketReader and
// ClientConnection.writeEncryptedData): identifier (XORed with the key once the key is agreed),
// int type, int sessionId + type, int payload length + 123, int 32454, payload = from + to + body,
// XORed with the key when the type is not 10 or 3, the payload is at most 1024 bytes and the key
// is agreed.
using System;
using System.IO;

namespace GameServer
{
	public static class Frame
	{
		public static readonly byte[] IDENTIFIER = { 0x54, 0x4F, 0x46, 0x55 };

		static byte[] Xor(byte[] data, byte[] key)
		{
			byte[] r = new byte[data.Length];
			for (int i = 0; i < data.Length; i++) r[i] = (byte)(data[i] ^ key[i % key.Length]);
			return r;
		}

		static bool Encrypted(int type, int length, byte[] key)
		{
			return type != 10 && type != 3 && length <= 1024 && key != null;
		}

		static byte[] Take(Stream s, int n)
		{
			byte[] b = new byte[n];
			int got = 0;
			while (got < n) {
				int r = s.Read(b, got, n - got);
				if (r <= 0) throw new EndOfStreamException();
				got += r;
			}
			return b;
		}

		static int Int(Stream s) { byte[] b = Take(s, 4); Array.Reverse(b); return BitConverter.ToInt32(b, 0); }

		/// <summary>Reads one frame; key is the key the client holds (null before the handshake).</summary>
		public static Request Read(Stream s, byte[] key)
		{
			Take(s, IDENTIFIER.Length);
			int type = Int(s);
			int sessionId = Int(s) - type;
			int length = Int(s) - 123;
			Int(s);
			byte[] payload = Take(s, length);
			if (Encrypted(type, length, key)) payload = Xor(payload, key);
			Request head = new Request(type, sessionId, null, null, payload);
			Tid from = head.Tid();
			Tid to = head.Tid();
			int at = (int)head.body.BaseStream.Position;
			byte[] body = new byte[length - at];
			Array.Copy(payload, at, body, 0, body.Length);
			return new Request(type, sessionId, from, to, body);
		}

		public static byte[] Build(int type, byte[] body, int sessionId, Tid from, Tid to, byte[] key)
		{
			byte[] payload = new Writer().Tid(from).Tid(to).Raw(body).ToArray();
			if (Encrypted(type, payload.Length, key)) payload = Xor(payload, key);
			Writer w = new Writer().Raw(key != null ? Xor(IDENTIFIER, key) : IDENTIFIER);
			return w.Int(type).Int(sessionId + type).Int(payload.Length + 123).Int(32454).Raw(payload).ToArray();
		}
	}
}
