using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// Screen controller for one Xóc Đĩa table. The local player sits in listPlayer[0]. A round: 3000
/// starts the shake, betting opens when the dish is down, 1021 opens the dish, 50 pays each seat.
/// Doors (cửa), in the order of every bet array: 0 chẵn, 1 lẻ, 2 bốn đỏ, 3 bốn trắng, 4 ba đỏ,
/// 5 ba trắng.
/// </summary>
public class XocDiaScreen : MonoBehaviour {

	public static Table table;
	public MatchPlayerGameXocdia[] listPlayer = new MatchPlayerGameXocdia[9];
	public DiaScript dia;
	public XocDiaLoadTest loadTest;
	public XocDiaItemChanLe historyPrefab;
	public Transform historyTransform;
	public tk2dTextMesh cuaChan;
	public tk2dTextMesh cuaLe;
	public tk2dTextMesh cuaBonDo;
	public tk2dTextMesh cuaBonTrang;
	public tk2dTextMesh cuaBaDo;
	public tk2dTextMesh cuaBaTrang;
	public tk2dTextMesh infoTableLabel;
	public tk2dTextMesh thongBaoLabel;
	public tk2dTextMesh secondLabel;
	public GameObject dangKyCaiButton;
	public GameObject huyCaiButton;
	public GameObject chatButton;
	public GameObject quickPaymentButton;

	static readonly string[] tenCua = {"Chẵn", "Lẻ", "Bốn đỏ", "Bốn trắng", "Ba đỏ", "Ba trắng"};
	/// <summary>
	/// Red coins of the throw that each deciding door (bốn đỏ, bốn trắng, ba đỏ, ba trắng) wins on.
	/// </summary>
	static readonly int[] soDoCua = {4, 0, 3, 1};
	tk2dTextMesh[] listCua;
	long[] cuocCuaToi = new long[6];
	/// <summary>
	/// What this round's bets have taken off each seat's shown chips, by user id.
	/// </summary>
	Dictionary<int, long> tienCuoc = new Dictionary<int, long>();
	List<XocDiaItemChanLe> listHistory = new List<XocDiaItemChanLe>();
	bool dangMoDia = false;
	int soDo;
	int[] cuaThang;
	long[] tienThang;

