// Stand-in game server: one request from the client, its header and its decrypted body, with
// readers in the client's format (SerializationUtil).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	public class Request
	{
		public int type;
		public int sessionId;
		public Tid from;
		public Tid to;
		/// <summary>The decrypted body (after from and to).</summary>
		public byte[] bytes;
		public BinaryReader body;

		public Request(int type, int sessionId, Tid from, Tid to, byte[] bytes)
		{
			this.type = type;
			this.sessionId = sessionId;
			this.from = from;
			this.to = to;
			this.bytes = bytes;
			body = new BinaryReader(new MemoryStream(bytes));
		}

		byte[] Take(int n)
		{
			byte[] b = body.ReadBytes(n);
			if (b.Length < n) throw new EndOfStreamException();
			return b;
		}

		public int Int() { byte[] b = Take(4); System.Array.Reverse(b); return BitConverter.ToInt32(b, 0); }
		public long Long() { byte[] b = Take(8); System.Array.Reverse(b); return BitConverter.ToInt64(b, 0); }
		public bool Bool() { return Take(1)[0] != 0; }
		public string String() { return Encoding.UTF8.GetString(Take(Int())); }
		/// <summary>The presence byte before an object.</summary>
		public bool Present() { return Take(1)[0] != 0; }
		public bool AtEnd() { return body.BaseStream.Position >= bytes.Length; }

		public long[] Longs()
		{
			long[] v = new long[Int()];
			for (int i = 0; i < v.Length; i++) v[i] = Long();
			return v;
		}

		public Tid Tid() { return Present() ? new Tid(Int(), Int(), String()) : null; }
		public Card Card() { return Present() ? new Card(Int(), Int()) : null; }

		public List<Card> Cards()
		{
			List<Card> cards = new List<Card>();
			for (int n = Int(); n > 0; n--) cards.Add(Card());
			return cards;
		}

		/// <summary>HandPhom[] (userID, Card[] each).</summary>
		public List<Hand> Hands()
		{
			List<Hand> hands = new List<Hand>();
			for (int n = Int(); n > 0; n--) {
				if (!Present()) { hands.Add(null); continue; }
				Hand h = new Hand();
				h.userId = Int();
				h.cards = Cards();
				hands.Add(h);
			}
			return hands;
		}

		public override string ToString()
		{
			return (Enum.IsDefined(typeof(MsgId), type) ? ((MsgId)type).ToString() : type.ToString()) + " (" + bytes.Length + " bytes)";
		}
	}
}
