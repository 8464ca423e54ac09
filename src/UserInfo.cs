using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The profile popup opened from the game list: the user's details, balance, VIP and tài phú, the
/// per-game stats with each game's match history, and the forms that change the info, change the
/// password and link the account.
/// </summary>
public class UserInfo : MonoBehaviour {
	public static UserInfo Instance;
	/// <summary>
	/// Account type of the link in progress; App360Plugin sets it for Facebook and Google.
	/// </summary>
	public static int linkType;

	public tk2dTextMesh txtName;
	public tk2dTextMesh txtId;
	public tk2dTextMesh txtLevel;
	public tk2dTextMesh txtGold;
	public tk2dTextMesh txtGem;
	public tk2dTextMesh txtVip;
	public tk2dTextMesh txtTaiPhu;
	public tk2dTextMesh txtStat;
	public Renderer avatar;
	public tk2dUITextInput inputStatus;
	public tk2dUITextInput inputPhone;
	public tk2dUITextInput inputOldPass;
	public tk2dUITextInput inputNewPass;
	public tk2dUITextInput inputLinkUser;
	public tk2dUITextInput inputLinkPass;
	public Transform listThanhTich;
	public tk2dTextMesh txtHistoryGame;
	public Transform listMatchLog;

	List<GameObject> thanhTichRows = new List<GameObject>();
	List<GameObject> matchLogRows = new List<GameObject>();
	// The account the next choseLinkAccount asks for: this user, or the one the server found.
	int linkUserId;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		txtName.text = Config.user.name;
		txtId.text = "ID: " + Config.user.id;
		txtLevel.text = "Level " + Config.user.level + " (" + Config.user.percenExp + "%)";
		inputStatus.Text = Config.user.status;
		inputPhone.Text = Config.user.phone;
		if(!Config.user.avatarUrl.Equals(string.Empty))
			StartCoroutine(Config.LoadAvatarURL(avatar, Config.user.avatarUrl));
		setBalance();
		UpdateUserInfoVipTaiphu();
		ClientRequest.requestUserGameStat();
		ClientRequest.requestUserStat(Config.user.id);
	}

	public void setBalance(){
		txtGold.text = Config.FormatGold(Config.balance.gold);
		txtGem.text = Config.FormatGold(Config.balance.gem);
	}

	public void UpdateUserInfoVipTaiphu(){
		txtVip.text = "VIP " + Config.user.vip;
		txtTaiPhu.text = Config.user.taiphuTitle;
	}

	public void getUserStat(UserStat stat){
		txtStat.text = "Thắng " + stat.winCount + " / " + stat.gameCount + " ván";
	}

	public void getListUserGameStat(List<UserGameStat> listStat){
		foreach(GameObject row in thanhTichRows) Destroy(row);
		thanhTichRows.Clear();
		for(int i = 0; i < listStat.Count; i++){
			AddRow<ThanhTichItem>(thanhTichRows, listThanhTich, 50).setThanhTich(listStat[i], i);
		}
	}

	public void getGameHistory(string game, List<MatchLog> listLog){
		ThanhTichItem.currentSelect.getListMatchLog(listLog);
		setGameHistory(ThanhTichItem.currentSelect.nameGame.text, listLog);
	}

	public void setGameHistory(string game, List<MatchLog> listLog){
		listMatchLog.gameObject.SetActive(true);
		txtHistoryGame.text = game;
		foreach(GameObject row in matchLogRows) Destroy(row);
		matchLogRows.Clear();
		for(int i = 0; i < listLog.Count; i++){
			AddRow<MatchLogItem>(matchLogRows, listMatchLog, 40).setMatchLog(listLog[i], i);
		}
	}

	// A new row from the prefab named after T, below the rows already there.
	T AddRow<T>(List<GameObject> rows, Transform parent, float height) where T : Component {
		T item = Instantiate(Resources.Load(typeof(T).Name, typeof(T))) as T;
		item.transform.parent = parent;
		item.transform.localPosition = new Vector3(0, -height * rows.Count, 0);
		rows.Add(item.gameObject);
		return item;
	}

	public void CloseHistory(){
		listMatchLog.gameObject.SetActive(false);
		txtHistoryGame.text = string.Empty;
	}

	public void TouchUpdateInfo(){
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.UpdateUserInfo(inputStatus.Text, Config.user.gender, inputPhone.Text);
	}

	public void changeInfoSuccess(){
		LockScene.Instance.gameObject.SetActive(false);
		Config.user.status = inputStatus.Text;
		Config.user.phone = inputPhone.Text;
		Toat.Instance.ShowToat("Cập nhật thông tin thành công");
	}

	public void TouchChangePass(){
		if(inputNewPass.Text == string.Empty){
			ThongBao.Instance.ShowInfo("Mật khẩu mới không được để trống");
			return;
		}
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.changePassword(inputOldPass.Text, inputNewPass.Text);
	}

	/// <summary>
	/// 1 is success: the saved password follows so the next start signs in by itself. Any other
	/// result means the old password was wrong.
	/// </summary>
	public void changePassSuccess(int result){
		LockScene.Instance.gameObject.SetActive(false);
		if(result == 1){
			PlayerPrefs.SetString(App360Plugin.MEGAWIN_PASSWORD, inputNewPass.Text);
			PlayerPrefs.Save();
			ThongBao.Instance.ShowInfo("Đổi mật khẩu thành công");
		} else {
			ThongBao.Instance.ShowInfo("Mật khẩu cũ không đúng");
		}
	}

	public void TouchLink(){
		linkType = App360Plugin.AUTHENTICATE_TYPE_MEGAWIN;
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.sendLinkInfo(linkType, string.Empty, string.Empty, string.Empty, inputLinkUser.Text, inputLinkPass.Text);
	}

	public void TouchLinkFacebook(){
		App360Plugin.Instance.InitFB();
	}

	public void TouchLinkGoogle(){
		App360Plugin.Instance.LoginGGPS();
	}

	/// <summary>
	/// The account is free: asks before linking it to this user.
	/// </summary>
	public void showComfirmLink(){
		LockScene.Instance.gameObject.SetActive(false);
		linkUserId = Config.user.id;
		ThongBao.Instance.ShowInfo("Liên kết tài khoản " + inputLinkUser.Text + " với tài khoản này?", "Đồng ý", "Hủy", gameObject, ThongBao.Instance.gameObject, "ChoseLink", "Ok");
	}

	/// <summary>
	/// The account already belongs to another user: asks whether to switch to it.
	/// </summary>
	public void choseAccountLink(User user){
		LockScene.Instance.gameObject.SetActive(false);
		linkUserId = user.id;
		ThongBao.Instance.ShowInfo("Tài khoản đã thuộc về " + user.name + ". Chuyển sang tài khoản này?", "Đồng ý", "Hủy", gameObject, ThongBao.Instance.gameObject, "ChoseLink", "Ok");
	}

	void ChoseLink(){
		ThongBao.Instance.Ok();
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.choseLinkAccount(linkUserId, linkType, string.Empty, string.Empty, string.Empty, inputLinkUser.Text, inputLinkPass.Text);
	}

	/// <summary>
	/// The linked account becomes the saved sign-in, so the next start signs in with it.
	/// </summary>
	public void connectAccountSuccess(User user){
		LockScene.Instance.gameObject.SetActive(false);
		Config.user = user;
		Config.isGuest = false;
		PlayerPrefs.SetString(App360Plugin.IS_GUEST, "false");
		PlayerPrefs.SetInt(App360Plugin.OLD_AUTHEN_TYPE, linkType);
		if(linkType == App360Plugin.AUTHENTICATE_TYPE_MEGAWIN){
			PlayerPrefs.SetString(App360Plugin.MEGAWIN_USER_NAME, inputLinkUser.Text);
			PlayerPrefs.SetString(App360Plugin.MEGAWIN_PASSWORD, inputLinkPass.Text);
		}
		PlayerPrefs.Save();
		Toat.Instance.ShowToat("Liên kết tài khoản thành công");
		LockScene.Instance.ReloadLevel();
	}

	public void LinkUserError(string message){
		LockScene.Instance.gameObject.SetActive(false);
		ThongBao.Instance.ShowInfo(message);
	}

	public void regisMegaIdSuccess(int result, string uid){
		LockScene.Instance.gameObject.SetActive(false);
		if(result == 1) Toat.Instance.ShowToat("Đăng ký thành công " + uid);
		else ThongBao.Instance.ShowInfo("Đăng ký không thành công");
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
