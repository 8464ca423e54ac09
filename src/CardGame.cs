/*
 * Holds the card data and on-screen cards for the table games. BinhHand reads a hand from the
 * server stream, BinhHandGame keeps the three rows of CardGame objects that show a hand, and
 * CardGame is one card sprite. A CardGame flips face up or down, animates its scale and rotation,
 * and handles taps by lifting a chosen card or sending an eatable discard to TaLaScreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tofu.god.model;

public class BinhHand : tofu.god.serialization.TofuSerializable {
	public const int BINH_LUNG = -1;
	public const int NORMAL = 0;
	public const int SANH_RONG = 10;
	public const int DONG_MAU_13 = 9;
	public const int DONG_MAU_12 = 8;
	public const int BA_THUNG = 7;
	public const int BA_SANH = 6;
	public const int LUC_PHE_BON = 5;

	public int at;
	public int type;
	public BinhChi[] chi = new BinhChi[3]; 
	
	/// <summary>
	/// Reads type before at, then the chi array, and the stream must hold them in that order. The
	/// array fills chi from slot 0, so it may carry at most three entries; with fewer, the later
	/// slots stay null.
	/// </summary>
	public void Deserialize(System.IO.BinaryReader input){
		type = tofu.god.serialization.SerializationUtil.ReadInt(input);
		at = tofu.god.serialization.SerializationUtil.ReadInt(input);
		tofu.god.serialization.TofuSerializable[] s=tofu.god.serialization.SerializationUtil.deserializeArray(input,typeof(BinhChi));
		for (int i = 0; i < s.Length; i++) {
			chi[i]= (BinhChi) s[i];
		}

	}
	
	public void Serialize(System.IO.BinaryWriter output){}
}
public class BinhHandGame {
	public List<CardGame>[] chi = new List<CardGame>[3];
	public BinhHandGame(){
		for (int i=0; i<3; i++) {
			chi[i] = new List<CardGame>();
		}
	}
	public void clear(){
		for (int i=0; i<3; i++) {
			chi[i].Clear();
		}
	}
	/// <summary>
	/// indexChi counts rows from 1, so the values 1 to 3 pick chi[0] to chi[2], and any other value
	/// throws.
	/// </summary>
	public void setScale(Vector3 scale, int indexChi){
		foreach(CardGame item in chi[indexChi-1]) {
			item.gameObject.transform.localScale = scale;
		}
	}
	public void setPos(float increase, int indexChi){
		foreach(CardGame item in chi[indexChi-1]) {
			item.gameObject.transform.position = new Vector3(item.gameObject.transform.position.x,item.gameObject.transform.position.y,item.gameObject.transform.position.z+increase);
		}
	}
	public void showAce() {

	}

}

/// <summary>
/// One card on a table screen. The face is the sprite "card_<rank>_<suit>", the back "card_back".
/// A tap (OnClick) selects or unselects a card in hand, or eats a discard marked by activeCanScore.
/// </summary>
public class CardGame : MonoBehaviour {
	public const int IN_HAND = 0;
	public const int IN_CHOICE = 1;
	public const int IN_TABLE = 2;

	public Card card;
	public int state = IN_HAND;
	public tk2dSprite cardSprite;
	public tk2dSprite shadow;
	public tk2dSprite canScore;
	public tk2dSprite anim;
	bool isCanScore = false;

	// The marks over the card (the shade of a full discard row, the eatable glow, the taken mark) start hidden.
	void Awake(){
		shadow.SetSprite("card_shadow");
		canScore.SetSprite("card_can_eat");
		anim.SetSprite("card_taken");
		shadow.gameObject.SetActive(false);
		canScore.gameObject.SetActive(false);
		anim.gameObject.SetActive(false);
	}

	public void SetCardGame_NAM_NGUA(Card _card){
		card = _card;
		cardSprite.SetSprite("card_" + card.rank + "_" + card.suit);
	}

	public void SetCardGame_NAM_XAP(Card _card){
		card = _card;
		cardSprite.SetSprite("card_back");
	}

	/// <summary>
	/// Unlike SetCardGame_NAM_XAP, this drops the card data, so QuayNot must not run until a card
	/// is set again.
	/// </summary>
	public void Show_NAM_XAP(){
		card = null;
		cardSprite.SetSprite("card_back");
	}

	/// <summary>
	/// Scales the card linearly from its current local scale to a uniform scale over time seconds,
	/// keeping z at 1. For example, going from 1 to 2 over 0.5 s gives 1.5 after 0.25 s. The last
	/// assignment also sets the end scale when time is zero or less and the loop never runs.
	/// </summary>
	public IEnumerator SetScale(float scale, float time){
		Vector3 from = transform.localScale;
		float t = 0;
		while(t < time){
			t += Time.deltaTime;
			float k = t < time ? t / time : 1;
			transform.localScale = new Vector3(from.x + (scale - from.x) * k, from.y + (scale - from.y) * k, 1);
			yield return null;
		}
		transform.localScale = new Vector3(scale, scale, 1);
	}

	public IEnumerator SetScale(float scale, float time, float delay){
		yield return new WaitForSeconds(delay);
		yield return StartCoroutine(SetScale(scale, time));
	}

	/// <summary>
	/// Yields for the tween's length, so a caller waiting on this coroutine resumes after the turn
	/// ends.
	/// </summary>
	public IEnumerator SetRotateZ(float angle, float time){
		iTween.RotateTo(gameObject, iTween.Hash("z", angle, "time", time, "islocal", true, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(time);
	}

	public void activeCanScore(bool active){
		isCanScore = active;
		canScore.gameObject.SetActive(active);
	}

	public void ShowShadow(){
		shadow.gameObject.SetActive(true);
	}

	public void turnOffShadow(){
		shadow.gameObject.SetActive(false);
	}

	public void InChoiceTaLa(){
		if(state != IN_CHOICE){
			state = IN_CHOICE;
			Lift(20);
		}
	}

	void Lift(float dy){
		Vector3 pos = transform.position;
		pos.y += dy;
		transform.position = pos;
	}

	/// <summary>
	/// Taps move a hand card between IN_HAND and IN_CHOICE, lifting it 20 units and lowering it by
	/// the same amount so it returns to its row. A card in any other state reacts only when it is
	/// marked eatable.
	/// </summary>
	void OnClick(){
		if(state == IN_HAND){
			InChoiceTaLa();
		}
		else if(state == IN_CHOICE){
			state = IN_HAND;
			Lift(-20);
		}
		else if(isCanScore){
			TaLaScreen.Instance.sendPhomAn(card);
		}
	}

	// iTween messages: a dealt card reaches the hand face down, an opponent's card is put away, and the flip ends face up.
	void CardCloseBack(){
		state = IN_HAND;
		cardSprite.SetSprite("card_back");
	}

	void CardDeactive(){
		gameObject.SetActive(false);
	}

	void QuayNot(){
		SetCardGame_NAM_NGUA(card);
		transform.localRotation = Quaternion.identity;
	}
}
