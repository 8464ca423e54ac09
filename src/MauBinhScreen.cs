using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The table screen members other classes reach; they do what TaLaScreen's members of the same
/// names do.
/// </summary>
public class MauBinhScreen : MonoBehaviour {
	public static Table table;
	/// <summary>
	/// 1 when a reconnect loads the screen fresh, -1 when the screen was already open.
	/// </summary>
	public static int reconnectType;
	public MatchPlayerGame[] listPlayer;
	public GameObject chatButton;
	public GameObject quickPaymentButton;
	private List<int> notnenoughID = new List<int>();
	bool isNotEnoughMoney = false;

	private static MauBinhScreen instance = null;
	public static MauBinhScreen Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		instance = this;
		table = Config.currentTable;
	}

	void OnDestroy(){
		instance = null;
	}

	public void SetQuickPayment(List<ShopItem> listItem){
		quickPaymentButton.SetActive(listItem.Count > 0);
		chatButton.transform.localPosition = listItem.Count > 0 ? new Vector3(494f,313,250) : new Vector3(585,313,250);
		chatButton.SetActive(true);
	}

	public void ShowBalancePlayer(Balance userBalance){
		StartCoroutine(SetShowBalancePlayer(userBalance));
		if(isNotEnoughMoney && Config.user.id == userBalance.userId && notnenoughID.Contains(Config.user.id) && QuickPaymentPopUp.Instance != null){
			QuickPaymentPopUp.Instance.isNotEnoughMoney = false;
			QuickPaymentPopUp.Instance.Close();
		}
	}

	IEnumerator SetShowBalancePlayer(Balance userBalance){
		yield return new WaitForSeconds(1.5f);
		foreach(MatchPlayerGame p in listPlayer){
			if(p.user != null && p.user.id == userBalance.userId){
				p.setBalanceWithEffect(userBalance.gold);
				break;
			}
		}
	}

	public void showQuickShop(int id){
		isNotEnoughMoney = true;
		notnenoughID.Add(id);
	}
}
