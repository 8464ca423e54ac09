/*
 * Deals NUMBER_CARD random distinct cards into a row under the table transform. Each Onclick run
 * first destroys the previous cards and any other children of that transform.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

public class testTLMN : MonoBehaviour {

	public CardGame cardprefabs;

	public Transform listCardGameOnTableTransform;
	public	int NUMBER_CARD = 13;
	private List<CardGame> listcard = new List<CardGame>();
	// Use this for initialization
	void Start () {
		LockScene.currentScreen = "test";
	}
	
	// Update is called once per frame
	void Update () {

	}
	void Onclick(){
		foreach(CardGame c in listcard){
			Destroy (c.gameObject);
		}
		if (listCardGameOnTableTransform.childCount > 0) {
			foreach(Transform child in listCardGameOnTableTransform){
				Destroy(child.gameObject);
			}
		}
		listcard.Clear ();
		// Only rows 0-12 are used, indexed by rank and suit, to mark dealt cards so that a repeat
		// is redrawn.
		int[,] cardcheck = new int[52, 4];
		for (int i = 0; i < NUMBER_CARD; i++) {
			Card card = new Card ();
			int rank = Random.Range (0, 13);
			int suit = Random.Range (0, 4);
			// NUMBER_CARD must stay at most 52, or this redraw loop can never find a free rank and
			// suit.
			while(cardcheck [rank,suit] == 1) {
				rank = Random.Range (0, 13);
				suit = Random.Range (0, 4);
			}
			card.rank = rank;
			card.suit = suit;
			cardcheck[rank,suit] = 1;
			
			CardGame cardGame = Instantiate(cardprefabs) as CardGame;
			
			cardGame.SetCardGame_NAM_XAP(card);
			cardGame.transform.localScale = new Vector3(0.75f,0.75f,1);
			cardGame.transform.parent = listCardGameOnTableTransform;


			listcard.Add(cardGame);
		}
		for (int i = 0; i < NUMBER_CARD; i++) {
			// Cards sit 56 units apart starting at x = -270, and z drops by one per card; card 12
			// lands at x = 402, z = 488.
			listcard[i].transform.position = new Vector3 (-270 + i*56, -320, 500 - i);
		}
	}
	void RotateCards(){
		for (int i = 0; i < NUMBER_CARD; i++) {
		}
	}
}
