using UnityEngine;

/// <summary>
/// The login screen: play as a guest (a new guest first picks a name in InputNameGuest), or open
/// the account login or registration screen.
/// </summary>
public class MMainLoginScreen : LoginScreen {
	public static bool isNewGuess = false;

	public static MMainLoginScreen instance;
	public static new MMainLoginScreen Instance { get { return instance; } }

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	// Guest tap: the saved guest id, 0 for a new guest.
	public void LoginGuest () {
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.AuthenticateMega(App360Plugin.AUTHENTICATE_TYPE_GUEST, string.Empty, string.Empty, PlayerPrefs.GetInt(App360Plugin.GUEST_USER_ID), string.Empty, string.Empty, Config.defaultAvatar);
	}

	public void OpenLogin () {
		LockScene.Instance.LoadLevel("MLoginScreen");
	}

	public void OpenRegister () {
		LockScene.Instance.LoadLevel("MRegisterScreen");
	}

	public void openPopupCreatName () {
		GameObject popup = Instantiate(Resources.Load("InputNameGuest")) as GameObject;
		popup.name = "InputNameGuest";
	}

	// 1: the name is taken for this guest, who then signs in.
	public void createNameSuccess (int result) {
		LockScene.Instance.gameObject.SetActive(false);
		if (result == 1) {
			isNewGuess = false;
			InputNameGuest.Instance.back();
			App360Plugin.Instance.login();
		} else {
			Toat.Instance.ShowToat("Tên này đã có người dùng, hãy chọn tên khác");
		}
	}
}
