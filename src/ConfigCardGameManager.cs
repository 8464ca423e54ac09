using System.Collections.Generic;

/// <summary>
/// The phỏm rules on lists of cards. A phỏm is 3 or 4 cards of one rank, or 3 or more consecutive
/// ranks of one suit (rank 0 is the lowest, no wrap from 12 to 0). Cards are told apart by rank and
/// suit. A card sits in one phỏm only, and a phỏm holds at most one taken card.
/// </summary>
public class ConfigCardGameManager {

	static bool isIn(List<CardGame> cards, CardGame c){
		return findCard(cards, c.card.rank, c.card.suit) != null;
	}

	static List<CardGame> sorted(List<CardGame> cards){
		List<CardGame> list = new List<CardGame>(cards);
		list.Sort(delegate(CardGame c1, CardGame c2) {
			if (c1.card.rank != c2.card.rank) {
				return c1.card.rank - c2.card.rank;
			}
			return c1.card.suit - c2.card.suit;
		});
		return list;
	}

	/// <summary>
	/// Every phỏm the cards can make: each 3 or 4 card choice of one rank, and each stretch of 3 or
	/// more in one suit. setsFirst puts the sets before the runs, so the search prefers them on a tie.
	/// </summary>
	static List<List<CardGame>> candidates(List<CardGame> cards, bool setsFirst){
		List<List<CardGame>> sets = new List<List<CardGame>>();
		List<List<CardGame>> runs = new List<List<CardGame>>();
		List<CardGame> s = sorted(cards);
		for(int r = 0; r < 13; r ++){
			List<CardGame> ofRank = s.FindAll(c => c.card.rank == r);
			if(ofRank.Count >= 3){
				sets.Add(ofRank);
			}
			for(int i = 0; ofRank.Count == 4 && i < 4; i ++){
				List<CardGame> three = new List<CardGame>(ofRank);
				three.RemoveAt(i);
				sets.Add(three);
			}
		}
		for(int suit = 0; suit < 4; suit ++){
			List<CardGame> ofSuit = s.FindAll(c => c.card.suit == suit);
			for(int i = 0; i < ofSuit.Count; i ++){
				List<CardGame> run = new List<CardGame>();
				run.Add(ofSuit[i]);
				for(int j = i + 1; j < ofSuit.Count && ofSuit[j].card.rank == ofSuit[j - 1].card.rank + 1; j ++){
					run.Add(ofSuit[j]);
					if(run.Count >= 3){
						runs.Add(new List<CardGame>(run));
					}
				}
			}
		}
		if(setsFirst){
			sets.AddRange(runs);
			return sets;
		}
		runs.AddRange(sets);
		return runs;
	}

	/// <summary>
	/// The split into disjoint phỏm with the most phỏm, then the most cards, then (usePoints) the most
	/// points, where every taken card sits in a phỏm of its own; null when no split covers them.
	/// </summary>
	static List<List<CardGame>> bestSplit(List<CardGame> cards, List<CardGame> taken, bool setsFirst, bool usePoints){
		List<List<CardGame>> best = null;
		search(candidates(cards, setsFirst), 0, new List<List<CardGame>>(), taken, usePoints, ref best);
		return best;
	}

	static void search(List<List<CardGame>> cands, int i, List<List<CardGame>> chosen, List<CardGame> taken, bool usePoints, ref List<List<CardGame>> best){
		if(i == cands.Count){
			for(int t = 0; t < taken.Count; t ++){
				if(chosen.FindIndex(p => isIn(p, taken[t])) < 0){
					return;
				}
			}
			if(best == null || score(chosen, usePoints) > score(best, usePoints)){
				best = new List<List<CardGame>>(chosen);
			}
			return;
		}
		List<CardGame> cand = cands[i];
		bool fits = cand.FindAll(c => isIn(taken, c)).Count <= 1;
		for(int k = 0; fits && k < chosen.Count; k ++){
			fits = chosen[k].FindIndex(c => cand.Contains(c)) < 0;
		}
		if(fits){
			chosen.Add(cand);
			search(cands, i + 1, chosen, taken, usePoints, ref best);
			chosen.RemoveAt(chosen.Count - 1);
		}
		search(cands, i + 1, chosen, taken, usePoints, ref best);
	}

	static int score(List<List<CardGame>> split, bool usePoints){
		int n = split.Count * 10000;
		foreach(List<CardGame> p in split){
			foreach(CardGame c in p){
				n += 100 + (usePoints ? c.card.rank + 1 : 0);
			}
		}
		return n;
	}

	/// <summary>
	/// The most disjoint phỏm the cards can make; the list is left unchanged.
	/// </summary>
	public static int countAllPhom(List<CardGame> cards){
		return bestSplit(cards, new List<CardGame>(), true, true).Count;
	}

	/// <summary>
	/// The cards of the best split that keeps every taken card in a phỏm; empty when there is none.
	/// </summary>
	public static List<CardGame> getAllPhom(List<CardGame> hand, List<CardGame> taken){
		List<CardGame> all = new List<CardGame>();
		List<List<CardGame>> split = bestSplit(hand, taken, true, true);
		if(split != null){
			foreach(List<CardGame> p in split){
				all.AddRange(p);
			}
		}
		return all;
	}

	public static CardGame findCard(List<CardGame> cards, int rank, int suit){
		return cards.Find(c => c.card.rank == rank && c.card.suit == suit);
	}

