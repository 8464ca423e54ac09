using UnityEngine;

/// <summary>
/// Sign-in with an account name and password.
/// </summary>
public class MLoginScreen : LoginScreen {
	public tk2dUITextInput txtUserName;
	public tk2dUITextInput txtPassword;

	public static MLoginScreen instance;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	void Start () {
		LockScene.Instance.gameObject.SetActive(false);
	}

	public void Login () {
		userName = txtUserName.Text.Trim();
		password = txtPassword.Text;
		if (userName.Equals(string.Empty) || password.Equals(string.Empty)) {
			Toat.Instance.ShowToat("Vui lòng nhập tên tài khoản và mật khẩu");
			return;
		}
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.AuthenticateMega(App360Plugin.AUTHENTICATE_TYPE_MEGAWIN, string.Empty, string.Empty, 0, userName, password, Config.defaultAvatar);
	}

	public void Back () {
		LockScene.Instance.LoadLevel("MMainLoginScreen");
	}
}
