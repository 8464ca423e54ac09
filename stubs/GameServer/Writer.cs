// Stand-in game server: writes packet bodies in the client's format (SerializationUtil), one
// encoder per client model class, each in the order of that class's Deserialize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	public partial class Writer
	{
		readonly MemoryStream stream = new MemoryStream();

		public byte[] ToArray() { return stream.ToArray(); }

		public Writer Raw(byte[] data) { stream.Write(data, 0, data.Length); return this; }

		public Writer Int(int v)
		{
			byte[] b = BitConverter.GetBytes(v);
			System.Array.Reverse(b);
			return Raw(b);
		}

		public Writer Long(long v)
		{
			byte[] b = BitConverter.GetBytes(v);
			System.Array.Reverse(b);
			return Raw(b);
		}

		public Writer Bool(bool v) { stream.WriteByte((byte)(v ? 1 : 0)); return this; }

		public Writer String(string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v ?? "");
			Int(b.Length);
			return Raw(b);
		}

		/// <summary>The presence byte before an object: false writes 0 (null) and nothing else.</summary>
		public bool Obj(bool present) { stream.WriteByte((byte)(present ? 1 : 0)); return present; }

		/// <summary>A counted array: the count, then encode (which writes each presence byte).</summary>
		public Writer Array<T>(IList<T> items, Func<T, Writer> encode)
		{
			Int(items.Count);
			foreach (T item in items) encode(item);
			return this;
		}

		public Writer Ints(IList<int> v) { Int(v.Count); foreach (int x in v) Int(x); return this; }
		public Writer Longs(IList<long> v) { Int(v.Count); foreach (long x in v) Long(x); return this; }
		public Writer Strings(IList<string> v) { Int(v.Count); foreach (string x in v) String(x); return this; }

		// ---- model encoders: each writes the presence byte, then the fields ----

		public Writer Tid(Tid t)
		{
			if (Obj(t != null)) Int(t.id).Int(t.type).String(t.domain);
			return this;
		}

		public Writer User(Account u)
		{
			if (!Obj(u != null)) return this;
			Int(u.id).String(u.name).Int(u.level).Int(u.percenExp).Int(u.avatarId).Tid(u.Tid());
			String(u.status).Int(u.gender).String(u.phone).String(u.birthDay).Int(u.vip).String(u.avatarUrl);
			return Int(u.taiphu).String(u.taiphuTitle).Long(u.vipDay).String(u.myCode);
		}

		public Writer Card(Card c)
		{
			if (Obj(c != null)) Int(c.rank).Int(c.suit);
			return this;
		}

		public Writer Cards(IList<Card> cards) { return Array(cards, Card); }

		/// <summary>HandPhom and Hand have the same layout: userID, Card[].</summary>
		public Writer Hand(Hand h)
		{
			if (Obj(h != null)) Int(h.userId).Cards(h.cards);
			return this;
		}

		public Writer Hands(IList<Hand> hands) { return Array(hands, Hand); }

		public Writer MatchPlayer(Seat s)
		{
			if (Obj(s != null)) User(s.user).Long(s.cash).Int(s.state).Int(s.rank);
			return this;
		}

		public Writer TableInfo(GameTable t)
		{
			if (!Obj(t != null)) return this;
			Int(t.id).Tid(t.Tid()).String(t.name).Int(t.tableType).Int(t.size);
			return Long(t.bigBlind).Long(t.minBet).Int(t.vip).Int(t.solo).Int(t.maxPlayers).Int(t.special1);
		}

		public Writer TableInfos(IList<GameTable> tables) { return Array(tables, TableInfo); }

		/// <summary>The common part, then the tail the client reads for the domain.</summary>
		public Writer Table(GameTable t)
		{
			if (!Obj(t != null)) return this;
			TableInfo(t).Int(t.state).Int(t.masterPosition).MatchPlayer(t.seats[t.masterPosition]);
			Array(t.seats, MatchPlayer).Cards(t.board);
			if (t.domain == "xocdia") Int(t.bossId).Ints(t.results).Longs(t.totals).Int(t.timePlay);
			else if (t.domain == "binh") Int(t.timeWaiting);
			else if (t.domain == "phom" && t.state == GameTable.PLAYING) Hands(t.cast).Hands(t.score).Int(t.currentCard).Int(t.cuocLon);
			return this;
		}

		public Writer Balance(Account u)
		{
			if (Obj(u != null)) Int(u.id).Long(u.gold).Long(u.gem);
			return this;
		}

		public Writer Gift(int itemId, long amount)
		{
			if (Obj(true)) Int(itemId).Long(amount);
			return this;
		}

		public Writer ConfigInfo(string k, string v)
		{
			if (Obj(true)) String(k).String(v);
			return this;
		}

		public Writer UserGameStat(string game, int gameCount, int winCount, long totalWin)
		{
			if (Obj(true)) String(game).Int(gameCount).Int(winCount).Long(totalWin);
			return this;
		}

		public Writer UserInfoModel(Account u)
		{
			if (Obj(true)) User(u);
			return this;
		}

		public Writer UserStat(Account u, int gameCount, int winCount)
		{
			if (Obj(u != null)) Int(u.id).String(u.name).Int(u.level).Long(u.gold).Int(gameCount).Int(winCount);
			return this;
		}

		public Writer UserMission(int missionId, int type, string name, string des, string avatar, int currentPoint, int maxPoint, int tick, int reward, string giftJson)
		{
			if (Obj(true)) Int(missionId).Int(type).String(name).String(des).String(avatar).Int(currentPoint).Int(maxPoint).Int(tick).Int(reward).String(giftJson);
			return this;
		}

		public Writer Friend(int id, string name, string avatarUrl)
		{
			if (Obj(true)) Int(id).String(name).String(avatarUrl);
			return this;
		}

		public Writer Guide(int id, string title, string content)
		{
			if (Obj(true)) Int(id).String(title).String(content);
			return this;
		}

		public Writer EventRank(int rank, string name, long value)
		{
			if (Obj(true)) Int(rank).String(name).Long(value);
			return this;
		}

		public Writer ConfigRankReward(int fromRank, int toRank, string reward)
		{
			if (Obj(true)) Int(fromRank).Int(toRank).String(reward);
			return this;
		}

		public Writer BundleFile(string name, int version, string url)
		{
			if (Obj(true)) String(name).Int(version).String(url);
			return this;
		}

		public Writer BinhResult(IList<int> userIds, IList<long> golds)
		{
			if (Obj(true)) Ints(userIds).Longs(golds);
			return this;
		}

		/// <summary>time: seconds since 1970-01-01 07:00.</summary>
		public Writer Mail(int id, int type, int status, string title, string content, long time, string item)
		{
			if (Obj(true)) Int(id).Int(type).Int(status).String(title).String(content).Long(time).String(item);
			return this;
		}

		public Writer MatchLog(string timeLog, string gameLog)
		{
			if (Obj(true)) String(timeLog).String(gameLog);
			return this;
		}

		public Writer MatchPlayerResult(int userId, int rank, int type, long totalGold)
		{
			if (Obj(true)) Int(userId).Int(rank).Int(type).Long(totalGold);
			return this;
		}

		public Writer TienLenPlayerResult(int userId, int rank, int type, int remainingCards, long rankGold, long congGold, long thuiGold, long totalGold)
		{
			if (Obj(true)) Int(userId).Int(rank).Int(type).Int(remainingCards).Long(rankGold).Long(congGold).Long(thuiGold).Long(totalGold).Int(0).Int(0).Int(0).Int(0);
			return this;
		}

		public Writer Notification(int id, string title, string content, long dateStart, long dateEnd, string button, string url, string urlImg)
		{
			if (Obj(true)) Int(id).String(title).String(content).Long(dateStart).Long(dateEnd).String(button).String(url).String(urlImg);
			return this;
		}

		/// <summary>countSeconds: the end, seconds since 1970-01-01 07:00 (0 = none).</summary>
		public Writer Offer(int id, int userId, int type, string name, string description, long countSeconds)
		{
			if (Obj(true)) Int(id).Int(userId).Int(type).String(name).String(description).Long(countSeconds);
			return this;
		}

		public Writer Payment(int id, int userId, int shopId, bool completed, int code, int amount, string method, string type, string utmSource, string utmMedium)
		{
			if (Obj(true)) Int(id).Int(userId).Int(shopId).Bool(completed).Int(code).Int(amount).String(method).String(type).String(utmSource).String(utmMedium);
			return this;
		}

		/// <summary>items and bonus: (itemId, amount) pairs; timeEnd as in Offer.</summary>
		public Writer ShopItem(int shopId, int category, int specialType, IList<long[]> items, IList<long[]> bonus, int priceGold, int priceGem, int priceVND, string name, string description, string method, string action, int status, long timeEnd)
		{
			if (!Obj(true)) return this;
			Int(shopId).Int(category).Int(specialType);
			Int(items.Count);
			foreach (long[] g in items) Gift((int)g[0], g[1]);
			Int(bonus.Count);
			foreach (long[] g in bonus) Gift((int)g[0], g[1]);
			Int(priceGold).Int(priceGem).Int(priceVND).String(name).String(description).String(method).String(action);
			return Int(status).Long(timeEnd);
		}

		public Writer Support(int id, string title, int status, string lastMessage, string dateCreated, string timeCreated, int unread)
		{
			if (Obj(true)) Int(id).String(title).Int(status).String(lastMessage).String(dateCreated).String(timeCreated).Int(unread);
			return this;
		}
	}
}