	private static XocDiaScreen instance = null;
	public static XocDiaScreen Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		if(instance != null)Destroy(instance.gameObject);
		instance = this;
		table = Config.currentTable;
		listCua = new tk2dTextMesh[]{cuaChan, cuaLe, cuaBonDo, cuaBonTrang, cuaBaDo, cuaBaTrang};
	}

	void OnDestroy(){
		instance = null;
	}

	void Start () {
		infoTableLabel.text = "Bàn " + table.info.id + "\nMức cược " + Config.ConvertAmountToShortText(table.info.minBet);
		LockScene.Instance.gameObject.SetActive(false);
		VeBan(new long[6]);
		ClientRequest.requestQuickShop();
	}

	/// <summary>
	/// Draws the whole table: seats (their chips as the table has them), history, door totals with
	/// the given own bets, and the betting countdown or the waiting marker.
	/// </summary>
	void VeBan(long[] myBets){
		VeGhe();
		tienCuoc.Clear();
		for(int i = 0; i < listHistory.Count; i++){
			Destroy(listHistory[i].gameObject);
		}
		listHistory.Clear();
		for(int i = 0; i < table.xocDiaArrMatchResults.Length; i++){
			ThemLichSu(table.xocDiaArrMatchResults[i]);
		}
		CapNhatCuoc(Config.user.id, myBets, table.listTongCuocs);
		if(table.state == Table.PLAYING){
			MoCuoc();
		}else{
			loadTest.gameObject.SetActive(true);
			thongBaoLabel.text = "Chờ ván mới";
		}
	}

	/// <summary>
	/// Seats turned so the local player is seat 0; the boss gets the home marker.
	/// </summary>
	void VeGhe(){
		int index = System.Math.Max(0, System.Array.FindIndex(table.players, p => p != null && p.user.id == Config.user.id));
		for(int i = 0; i < listPlayer.Length; i++){
			MatchPlayer player = table.players[(i + index) % table.players.Length];
			if(player != null){
				listPlayer[i].SetMatchPlayer(player);
			}else{
				listPlayer[i].ResetMatchPlayer();
			}
			listPlayer[i].homeObj.SetActive(player != null && player.user.id == table.bossID);
		}
		dangKyCaiButton.SetActive(table.bossID != Config.user.id);
		huyCaiButton.SetActive(table.bossID == Config.user.id);
	}

	MatchPlayerGameXocdia TimGhe(int id){
		for(int i = 0; i < listPlayer.Length; i++){
			if(listPlayer[i].matchPlayer != null && listPlayer[i].matchPlayer.user.id == id){
				return listPlayer[i];
			}
		}
		return null;
	}

	long TienCuoc(int id){
		long tien;
		tienCuoc.TryGetValue(id, out tien);
		return tien;
	}

	void ThemLichSu(int matchResult){
		XocDiaItemChanLe item = Instantiate(historyPrefab) as XocDiaItemChanLe;
		item.transform.parent = historyTransform;
		item.transform.localPosition = new Vector3((listHistory.Count / 4) * 24, -(listHistory.Count % 4) * 24, 0);
		item.SetResult(matchResult);
		listHistory.Add(item);
	}

	/// <summary>
	/// The number of red coins of a throw from its winning doors: a door that decides the throw
	/// gives it, otherwise only chẵn won and the throw was two red, two white.
	/// </summary>
	public static int SoMatDo(int[] arrMatchWin){
		int soDo = 2;
		for(int i = 0; i < arrMatchWin.Length; i++){
			if(arrMatchWin[i] >= 2){
				soDo = soDoCua[arrMatchWin[i] - 2];
			}
		}
		return soDo;
	}

	public void ReceiveStartBet(){
		loadTest.gameObject.SetActive(false);
		thongBaoLabel.text = "Nhà cái đang xóc";
		for(int i = 0; i < listPlayer.Length; i++){
			listPlayer[i].resetWaitStatus();
		}
		tienCuoc.Clear();
		CapNhatCuoc(Config.user.id, new long[6], new long[6]);
		dia.ResetDia();
		dia.StartXocDia();
		// The shake ends 0.75 s of growing plus 0.5 s delay plus 5 s of shaking after the start.
		Invoke("XocXong", 6.25f);
	}

	void XocXong(){
		dia.ShakeFinished();
	}

	public void ShakeDiaFinished(){
		if(table.bossID == Config.user.id){
			ClientRequest.SendXocDiaStartBet();
		}
		MoCuoc();
	}

	void MoCuoc(){
		thongBaoLabel.text = "Đặt cược";
		StopCoroutine("DemNguoc");
		StartCoroutine("DemNguoc");
	}

	IEnumerator DemNguoc(){
		float time = Time.time;
		while(Time.time < time + table.timePlay){
			secondLabel.text = (table.timePlay - (int)(Time.time - time)) + string.Empty;
			yield return null;
		}
		secondLabel.text = string.Empty;
	}

	void DatCuoc(int cua){
		long[] bets = new long[6];
		bets[cua] = table.info.minBet;
		ClientRequest.SendXocDiaBet(bets);
	}

	void CuaChan(){ DatCuoc(0); }
	void CuaLe(){ DatCuoc(1); }
	void CuaBonDo(){ DatCuoc(2); }
	void CuaBonTrang(){ DatCuoc(3); }
	void CuaBaDo(){ DatCuoc(4); }
	void CuaBaTrang(){ DatCuoc(5); }

	void HuyCuoc(){
		ClientRequest.SendXocDiaCancelBet();
	}

	void HoanCuoc(){
		ClientRequest.SendXocDiaRevertBet();
	}

	void GapDoi(){
		ClientRequest.SendXocDiaDoubleBet();
	}

	void DangKyCai(){
		ClientRequest.SendXocDiaRegisterBoss();
	}

	void HuyCai(){
		ClientRequest.SendXocDiaRemoveBoss();
	}

	void Quit(){
		ClientRequest.TableQuit();
	}

	public void ReceiveRegisterBoss(int id){
		table.bossID = id;
		VeGhe();
	}

	public void ReceiveBet(int id, long[] myBets, long[] countBets){
		CapNhatCuoc(id, myBets, countBets);
	}

	public void ReceiveCancelBet(int id, long[] myBets, long[] countBets){
		CapNhatCuoc(id, myBets, countBets);
	}

	public void ReceiveRevertBet(int id, long[] myBets, long[] countBets){
		CapNhatCuoc(id, myBets, countBets);
	}

	/// <summary>
	/// myBets are the bets of player id on each door; the seat shows its chips less them.
	/// </summary>
	void CapNhatCuoc(int id, long[] myBets, long[] countBets){
		if(id == Config.user.id){
			cuocCuaToi = myBets;
		}
		for(int i = 0; i < listCua.Length; i++){
			listCua[i].text = Config.ConvertAmountToShortText(countBets[i]) + "\n" + Config.ConvertAmountToShortText(cuocCuaToi[i]);
		}
		long tong = 0;
		for(int i = 0; i < myBets.Length; i++){
			tong += myBets[i];
		}
		MatchPlayerGameXocdia ghe = TimGhe(id);
		if(ghe != null){
			ghe.ShowChip(ghe.matchPlayer.cash + TienCuoc(id) - tong);
		}
		tienCuoc[id] = tong;
	}

	/// <summary>
	/// Called from the network thread. myPays are the own winnings (or losses) on each door.
	/// </summary>
	public void ReceiveMatchEnd(int sessionMatchID, int[] arrMatchWin, long[] myPays){
		ThreadControl.QueueOnMainThread(delegate{
			StopCoroutine("DemNguoc");
			secondLabel.text = string.Empty;
			cuaThang = arrMatchWin;
			tienThang = myPays;
			soDo = SoMatDo(arrMatchWin);
			dangMoDia = true;
			dia.SetStartResult(soDo);
		});
	}

	public void MoDiaFinished(){
		dangMoDia = false;
		string text = "Cửa thắng:";
		for(int i = 0; i < cuaThang.Length; i++){
			text += " " + tenCua[cuaThang[i]];
		}
		long thang = 0;
		for(int i = 0; i < tienThang.Length; i++){
			thang += tienThang[i];
		}
		if(thang > 0){
			text += "\nBạn thắng +" + Config.ConvertAmountToShortText(thang);
		}else if(thang < 0){
			text += "\nBạn thua " + Config.ConvertAmountToShortText(-thang);
		}
		thongBaoLabel.text = text;
		ThemLichSu(soDo);
		loadTest.gameObject.SetActive(true);
	}

	/// <summary>
	/// A seat's payout shows once the dish is open: the change against its chips before this
	/// round's bets, then after 3 s the new chips.
	/// </summary>
	public void UpdateUserBalance(Balance userBalance){
		MatchPlayerGameXocdia ghe = TimGhe(userBalance.userId);
		if(ghe != null){
			StartCoroutine(ShowBalance(ghe, userBalance));
		}
	}

	IEnumerator ShowBalance(MatchPlayerGameXocdia ghe, Balance userBalance){
		while(dangMoDia){
			yield return null;
		}
		ghe.SetGoldWin(userBalance.gold - ghe.matchPlayer.cash - TienCuoc(userBalance.userId));
		ghe.SetChip(userBalance.gold);
		tienCuoc.Remove(userBalance.userId);
		ghe.SetMatchEnd();
		yield return new WaitForSeconds(3f);
		ghe.ShowChangeChip();
	}

	public void SetQuickPayment(List<ShopItem> listItem){
		quickPaymentButton.SetActive(listItem.Count > 0);
		chatButton.transform.localPosition = listItem.Count > 0 ? new Vector3(494f,313,250) : new Vector3(585,313,250);
		chatButton.SetActive(true);
	}

	public void RequestQuickShop(){
		QuickPaymentPopUp p = Instantiate(Resources.Load("QuickPaymentPopUp", typeof(QuickPaymentPopUp))) as QuickPaymentPopUp;
		p.transform.parent = this.transform;
	}

	/// <summary>
	/// Player id has too few chips: the local player gets the top-up popup, another seat waits
	/// until the next round starts.
	/// </summary>
	public void showQuickShop(int id){
		if(id == Config.user.id){
			if(QuickPaymentPopUp.Instance == null){
				QuickPaymentPopUp p = Instantiate(Resources.Load("QuickPaymentPopUp", typeof(QuickPaymentPopUp))) as QuickPaymentPopUp;
				p.transform.parent = this.transform;
				p.isNotEnoughMoney = true;
			}
		}else{
			MatchPlayerGameXocdia ghe = TimGhe(id);
			if(ghe != null){
				ghe.waitplayer();
			}
		}
	}

	public void TableJoin(MatchPlayer other){
		SoundManager.Instance.vaoban();
		int cho = System.Array.FindIndex(table.players, p => p != null && p.user.id == other.user.id);
		if(cho < 0){
			cho = System.Array.IndexOf(table.players, null);
		}
		table.players[cho] = other;
		VeGhe();
	}

	public void ShowDKQuit(int _quit){
		if(_quit == 1){
			Toat2.Instance.ShowToat("Đăng ký rời phòng thành công");
		}else{
			Toat2.Instance.ShowToat("Hủy rời phòng thành công");
		}
	}

	public void ShowQuit(int fromId){
		if(fromId == Config.user.id){
			LockScene.Instance.LoadLevel("ManageTableScreen");
			return;
		}
		int cho = System.Array.FindIndex(table.players, p => p != null && p.user.id == fromId);
		if(cho >= 0){
			SoundManager.Instance.roiban();
			table.players[cho] = null;
			VeGhe();
		}
	}

	public void SetMaster(int fromId){
		table.master = System.Array.Find(table.players, p => p != null && p.user.id == fromId);
	}

	public void setChat(string text, int fromId){
		MatchPlayerGameXocdia ghe = TimGhe(fromId);
		if(ghe != null){
			ghe.startChat(text);
		}
	}

	public void setEmotionIcon(int emotionId, int fromId){
		MatchPlayerGameXocdia ghe = TimGhe(fromId);
		if(ghe != null){
			ghe.startEmotion(emotionId);
		}
	}

	public IEnumerator showReconnect(Table _table, long[] myBets){
		table = _table;
		VeBan(myBets);
		LockScene.Instance.gameObject.SetActive(false);
		yield break;
	}
}
