/*
 * Wraps a list of cards with add, copy and clear helpers, plus type and rank fields that this
 * class never sets itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandGame {

	public const int MAX_NO_OF_CARDS = 13;
	public int type;
	public int rank;
	
	public List<CardGame> cards = new List<CardGame>(MAX_NO_OF_CARDS);
	
	public HandGame() {
	}
	
	public HandGame(List<CardGame> cards) {
		addCards(cards);
	}
	
	public int size() {
		return cards.Count;
	}
	
	public void addCard(CardGame card) {
		if (card != null) {
			cards.Add(card);
		}
	}
	
	public void addCards(List<CardGame> cardList) {
		if (cardList == null) {
			return;
		}
		// A list longer than MAX_NO_OF_CARDS is dropped whole rather than cut down, and cards
		// already in the hand are not counted toward the limit.
		if (cardList.Count > MAX_NO_OF_CARDS) {
			return;
		}
		cards.AddRange(cardList);
	}
	
	/// <summary>
	/// The caller gets a new list it can change without changing the hand, though the CardGame
	/// objects inside are shared.
	/// </summary>
	public List<CardGame> getCards() {
		List<CardGame> list = new List<CardGame>(cards);
		return list;
	}
	
	public void removeAllCards() {
		cards.Clear();
	}
	
	public bool isEmpty() {
		return cards.Count == 0;
	}
	
	/// <summary>
	/// Every pair of hands compares as equal.
	/// </summary>
	public int compareTo(HandGame o) {
		return 0;
	}
}
