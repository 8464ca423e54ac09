using System.Collections.Generic;
using System.Linq;
using tofu.god.model;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>The phỏm rules of ConfigCardGameManager. Cards are written rank:suit, e.g. "3:0 4:0 5:0".</summary>
	public class TaLaRuleTests
	{
		static List<CardGame> Cards(string list)
		{
			Harness.Boot();
			return list.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(s => {
				CardGame c = new GameObject("c").AddComponent<CardGame>();
				c.card = new Card { rank = int.Parse(s.Split(':')[0]), suit = int.Parse(s.Split(':')[1]) };
				return c;
			}).ToList();
		}

		static string Text(List<CardGame> cards)
		{
			return cards == null ? "null" : string.Join(" ", cards.Select(c => c.card.rank + ":" + c.card.suit));
		}

		static CardGame Get(List<CardGame> cards, string card)
		{
			return cards.First(c => c.card.rank + ":" + c.card.suit == card);
		}

		[Fact]
		public void SetsAndRunsWithoutWrap()
		{
			Assert.Equal(1, ConfigCardGameManager.countAllPhom(Cards("5:0 5:1 5:2")));
			Assert.Equal(1, ConfigCardGameManager.countAllPhom(Cards("0:3 1:3 2:3")));
			Assert.Equal(0, ConfigCardGameManager.countAllPhom(Cards("11:0 12:0 0:0")));
			Assert.Equal(0, ConfigCardGameManager.countAllPhom(Cards("3:0 4:1 5:0")));
			// 5:0 serves either the set or the run; the best split takes both with the 4th five.
			List<CardGame> hand = Cards("3:0 4:0 5:0 5:1 5:2 5:3 9:1");
			Assert.Equal(2, ConfigCardGameManager.countAllPhom(hand));
			Assert.Equal(7, hand.Count);
			Assert.Equal("3:0 4:0 5:0 5:1 5:2 5:3", Text(ConfigCardGameManager.getAllPhom(hand, new List<CardGame>()).OrderBy(c => c.card.rank).ThenBy(c => c.card.suit).ToList()));
			Assert.Equal("5:1 5:2 5:3", Text(ConfigCardGameManager.findOnePhomHaveSameRank(Cards("5:1 5:2 5:3 8:0"), null, false)));
			List<CardGame> rest = Cards("2:1 3:1 4:1 5:1 8:2 9:2 10:2");
			Assert.Equal("2:1 3:1 4:1 5:1", Text(ConfigCardGameManager.findOnePhomHaveSameSuit(rest, null, true)));
			Assert.Equal("8:2 9:2 10:2", Text(rest));
			Assert.Null(ConfigCardGameManager.findOnePhomHaveSameRank(rest, null, true));
			Assert.Same(hand[6], ConfigCardGameManager.findCard(hand, 9, 1));
			Assert.Null(ConfigCardGameManager.findCard(hand, 9, 2));
		}

		[Fact]
		public void TakenCardsBindCastAndScore()
		{
			List<CardGame> hand = Cards("5:0 5:1 5:2 5:3 6:2 7:2 9:3");
			// two taken cards may not share one phỏm
			List<CardGame> taken = new List<CardGame> { Get(hand, "5:0"), Get(hand, "5:1") };
			Assert.Empty(ConfigCardGameManager.getAllPhom(hand, taken));
			taken = new List<CardGame> { Get(hand, "5:0"), Get(hand, "7:2") };
			Assert.Equal(6, ConfigCardGameManager.getAllPhom(hand, taken).Count);
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "5:0")));
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "6:2")));
			// without 5:3 the set and the run would both need 5:2
			Assert.False(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "5:3")));
			Assert.True(ConfigCardGameManager.checkCardCanCast(hand, taken, Get(hand, "9:3")));
			// a discard can be eaten when it makes a phỏm apart from the taken cards' phỏm
			List<CardGame> mine = Cards("2:0 3:0 8:1 8:3 11:2");
			List<CardGame> none = new List<CardGame>();
			Assert.True(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("4:0")[0]));
			Assert.True(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("8:0")[0]));
			Assert.False(ConfigCardGameManager.CheckCardCanScore(mine, none, Cards("5:0")[0]));
			Assert.False(ConfigCardGameManager.CheckCardCanScore(mine, new List<CardGame> { Get(mine, "8:1") }, Cards("8:0")[0]));
		}

		[Fact]
		public void SendsToSetsAndBothEndsOfRuns()
		{
			List<CardGame> hand = Cards("2:1 3:1 7:1 8:1 9:0 5:2");
			Assert.Equal("3:1 7:1 8:1 2:1", Text(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("4:1 5:1 6:1"), false)));
			Assert.Equal("5:2", Text(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("5:0 5:1 5:3"), false)));
			Assert.Null(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("5:0 5:1 5:3 5:2"), false));
			Assert.Null(ConfigCardGameManager.checkCanSendCardToOp(hand, Cards("10:3 11:3 12:3"), false));
			Assert.Equal(6, hand.Count);
		}

		[Fact]
		public void UGroupingAndSortByCombo()
		{
			// the longest run first would take 5:0 from its set
			Assert.Equal(1, ConfigCardGameManager.countU(Cards("2:0 3:0 4:0 5:0 5:1 5:2"), new List<CardGame>()));
			// same-rank first would take 4:0 from its run
			Assert.Equal(0, ConfigCardGameManager.countU(Cards("2:0 3:0 4:0 4:1 4:2 4:3 9:1 10:1 11:1"), new List<CardGame>()));
			// 5:0 makes the set or the run: mode 0 takes the set, mode 1 the run; pairs come next
			List<CardGame> hand = Cards("12:3 7:0 5:0 1:1 5:1 5:2 6:0 9:2 9:1 2:3");
			List<CardGame> sets = ConfigCardGameManager.sortByCombo(hand, new List<CardGame>(), 0);
			Assert.Equal("5:0 5:1 5:2 6:0 7:0 9:1 9:2 1:1 2:3 12:3", Text(sets));
			Assert.Equal("5:0 6:0 7:0 5:1 5:2 9:1 9:2 1:1 2:3 12:3", Text(ConfigCardGameManager.sortByCombo(hand, new List<CardGame>(), 1)));
			Assert.True(hand.All(c => sets.Contains(c)) && sets.Count == hand.Count);
		}
	}
}
