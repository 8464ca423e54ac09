// Stand-in game server, reconnect to a running table: a user whose connection drops keeps a Tá Lả
// seat for the round in play (XocDiaClosed keeps a Xóc Đĩa seat the same way); signing in again
// during that round binds the seat to the new session and answers 26 (RECONNECT) instead of 30.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Session
	{
		/// <summary>During a round the seat stays and is left at its end (as a registered quit); else the
		/// user leaves now.</summary>
		[OnClose]
		void TaLaClosed()
		{
			GameTable t = MyPhomTable();
			if (t == null) return;
			if (t.state == GameTable.PLAYING) rounds[t].quitting[0] = true;
			else Leave(t);
		}

		/// <summary>A seat of the user still held by a dropped session: it is bound to this one, and 26
		/// carries the user, the table, the hand, whose turn it is and, on Xóc Đĩa, the user's own bets
		/// per door. False when the user has no such seat.</summary>
		bool Rejoin()
		{
			GameTable t = server.Tables.FirstOrDefault(x => x.seats.Any(s => s != null && s.user == user && s.session != null && s.session.closed));
			if (t == null) return false;
			Seat seat = t.seats.First(s => s != null && s.user == user);
			seat.session = this;
			Writer w = new Writer().User(user).Table(t);
			if (t.domain == "phom") {
				rounds[t].quitting[0] = false;
				w.Cards(seat.cards).Int(t.seats[rounds[t].turn].user.id);
			} else {
				xocDiaRounds[t].leaving.Remove(user.id);
				w.Cards(new List<Card>()).Int(0).Longs(xocDiaRounds[t].Own(user.id));
			}
			Send(26, w.ToArray(), sessionId);
			return true;
		}
	}
}
