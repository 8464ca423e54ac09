using UnityEngine;

/// <summary>
/// The lucky wheel opened from the game list. A spin is free while free turns remain, otherwise it
/// costs the configured ticket price. The wheel turns five rounds onto the slot the server drew,
/// its lights blinking meanwhile; the game list's gold, held back while this popup is open, is
/// updated when the wheel stops.
/// </summary>
public class LuckyPopup : MonoBehaviour {
	public static LuckyPopup Instance;
	const int SLOT_COUNT = 12;
	public Transform wheel;
	public ItemDot[] dots;
	public tk2dTextMesh txtFree;
	public tk2dTextMesh txtResult;

	int freeSpin;
	bool spinning;
	long goldBefore;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.SendLuckySpinList();
	}

	public void ReceiveLuckySpinList(int free){
		freeSpin = free;
		ShowFree();
	}

	void ShowFree(){
		if(freeSpin > 0) txtFree.text = "Miễn phí " + freeSpin + " lượt";
		else txtFree.text = "Giá " + Config.FormatGold(ConfigKeyInfo.getLuckyTicketPrice()) + " chip/lượt";
	}

	public void TouchSpin(){
		if(spinning) return;
		goldBefore = Config.balance.gold;
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.SendLuckySpin();
	}

	public void ReceiveLuckySpin(int ok, int index){
		LockScene.Instance.gameObject.SetActive(false);
		if(ok != 1){
			ThongBao.Instance.ShowInfo("Bạn không đủ chip để quay");
			return;
		}
		spinning = true;
		txtResult.text = string.Empty;
		foreach(ItemDot dot in dots) dot.StartRotate();
		iTween.RotateTo(wheel.gameObject, iTween.Hash("z", 360 * 5 + index * 360 / SLOT_COUNT, "time", 4f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "SpinEnd", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The prize is the slot's chips: what the balance changed by, plus the ticket of a paid spin.
	/// </summary>
	void SpinEnd(){
		spinning = false;
		foreach(ItemDot dot in dots) dot.SetRotateEnd();
		long prize = Config.balance.gold - goldBefore + (freeSpin > 0 ? 0 : ConfigKeyInfo.getLuckyTicketPrice());
		if(freeSpin > 0) freeSpin--;
		ShowFree();
		if(prize > 0) txtResult.text = "Chúc mừng bạn nhận được " + Config.FormatGold(prize) + " chip";
		else txtResult.text = "Chúc bạn may mắn lần sau";
		if(ListGameScreen.Instance != null) ListGameScreen.Instance.UpdateGold();
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
