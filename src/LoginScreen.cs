using UnityEngine;

/// <summary>
/// What every sign-in screen does with the server's answer: on success keep the account for the
/// next start (App360Plugin's PlayerPrefs keys) and open the game list; on failure show why.
/// The account screens put the typed name and password in userName / password (ReadAccount).
/// Each screen hides the loading overlay when it starts.
/// </summary>
public class LoginScreen : MonoBehaviour {
	protected string userName = string.Empty;
	protected string password = string.Empty;

	private static LoginScreen instance;
	public static LoginScreen Instance { get { return instance; } }

	void Awake () {
		instance = this;
	}

	void Start () {
		LockScene.Instance.gameObject.SetActive(false);
	}

	// The typed account goes to userName / password; false, with a message, when one is empty.
	protected bool ReadAccount (tk2dUITextInput txtUserName, tk2dUITextInput txtPassword) {
		userName = txtUserName.Text.Trim();
		password = txtPassword.Text;
		if (userName.Equals(string.Empty) || password.Equals(string.Empty)) {
			Toat.Instance.ShowToat("Vui lòng nhập tên tài khoản và mật khẩu");
			return false;
		}
		LockScene.Instance.gameObject.SetActive(true);
		return true;
	}

	// Called from the network thread.
	public void DataConfig (string userId) {
		ThreadControl.QueueOnMainThread(delegate {
			Debug.Log("login success, userId = " + userId);
			Config.isGuest = App360Plugin.currentAuthenType == App360Plugin.AUTHENTICATE_TYPE_GUEST;
			if (!userName.Equals(string.Empty)) {
				PlayerPrefs.SetString(App360Plugin.MEGAWIN_USER_NAME, userName);
				PlayerPrefs.SetString(App360Plugin.MEGAWIN_PASSWORD, password);
			}
			PlayerPrefs.SetInt(App360Plugin.OLD_AUTHEN_TYPE, App360Plugin.currentAuthenType);
			PlayerPrefs.SetString(App360Plugin.IS_GUEST, Config.isGuest ? "true" : "false");
			PlayerPrefs.Save();
			LoadAssetFromAssetBundle.Instance.checkVersionBundle();
			LockScene.Instance.gameObject.SetActive(false);
			LockScene.Instance.LoadLevel("ListGameScreen");
		});
	}

	// Called from the network thread.
	public void authenFail (string log) {
		ThreadControl.QueueOnMainThread(delegate {
			LockScene.Instance.gameObject.SetActive(false);
			ThongBao.Instance.ShowInfo(log);
		});
	}
}
