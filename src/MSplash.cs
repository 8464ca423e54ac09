using TCP;

/// <summary>
/// The start scene: connects to the server under the overlay (a failed connect is shown and tried
/// again); EnergyCount goes on from the key handshake (version, setup config) to the saved
/// account's sign-in, or to the login screen.
/// </summary>
public class MSplash : LoginScreen {
	public tk2dTextMesh txtInfo;

	public static MSplash instance;
	public static new MSplash Instance { get { return instance; } }

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	void Start () {
		txtInfo.text = "Đang kết nối...";
		LockScene.Instance.gameObject.SetActive(true);
		ClientConnection.getConnection(Config.serverHost, Config.serverPort);
	}

	// The connect failed (no server): say so; closing the message connects again.
	void Update () {
		ClientConnection connection = ClientConnection.getInstance();
		if (connection != null && connection.errorConnection == 1) {
			connection.errorConnection = 0;
			LockScene.Instance.gameObject.SetActive(false);
			ThongBao.Instance.ShowInfo("Không kết nối được máy chủ, vui lòng thử lại.", "Đóng", null, gameObject, null, "ConnectAgain", null);
		}
	}

	void ConnectAgain () {
		ThongBao.Instance.Ok();
		LockScene.Instance.gameObject.SetActive(true);
		ClientConnection.reConnectSV();
	}

	public void setServerMaintain (string log) {
		LockScene.Instance.gameObject.SetActive(false);
		txtInfo.text = string.Empty;
		ThongBao.Instance.ShowExit(log);
	}

	public void setAutoLoginMega () {
		txtInfo.text = "Đang đăng nhập...";
	}

	public void setAutoLoginFacebook () {
		txtInfo.text = "Đang đăng nhập bằng Facebook...";
	}

	public void setAutoLoginGG () {
		txtInfo.text = "Đang đăng nhập bằng Google...";
	}

	public void onAutoLoginFailure () {
		LockScene.Instance.gameObject.SetActive(false);
		LockScene.Instance.LoadLevel("MMainLoginScreen");
	}

	// The saved account was refused: say why and open the login screen.
	public new void authenFail (string log) {
		base.authenFail(log);
		ThreadControl.QueueOnMainThread(delegate {
			onAutoLoginFailure();
		});
	}
}
