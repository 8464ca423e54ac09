using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The game list after sign-in: gold, badges, rank, the game carousel (one ItemGame per domain of
/// config main.game.items.order, comma separated, each object named after its domain) with its page
/// dots, and the special offer.
/// </summary>
public class ListGameScreen : LobbyScreen {
	public static ListGameScreen Instance;
	public bool isLogout;
	public GameObject mailBadge;
	public tk2dTextMesh mailCount;
	public GameObject notifyBadge;
	public tk2dTextMesh notifyCount;
	public GameObject supportBadge;
	public tk2dTextMesh supportCount;
	public tk2dTextMesh rankLabel;
	public tk2dTextMesh topRankLabel;
	public tk2dTextMesh eventRankLabel;
	public GameObject offerButton;
	public tk2dTextMesh offerLabel;
	public Notifications notifications;
	public Announecement announecement;
	List<ItemGame> itemGames = new List<ItemGame>();
	List<ItemDotGame> itemDots = new List<ItemDotGame>();
	public int page;
	Offer offer;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ShowUser();
		levelLabel.text = "Level " + Config.user.level;
		string[] games = ConfigKeyInfo.getGameItemsOrder().Split(',');
		for(int i = 0; i < games.Length; i++){
			ItemGame item = Instantiate(Resources.Load("ItemGame", typeof(ItemGame))) as ItemGame;
			item.name = games[i];
			item.gameObject.name = games[i];
			item.transform.parent = transform;
			itemGames.Add(item);
			ItemDotGame dot = Instantiate(Resources.Load("ItemDotGame", typeof(ItemDotGame))) as ItemDotGame;
			dot.transform.parent = transform;
			itemDots.Add(dot);
		}
		SetPage(0);
		offerButton.SetActive(false);
		if(Config.listAnnounecements.Count > 0) announecement.StartAnnounecement();
		ClientRequest.sendMainRequestInfo();
		ClientRequest.requestNotification();
		ClientRequest.sendUserRank("gold", 0);
		ClientRequest.sendUserRankTable();
		ClientRequest.requestUserStat(Config.user.id);
		ClientRequest.requestSpecialOfferInfo();
	}

	/// <summary>
	/// The carousel: the page's game is full size and in the middle, the others smaller beside it.
	/// </summary>
	public void SetPage(int _page){
		page = _page;
		for(int i = 0; i < itemGames.Count; i++){
			itemGames[i].transform.localPosition = new Vector3((i - page) * 330, 0, 0);
			itemGames[i].SetGameScale(i == page ? 1f : 0.7f);
			itemDots[i].SetDotActive(i == page);
		}
	}

	public void NextGame(){
		if(page < itemGames.Count - 1) SetPage(page + 1);
	}

	public void PrevGame(){
		if(page > 0) SetPage(page - 1);
	}

	public void TouchPlayItemGame(string name){
		Config.gameTID = new TID(0, 3, name);
		LockScene.Instance.LoadLevel("ManageTableScreen");
	}

	public void receiveCasinoMainInfo(int mail, int notify, int support, string favouriteGame, long gold){
		ReceiveCasinoMailNotify(mail);
		SetBadge(notifyBadge, notifyCount, notify);
		ReceiveCasinoSupportNotify(support);
		goldLabel.text = Config.FormatGold(gold);
		for(int i = 0; i < itemGames.Count; i++){
			if(itemGames[i].name.Equals(favouriteGame)) SetPage(i);
		}
	}

	public void ReceiveCasinoMailNotify(int count){
		SetBadge(mailBadge, mailCount, count);
	}

	public void ReceiveCasinoSupportNotify(int count){
		SetBadge(supportBadge, supportCount, count);
	}

	void SetBadge(GameObject badge, tk2dTextMesh label, int count){
		badge.SetActive(count > 0);
		label.text = count > 0 ? count + "" : string.Empty;
	}

	public void receiveUserRank(int myRank, long time, List<UserInfoModel> users){
		rankLabel.text = "Hạng " + myRank;
		string s = string.Empty;
		for(int i = 0; i < users.Count; i++){
			s += (i + 1) + ". " + users[i].user.name + "\n";
		}
		topRankLabel.text = s;
	}

	public void receiveEventRankTable(List<EventRank> ranks){
		string s = string.Empty;
		for(int i = 0; i < ranks.Count; i++){
			s += ranks[i].rank + ". " + ranks[i].name + " " + Config.FormatGold(ranks[i].value) + "\n";
		}
		eventRankLabel.text = s;
	}

	public void receiveSpecialOfferInfo(Offer _offer){
		offer = _offer;
		offerButton.SetActive(offer != null);
		if(offer != null) offerLabel.text = offer.name;
	}

	/// <summary>
	/// The offer button: a quest offer opens its own popup, the others ask for the offer's items.
	/// </summary>
	public void TouchSpecialOffer(){
		if(offer.type == Offer.TYPE_QUEST){
			OpenPopup("SpecialOfferTypeMission");
		}else{
			ClientRequest.requestShopOfferList();
		}
	}

	public void callSpecialOfferType1(List<ShopItem> items){
		SpecialOfferPopup popup = Instantiate(Resources.Load("SpecialOfferPopup", typeof(SpecialOfferPopup))) as SpecialOfferPopup;
		popup.Init(offer, items);
	}

	/// <summary>
	/// The lobby buttons: name the popup class (MailPopup, UserInfo, FriendPopup, PopupMission,
	/// SupportPopup, LuckyPopup, GhepChuPopup, GuidePopup, RankRewardPopup).
	/// </summary>
	public void OpenPopup(string name){
		Instantiate(Resources.Load(name));
	}

	public void OpenShop(){
		LockScene.Instance.LoadLevel("SwitchGemScreen");
	}

	public void OpenMail(){
		LockScene.Instance.LoadLevel("MailScreen");
	}

	public void Logout(){
		isLogout = true;
		callReconnect();
	}

	/// <summary>
	/// Signs out: forgets the saved account and goes back to the login screen on the same
	/// connection.
	/// </summary>
	public void callReconnect(){
		isLogout = false;
		PlayerPrefs.DeleteKey(App360Plugin.OLD_AUTHEN_TYPE);
		Config.user = null;
		LockScene.Instance.LoadLevel("MMainLoginScreen");
	}
}
