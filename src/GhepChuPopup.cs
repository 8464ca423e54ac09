using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The ghép chữ (word-building) event opened from the game list: the letters the word needs with
/// how many of each the user holds, the prize, words completed and rank; XepHang shows the top
/// players with the prize of each place.
/// </summary>
public class GhepChuPopup : MonoBehaviour {
	public static GhepChuPopup Instance;
	public tk2dTextMesh txtLetters;
	public tk2dTextMesh txtGift;
	public tk2dTextMesh txtCount;
	public tk2dTextMesh txtRank;
	public tk2dTextMesh txtXepHang;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.SendEventBatChuInfo();
	}

	public void ReceiveEventBatChuInfo(List<string> yeuCau, List<string> hienCo, Gift gift, int count, int rank){
		string s = string.Empty;
		for(int i = 0; i < yeuCau.Count; i++) s += yeuCau[i] + ":" + hienCo[i] + " ";
		txtLetters.text = s.Trim();
		txtGift.text = Config.itemDict[gift.itemId] + " x " + Config.FormatGold(gift.amount);
		txtCount.text = "Đã ghép " + count;
		txtRank.text = "Hạng " + rank;
	}

	public void TouchXepHang(){
		ClientRequest.SendEventBatChuXepHang();
	}

	public void ReceiveEventGhepChuXepHang(List<UserInfoModel> ranks, List<Gift> rewards){
		string s = string.Empty;
		for(int i = 0; i < ranks.Count; i++){
			s += (i + 1) + ". " + ranks[i].user.name;
			if(i < rewards.Count) s += " - " + Config.itemDict[rewards[i].itemId] + " x " + Config.FormatGold(rewards[i].amount);
			s += "\n";
		}
		txtXepHang.text = s;
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
