/// <summary>
/// Sign-in with an account name and password.
/// </summary>
public class MLoginScreen : LoginScreen {
	public tk2dUITextInput txtUserName;
	public tk2dUITextInput txtPassword;

	/// <summary>
	/// Static handle to this screen, set on Awake and cleared on destroy.
	/// </summary>
	public static MLoginScreen instance;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	public void Login () {
		// Nothing is sent when ReadAccount returns false.
		if (!ReadAccount(txtUserName, txtPassword)) return;
		ClientRequest.AuthenticateMega(App360Plugin.AUTHENTICATE_TYPE_MEGAWIN, string.Empty, string.Empty, 0, userName, password, Config.defaultAvatar);
	}

	public void Back () {
		LockScene.Instance.LoadLevel("MMainLoginScreen");
	}
}
