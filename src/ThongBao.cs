/*
 * One persistent message box. Every Show method ends in the full ShowInfo, which sets the text and
 * button labels and stores, for each button, the object and method name it will reach by
 * SendMessage. Ok hides it all again. Most variants point both buttons back at this object, so the
 * private handlers here run on the tap and call Ok first. missionDomain carries the chosen game
 * from ShowMission to GoMission. Other classes reach the box through Instance, which survives
 * scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The message box: a text with an OK button and an optional second button. Each button sends
/// its message to its target (OkClick / CancelClick are the buttons' taps).
/// </summary>
public class ThongBao : MonoBehaviour {
	public tk2dTextMesh txtInfo;
	public tk2dTextMesh okButton;
	public tk2dTextMesh cancelButton;

	private GameObject okTarget;
	private GameObject cancelTarget;
	private string okMethod;
	private string cancelMethod;
	/// <summary>
	/// Set by ShowMission and read by GoMission. A later ShowMission overwrites it before the
	/// earlier tap.
	/// </summary>
	private string missionDomain;

	private static ThongBao instance;
	public static ThongBao Instance { get { return instance; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
		// The box starts hidden.
		Ok();
	}

	public void ShowInfo (string info) {
		// Shows a single button with the given label; tapping it calls Ok on this object and
		// closes the box.
		ShowInfo(info, "Đóng", null, gameObject, null, "Ok", null);
	}

	public void ShowInfo (string info, string okText, string cancelText, GameObject okObj, GameObject cancelObj, string okMess, string cancelMess) {
		// Cancels a pending auto-close, so a new message shown within the 3 s of ShowInfoAutoClose
		// is not hidden by the old timer.
		CancelInvoke("Ok");
		txtInfo.text = info;
		okButton.text = okText;
		okTarget = okObj;
		okMethod = okMess;
		cancelTarget = cancelObj;
		cancelMethod = cancelMess;
		txtInfo.gameObject.SetActive(true);
		okButton.gameObject.SetActive(true);
		// The second button shows only when cancelText is given. cancelTarget and cancelMethod are
		// still stored, and they are null in the one-button variants.
		cancelButton.gameObject.SetActive(cancelText != null);
		if (cancelText != null) {
			cancelButton.text = cancelText;
		}
	}

	public void OkClick () {
		// SendMessage looks the name up on every component of okTarget, so private handlers such
		// as Exit and GoVip are reached too.
		okTarget.SendMessage(okMethod);
	}

	public void CancelClick () {
		cancelTarget.SendMessage(cancelMethod);
	}

	public void Ok () {
		txtInfo.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
	}

	public void ShowInfoAutoClose (string info) {
		ShowInfo(info);
		// Ok hides the box 3 seconds later, unless another ShowInfo cancels the timer first.
		Invoke("Ok", 3f);
	}

	public void ShowExit (string info) {
		ShowInfo(info, "Thoát", null, gameObject, null, "Exit", null);
	}

	void Exit () {
		Application.Quit();
	}

	public void ShowInfoBuyVip (string info) {
		ShowInfo(info, "Mua VIP", "Đóng", gameObject, gameObject, "GoVip", "Ok");
	}

	void GoVip () {
		Ok();
		LockScene.Instance.LoadLevel("VipScreen");
	}

	public void ShowInfoChipBonus (string info) {
		SoundManager.Instance.nhanchip();
		ShowInfo(info);
	}

	public void ReceiveDailyGold (List<Gift> gifts) {
		string s = "Bạn nhận được quà hằng ngày:";
		for (int i = 0; i < gifts.Count; i++) {
			// Each gift appends its formatted amount, followed by Ruby when itemId is 1 and Chip
			// for any other id. Gifts (1, 500) and (2, 1000) therefore add their amounts labelled
			// Ruby and then Chip.
			s += " " + Config.FormatGold(gifts[i].amount) + " " + (gifts[i].itemId == 1 ? "Ruby" : "Chip");
		}
		ShowInfoChipBonus(s);
	}

	// The answer to a loan request: the amount owed and the server's text, with a repay button.
	public void TraNo (long chip, string info) {
		LockScene.Instance.gameObject.SetActive(false);
		ShowInfo(info + "\n" + Config.FormatGold(chip) + " Chip", "Trả nợ", "Đóng", gameObject, gameObject, "SendTraNo", "Ok");
	}

	void SendTraNo () {
		Ok();
		ClientRequest.sendTrano();
	}

	public void ShowAFK () {
		ShowInfo("Bạn có còn đang chơi không?", "Có", null, gameObject, null, "NotAFK", null);
	}

	void NotAFK () {
		Ok();
		ClientRequest.SendNotAFK();
	}

	// Mission hints: OK opens the tables of the mission's game, or the shop.
	public void ShowMissionThanhThaoTLMN (string des) { ShowMission(des, "tlmn"); }
	public void ShowMissionThanhThaoTLMNDEMLA (string des) { ShowMission(des, "tldl"); }
	public void ShowMissionThanhThaoTLMB (string des) { ShowMission(des, "tlmb"); }
	public void ShowMissionThanhThaoXAM (string des) { ShowMission(des, "xam"); }
	public void ShowMissionThanhThaoBINH (string des) { ShowMission(des, "binh"); }

	private void ShowMission (string des, string domain) {
		missionDomain = domain;
		ShowInfo(des, "Chơi ngay", "Đóng", gameObject, gameObject, "GoMission", "Ok");
	}

	void GoMission () {
		Ok();
		// missionDomain holds the code set by the last ShowMission: tlmn, tldl, tlmb, xam or binh.
		Config.gameTID = new TID(0, 3, missionDomain);
		LockScene.Instance.LoadLevel("ManageTableScreen");
	}

	public void ShowMissionShop (string des) {
		ShowInfo(des, "Đến cửa hàng", "Đóng", gameObject, gameObject, "GoShop", "Ok");
	}

	void GoShop () {
		Ok();
		LockScene.Instance.LoadLevel("SwitchGemScreen");
	}
}
