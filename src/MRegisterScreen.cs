/// <summary>
/// Registration of a new account, which then signs in.
/// </summary>
public class MRegisterScreen : LoginScreen {
	public tk2dUITextInput txtUserName;
	public tk2dUITextInput txtPassword;

	public static MRegisterScreen instance;
	public static new MRegisterScreen Instance { get { return instance; } }

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	public void Register () {
		if (!ReadAccount(txtUserName, txtPassword)) return;
		ClientRequest.Register(userName, password);
	}

	// Called from the network thread. 1: registered (uid is the new user's id), then the new
	// account signs in.
	public void regisSuccess (int result, string uid) {
		ThreadControl.QueueOnMainThread(delegate {
			if (result == 1) {
				Toat.Instance.ShowToat("Đăng ký thành công");
				ClientRequest.AuthenticateMega(App360Plugin.AUTHENTICATE_TYPE_MEGAWIN, string.Empty, string.Empty, 0, userName, password, Config.defaultAvatar);
			} else {
				LockScene.Instance.gameObject.SetActive(false);
				ThongBao.Instance.ShowInfo("Đăng ký không thành công: tên tài khoản đã có người dùng hoặc quá ngắn.");
			}
		});
	}

	public void Back () {
		LockScene.Instance.LoadLevel("MMainLoginScreen");
	}
}
