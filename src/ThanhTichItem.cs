/*
 * Shows one row of a player's per-game statistics and opens that game's match history on demand.
 * setThanhTich fills the labels from a UserGameStat. showHistory either requests the history from
 * the server or, once getListMatchLog has stored a list, passes the cached list straight to
 * UserInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

public class ThanhTichItem : MonoBehaviour {
	public static ThanhTichItem currentSelect;
	public tk2dSlicedSprite bg;
	public tk2dTextMesh nameGame;
	public tk2dTextMesh gameCount;
	public tk2dTextMesh percentWin;
	public tk2dTextMesh totalWin;
	UserGameStat ugs;
	List<MatchLog> listGameMatchLog;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setThanhTich(UserGameStat usergamestat, int index)
	{
		ugs = usergamestat;
		
		bg.gameObject.SetActive(index % 2 == 1);
			
		// Unrecognized game codes leave nameGame with its previous text.
		if(usergamestat.game.Equals("tlmn")){
			nameGame.text = "TLMN";
		}else if(usergamestat.game.Equals("tldl")){
			nameGame.text = "TLĐL";
		}else if(usergamestat.game.Equals("tlmb")){
			nameGame.text = "TLMB";
		}else if(usergamestat.game.Equals("xam")){
			nameGame.text = "Sâm";
		}else if(usergamestat.game.Equals("binh")){
			nameGame.text = "Binh";
		}
		else if(usergamestat.game.Equals("phom")){
			nameGame.text = "Tá Lả";
		}
		else if(usergamestat.game.Equals("xocdia")){
			nameGame.text = "Xóc Đĩa";
		}
		
		this.gameCount.text = usergamestat.gameCount + "";
		
		if(usergamestat.gameCount == 0){

			percentWin.text = "N/A";

		}else{
			// The float factor avoids integer division, and the cast truncates: 2 wins out of 3
			// games gives 66.66…, shown as "66%".
			percentWin.text = (int)(100.0f * usergamestat.winCount / usergamestat.gameCount )+"%";

		}

		this.totalWin.text = Config.FormatGold(usergamestat.totalWin);
	}
	
	public void showHistory(){
		// Before requesting, currentSelect records this row and LockScene is shown. A non-null
		// list, even an empty one, is reused without a new request.
		if(listGameMatchLog == null){
			currentSelect = this;
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.RequestGameHistory(ugs.game);
		}else{
			UserInfo.Instance.setGameHistory(nameGame.text,listGameMatchLog);
		}
		
	}
	public void getListMatchLog(List<MatchLog> _listGameMatchLog){
		listGameMatchLog = _listGameMatchLog;
	}

}
