// Stand-in game server: the server's own records of users, cards and tables (the client's model
// classes are not used here; Writer encodes these in the client's wire order).
using System.Collections.Generic;

namespace GameServer
{
	public class Tid
	{
		public const int USER = 1, TABLE = 2, GAME = 3;
		public int id;
		public int type;
		public string domain = "";

		public Tid() { }
		public Tid(int id, int type, string domain) { this.id = id; this.type = type; this.domain = domain; }
	}

	/// <summary>A user: sign-in data, what the client's User shows, and the balance.</summary>
	public class Account
	{
		public int id;
		public string username = "";
		public string password = "";
		public bool guest;
		public string name = "";
		public int level = 1;
		public int percenExp;
		public int avatarId;
		public string status = "";
		public int gender;
		public string phone = "";
		public string birthDay = "";
		public int vip;
		public string avatarUrl = "";
		public int taiphu;
		public string taiphuTitle = "";
		public long vipDay;
		public string myCode = "";
		public long gold;
		public long gem;

		public Tid Tid() { return new Tid(id, GameServer.Tid.USER, "user"); }
	}

	public class Card
	{
		public int rank;
		public int suit;

		public Card() { }
		public Card(int rank, int suit) { this.rank = rank; this.suit = suit; }
	}

	/// <summary>The cards of one player (the client's Hand and HandPhom).</summary>
	public class Hand
	{
		public int userId;
		public List<Card> cards = new List<Card>();
	}

	/// <summary>A seat (the client's MatchPlayer): state -1 waiting, 0 playing, 1 done.</summary>
	public class Seat
	{
		public Account user;
		public long cash;
		public int state = -1;
		public int rank;
		public bool bot;
		public Session session;
		public List<Card> cards = new List<Card>();
	}

	/// <summary>A table: the client's TableInfo and Table, with the domain tails.</summary>
	public class GameTable
	{
		public const int FREE = 0, PLAYING = 1, ENDING = 2;
		public int id;
		public string domain = "";
		public string name = "";
		public int tableType;
		public int size;
		public long bigBlind;
		public long minBet;
		public int vip;
		public int solo;
		public int maxPlayers = 4;
		public int special1;

		public int state;
		public int masterPosition;
		public Seat[] seats = new Seat[4];
		public List<Card> board = new List<Card>();
		// xocdia
		public int bossId;
		public List<int> results = new List<int>();
		public long[] totals = new long[0];
		public int timePlay;
		// binh
		public int timeWaiting;
		// phom (sent while PLAYING)
		public List<Hand> cast = new List<Hand>();
		public List<Hand> score = new List<Hand>();
		public int currentCard;
		public int cuocLon;

		public Tid Tid() { return new Tid(id, GameServer.Tid.TABLE, domain); }
	}
}