	/// <summary>
	/// A taken card may not be cast, nor a card whose going would leave a taken card without its phỏm.
	/// </summary>
	public static bool checkCardCanCast(List<CardGame> hand, List<CardGame> taken, CardGame card){
		if(isIn(taken, card)){
			return false;
		}
		List<CardGame> rest = new List<CardGame>(hand);
		rest.Remove(card);
		return bestSplit(rest, taken, true, false) != null;
	}

	/// <summary>
	/// A discard can be eaten when it makes a phỏm with cards in hand and the hand still splits with
	/// it and every taken card in different phỏm.
	/// </summary>
	public static bool CheckCardCanScore(List<CardGame> hand, List<CardGame> taken, CardGame card){
		List<CardGame> all = new List<CardGame>(hand);
		all.Add(card);
		List<CardGame> allTaken = new List<CardGame>(taken);
		allTaken.Add(card);
		return bestSplit(all, allTaken, true, false) != null;
	}

	/// <summary>
	/// The lowest rank held 3 or 4 times, as a new list, or null. remove takes its cards out of cards,
	/// so callers loop while the answer is not null.
	/// </summary>
	public static List<CardGame> findOnePhomHaveSameRank(List<CardGame> cards, List<CardGame> taken, bool remove){
		List<CardGame> s = sorted(cards);
		for(int r = 0; r < 13; r ++){
			List<CardGame> ofRank = s.FindAll(c => c.card.rank == r);
			if(ofRank.Count >= 3){
				return take(cards, ofRank, remove);
			}
		}
		return null;
	}

	/// <summary>
	/// The longest run of 3 or more in one suit, with the same contract as findOnePhomHaveSameRank.
	/// </summary>
	public static List<CardGame> findOnePhomHaveSameSuit(List<CardGame> cards, List<CardGame> taken, bool remove){
		List<CardGame> longest = null;
		foreach(List<CardGame> p in candidates(cards, false)){
			if(p[0].card.rank != p[1].card.rank && (longest == null || p.Count > longest.Count)){
				longest = p;
			}
		}
		return longest == null ? null : take(cards, longest, remove);
	}

	static List<CardGame> take(List<CardGame> cards, List<CardGame> phom, bool remove){
		if(remove){
			foreach(CardGame c in phom){
				cards.Remove(c);
			}
		}
		return phom;
	}

	/// <summary>
	/// The cards that can be sent to a phỏm on the table: the fourth of a set, or cards that extend a
	/// run at either end, one after another. null when none fits.
	/// </summary>
	public static List<CardGame> checkCanSendCardToOp(List<CardGame> cards, List<CardGame> phom, bool remove){
		List<CardGame> fit = new List<CardGame>();
		if(phom[0].card.rank == phom[1].card.rank){
			if(phom.Count < 4){
				fit = cards.FindAll(c => c.card.rank == phom[0].card.rank);
			}
		}
		else{
			List<CardGame> s = sorted(phom);
			int suit = s[0].card.suit;
			int low = s[0].card.rank;
			int high = s[s.Count - 1].card.rank;
			bool grown = true;
			while(grown){
				grown = false;
				foreach(CardGame c in cards){
					if(c.card.suit == suit && (c.card.rank == low - 1 || c.card.rank == high + 1)){
						fit.Add(c);
						low = c.card.rank < low ? c.card.rank : low;
						high = c.card.rank > high ? c.card.rank : high;
						grown = true;
					}
				}
			}
		}
		if(fit.Count == 0){
			return null;
		}
		return take(cards, fit, remove);
	}

	/// <summary>
	/// 1 when grouping same-rank phỏm first leaves no more cards over than grouping runs first; else 0.
	/// </summary>
	public static int countU(List<CardGame> hand, List<CardGame> taken){
		return leftOver(hand, true) <= leftOver(hand, false) ? 1 : 0;
	}

	static int leftOver(List<CardGame> hand, bool rankFirst){
		List<CardGame> rest = new List<CardGame>(hand);
		for(int pass = 0; pass < 2; pass ++){
			if(rankFirst == (pass == 0)){
				while(findOnePhomHaveSameRank(rest, null, true) != null){}
			}
			else{
				while(findOnePhomHaveSameSuit(rest, null, true) != null){}
			}
		}
		return rest.Count;
	}

	/// <summary>
	/// The same cards reordered: the phỏm of the best split (mode 0 prefers sets, 1 runs), then pairs
	/// one card short of a phỏm (one rank, or one suit up to 2 ranks apart), then the rest by rank.
	/// </summary>
	public static List<CardGame> sortByCombo(List<CardGame> hand, List<CardGame> taken, int mode){
		List<List<CardGame>> split = bestSplit(hand, taken, mode == 0, false);
		if(split == null){
			split = bestSplit(hand, new List<CardGame>(), mode == 0, false);
		}
		List<CardGame> result = new List<CardGame>();
		foreach(List<CardGame> p in split){
			result.AddRange(sorted(p));
		}
		List<CardGame> rest = sorted(hand.FindAll(c => !result.Contains(c)));
		List<CardGame> near = new List<CardGame>();
		for(int i = 0; i < rest.Count; i ++){
			for(int j = i + 1; j < rest.Count && !near.Contains(rest[i]); j ++){
				int gap = rest[j].card.rank - rest[i].card.rank;
				if(!near.Contains(rest[j]) && (gap == 0 || (rest[i].card.suit == rest[j].card.suit && gap <= 2))){
					near.Add(rest[i]);
					near.Add(rest[j]);
				}
			}
		}
		result.AddRange(near);
		result.AddRange(rest.FindAll(c => !near.Contains(c)));
		return result;
	}
}
