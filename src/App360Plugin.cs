/*
 * A single persistent Unity component runs the sign-in flow from start to finish. It restores the
 * last account type from PlayerPrefs and signs in again with a saved Megawin username and
 * password, Facebook or Google game services. The resulting identity goes to the game server
 * through ClientRequest.AuthenticateMega, or through sendLinkInfo when linking to an existing
 * account. getAuthenInfo takes the user id and account type that come back, and StartInit then
 * tries to get an App360 scoped id. Every failure there falls back to the Mega user id, and every
 * path ends in login, which sends userLogin. LockScene is shown while a request is pending and
 * hidden when a callback arrives.
 */
using UnityEngine;
using System.Collections;
using App360SDK.Api;
using App360SDK.Model;
using System;
using SimpleJSON;


public class App360Plugin:MonoBehaviour {

	public const string APP360_APP_ID =  "YOUR_APP360_APP_ID";
	public const string APP360_CLIENT_KEY = "YOUR_APP360_CLIENT_KEY";

	/// <summary>
	/// These codes are sent to ClientRequest and stored under OLD_AUTHEN_TYPE; authenticate only
	/// acts on 1, 2 and 3, so guest (0) gets no automatic sign-in there.
	/// </summary>
	public const int AUTHENTICATE_TYPE_GUEST = 0;
	public const int AUTHENTICATE_TYPE_FACEBOOK = 1;
	public const int AUTHENTICATE_TYPE_GOOGLE = 2;
	public const int AUTHENTICATE_TYPE_MEGAWIN = 3;

	//save info
	public const string SAVE_SCOPE_ID = "SAVE_SCOPE_ID";//scopeid
	/// <summary>
	/// Stored as the string "true" or "false", not a bool; Awake treats any value other than
	/// exactly "true" as not a guest.
	/// </summary>
	public const string IS_GUEST = "IS_GUEST";//is guest account
	public const string GUEST_USER_ID = "GUEST_USER_ID";//current guest userid savedip
	public const string GUEST_USER_AVATAR_URL = "GUEST_USER_AVATAR_URL"; //current guest user avatar
	public const string MEGAWIN_USER_ID = "MEGAWIN_USER_ID";//current megawin user id saved ip
	public const string MEGAWIN_USER_NAME = "MEGAWIN_USER_NAME";//acc name
	/// <summary>
	/// Read back in authenticate and passed with MEGAWIN_USER_NAME to AuthenticateMega for
	/// automatic sign-in.
	/// </summary>
	public const string MEGAWIN_PASSWORD = "MEGAWIN_PASSWORD";//acc pass
	public const string GG_PLAY_SERVICE_PLAYER_ID = "GG_PLAY_SERVICE_PLAYER_ID";
	public const string GG_PLAY_SERVICE_PLAYER_NAME = "GG_PLAY_SERVICE_PLAYER_NAME";
	public const string FACEBOOK_PLAYER_ID = "FACEBOOK_PLAYER_ID";
	public const string FACEBOOK_NAME = "FACEBOOK_NAME";
	public const string FACEBOOK_TOKEN = "FACEBOOK_TOKEN";
	public const string FACEBOOK_TOKEN_EXPIRE = "FACEBOOK_TOKEN_EXPIRE";
	/// <summary>
	/// The key text differs from the constant name. getAuthenInfo writes it for Megawin, Facebook
	/// and Google but never for guest, so a guest sign-in leaves the previous value in place.
	/// </summary>
	public const string OLD_AUTHEN_TYPE = "OLD_ACCOUNT_TYPE"; //1fb 3 account 2gg 0 guest
	public const string SAVE_AVATAR_URL = "SAVE_AVATAR_URL";

	private int userId;
	/// <summary>
	/// Counts failed Facebook /me requests; InitFB resets it to 0 and CallbackGetUserData stops
	/// retrying once it reaches 3.
	/// </summary>
	private int getUserDataTries;
	/// <summary>
	/// Set true when a Google or Facebook sign-in starts; it is cleared on connect, disconnect,
	/// cancelled login and at the end of each user-data callback.
	/// </summary>
	public bool lockApplicationPause = false;
	public static SessionManager sessionManager;
	private App360SDK.Api.App360SDK app360sdk;

	private static App360Plugin instance;
	public static App360Plugin Instance { get { return instance; } }
	/// <summary>
	/// Updated by getAuthenInfo with whatever type the server reports, even one that matches no
	/// case.
	/// </summary>
	public static int currentAuthenType = AUTHENTICATE_TYPE_GUEST;

	void Awake()
	{
		// The first instance survives scene loads; any later copy destroys its own GameObject.
		if (instance != null) {

			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		// These are static events, so OnDestroy must remove the same handlers.
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

		// Guest is the default, and only a saved IS_GUEST value can change it.
		Config.isGuest = true;

		if (PlayerPrefs.HasKey(IS_GUEST)) {
			Config.isGuest = PlayerPrefs.GetString(IS_GUEST).Equals("true");
		}

		Debug.Log ("guest = " + Config.isGuest);
	}
	
	
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnDestroy()
	{
		// Without this, a destroyed plugin would still receive Google connect and disconnect
		// callbacks.
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
	}

	/**login vao server*/
	public void login(){

		// Every branch sends the same userLogin except one: a new guest on MMainLoginScreen gets
		// the name-creation popup and no request is sent. Config.megaUserId and
		// Config.app360ScopeId must be set before this runs.
		if(LockScene.currentScreen.Equals("MSplash")){
			Debug.Log("auto login nao");
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.userLogin(Config.megaUserId, Config.app360ScopeId);
			
		}else if(LockScene.currentScreen.Equals("MMainLoginScreen")){
			Debug.Log("login trong MMainLoginScreen");
			if(MMainLoginScreen.isNewGuess){
				MMainLoginScreen.instance.openPopupCreatName();
				
			}else{
				LockScene.Instance.gameObject.SetActive(true);
				ClientRequest.userLogin(Config.megaUserId, Config.app360ScopeId);
			}
			
		}else if(LockScene.currentScreen.Equals("MRegisterScreen")){
			Debug.Log("login trong MRegisterScreen");
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.userLogin(Config.megaUserId, Config.app360ScopeId);
		}
		else if(LockScene.currentScreen.Equals("MLoginScreen")){
			Debug.Log("login trong MLoginScreen");
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.userLogin(Config.megaUserId, Config.app360ScopeId);
		}
		else{
			Debug.Log("login reconnect");
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.userLogin(Config.megaUserId, Config.app360ScopeId);
		}
	}

	/**login vao app360*/
	public void StartInit() {
		int configApp360 = ConfigKeyInfo.getConfigApp360();
		// A config value of 0 skips App360 entirely, and the user id doubles as the scope id.
		if(configApp360 == 0){
			Debug.Log("config app360 = 0");
			// "-1" is saved as the scope id when none was obtained, while Config.app360ScopeId
			// still gets megaUserId so userLogin always has a value.
			PlayerPrefs.SetString(SAVE_SCOPE_ID, "-1");
			PlayerPrefs.Save();
			Config.app360ScopeId = Config.megaUserId;
			login();
		}else{
			Debug.Log("Start init app360");
			try {

				app360sdk = new App360SDK.Api.App360SDK();
				// Handlers are attached before initialize so that a result raised during the call
				// still reaches them.
				app360sdk.onInitSuccess += HandleonInitSuccess;
				app360sdk.onInitFailure += HandleonInitFailure;

				app360sdk.initialize(APP360_APP_ID, APP360_CLIENT_KEY);

			}catch(Exception e){

				// An exception takes the same fallback as an init failure, so sign-in continues
				// without App360.
				Debug.LogError("app360 init null\n" + e.StackTrace);

				PlayerPrefs.SetString(SAVE_SCOPE_ID, "-1");
				PlayerPrefs.Save();
				Config.app360ScopeId = Config.megaUserId;

				login();
			}
		}
	}

	void HandleonInitFailure (object sender, App360ErrorEventArgs e)
	{
		LockScene.Instance.gameObject.SetActive(false);
		Debug.Log ("Kết nối máy chủ app360 thất bại. Error: " + e.errorCode);
		
		PlayerPrefs.SetString(SAVE_SCOPE_ID, "-1");
		PlayerPrefs.Save();
		Config.app360ScopeId = Config.megaUserId;
		
		login();
	}
	/// <summary>
	/// Runs when App360 init succeeds; it hides then re-shows LockScene and starts a session keyed
	/// by Config.megaUserId, which getAuthenInfo sets beforehand.
	/// </summary>
	void HandleonInitSuccess (object sender, EventArgs e)
	{
		LockScene.Instance.gameObject.SetActive(false);
		Debug.Log ("InitSuccess - > Create Session App360");
		Config.initApp360 = true;

		LockScene.Instance.gameObject.SetActive(true);
		sessionManager = new App360SDK.Api.SessionManager();
		sessionManager.onSessionSuccess += OnCreateSessionSuccess;
		sessionManager.onSessionFailure +=  OnCreateSessionFailure;
		Debug.Log ("get scope id : current user id = " + Config.megaUserId);

		sessionManager.createSession(Config.megaUserId);
	}
	
	void OnCreateSessionSuccess(object sender, EventArgs e)
	{
		// After a session succeeds, the current scoped user supplies the id that is saved and then
		// used by login.
		ScopedUser p = ScopedUser.getCurrentUser();
		
		Debug.Log("ScopedId:" + p.ScopedId);

		LockScene.Instance.gameObject.SetActive(false);

		PlayerPrefs.SetString(SAVE_SCOPE_ID, p.ScopedId);
		PlayerPrefs.Save();
		Config.app360ScopeId = p.ScopedId;

		login();
	}
	
	void OnCreateSessionFailure(object sender, EventArgs e)
	{ 
		Debug.Log ("HandleonCreateSessionFailure. Error: " + e.ToString());
		
		// Clearing initApp360 records that no App360 session exists, even though init itself
		// succeeded.
		Config.initApp360 = false;
		LockScene.Instance.gameObject.SetActive(false);

		PlayerPrefs.SetString(SAVE_SCOPE_ID, "-1");
		PlayerPrefs.Save();
		Config.app360ScopeId = Config.megaUserId;
		
		login();
	}

	private void GetScopeID(){
		StartInit();
	}

	public void authenticate(){

		// GetInt returns 0 when the key is absent, which matches guest and no case, so a first
		// launch does nothing here.
		int oldAuthenType = PlayerPrefs.GetInt(OLD_AUTHEN_TYPE);

		switch(oldAuthenType){

		case AUTHENTICATE_TYPE_MEGAWIN:
		{
			Debug.Log("auto login mega account");
			string usename = PlayerPrefs.GetString(MEGAWIN_USER_NAME);
			string pass = PlayerPrefs.GetString(MEGAWIN_PASSWORD);

			LockScene.Instance.gameObject.SetActive(true);
			MSplash.instance.setAutoLoginMega();
			// A Megawin sign-in sends empty social id and name, 0, the saved username and
			// password, and the default avatar.
			ClientRequest.AuthenticateMega(AUTHENTICATE_TYPE_MEGAWIN, string.Empty, string.Empty, 0, usename, pass, Config.defaultAvatar);
		}
		break;

		case AUTHENTICATE_TYPE_FACEBOOK:
		{
			Debug.Log("auto login facebook account");
			MSplash.instance.setAutoLoginFacebook();
			InitFB();
		}
		break;
			
		case AUTHENTICATE_TYPE_GOOGLE:
		{
			Debug.Log("auto login gg play service");
			// The coroutine is started by name, so this string must match the method
			// autoLoginGGPS.
			StartCoroutine("autoLoginGGPS");
		}
		break;

		}



	}

	public void getAuthenInfo(int megaUserId, int authenType){
		// The body touches LockScene and PlayerPrefs, which Unity allows only on the main thread,
		// so it is queued there.
		ThreadControl.QueueOnMainThread(() => {//đưa vào thread chạy chung với main

		LockScene.Instance.gameObject.SetActive(false);
		currentAuthenType = authenType;

		switch(authenType){

		case AUTHENTICATE_TYPE_GUEST:
		{
			Debug.Log("authen guest, userid = " + megaUserId);
			userId = megaUserId;
			// The id is kept as a string, e.g. 12345 becomes "12345", because that is what
			// createSession and userLogin read.
			Config.megaUserId = megaUserId + "";
			// A guest saves only GUEST_USER_ID; IS_GUEST and OLD_AUTHEN_TYPE stay unchanged, so
			// Config.isGuest keeps its current value.
			PlayerPrefs.SetInt(GUEST_USER_ID, userId);
			PlayerPrefs.Save();

					GetScopeID();
		}
		break;

		case AUTHENTICATE_TYPE_MEGAWIN:
		{
			Debug.Log("authen mega, userid = " + megaUserId);
			userId = megaUserId;
			Config.megaUserId = megaUserId + "";	
			Config.isGuest = false;

			PlayerPrefs.SetInt(MEGAWIN_USER_ID, userId);
			PlayerPrefs.SetInt(OLD_AUTHEN_TYPE, AUTHENTICATE_TYPE_MEGAWIN);
			PlayerPrefs.SetString(IS_GUEST, "false");
			PlayerPrefs.Save();

					GetScopeID();
		}
		break;

		case AUTHENTICATE_TYPE_FACEBOOK:
		{
			Debug.Log("authen facebook, userid = " + megaUserId);
			userId = megaUserId;
			Config.megaUserId = megaUserId + "";
			Config.isGuest = false;

			PlayerPrefs.SetString(IS_GUEST, "false");
			PlayerPrefs.SetInt(OLD_AUTHEN_TYPE, AUTHENTICATE_TYPE_FACEBOOK);
			PlayerPrefs.Save();

					GetScopeID();
		}
		break;
			
		case AUTHENTICATE_TYPE_GOOGLE:
		{
			Debug.Log("authen google, userid = " + megaUserId);
			userId = megaUserId;
			Config.megaUserId = megaUserId + "";
			Config.isGuest = false;

			// A Google account id is saved under MEGAWIN_USER_ID, the same key as Megawin;
			// Facebook saves no user id at all.
			PlayerPrefs.SetInt(MEGAWIN_USER_ID, userId);
			PlayerPrefs.SetInt(OLD_AUTHEN_TYPE, AUTHENTICATE_TYPE_GOOGLE);
			PlayerPrefs.SetString(IS_GUEST, "false");
			PlayerPrefs.Save();

					GetScopeID();
		}
		break;	
		}


		});//end thread
	}

	//GPS
	public void LoginGGPS(){
		// The result arrives through OnPlayerConnected or OnPlayerDisconnected, subscribed in
		// Awake.
		lockApplicationPause = true;

		LockScene.Instance.gameObject.SetActive(true);
		SA_Singleton<UM_GameServiceManager>.instance.Connect();
	}

	IEnumerator autoLoginGGPS(){
		// The automatic path waits three seconds before connecting.
		yield return new WaitForSeconds(3);
		lockApplicationPause = true;

		LockScene.Instance.gameObject.SetActive(true);
		SA_Singleton<UM_GameServiceManager>.instance.Connect();
	}

	void OnPlayerConnected() {
		Debug.LogError("Player Connected");
		LockScene.Instance.gameObject.SetActive(false);

		// With no player object the lock is hidden and nothing is sent, so the flow stops here.
		if(SA_Singleton<UM_GameServiceManager>.instance.player != null) {
			Debug.Log("ID: " +  SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId);
			Debug.Log("Name: " +  SA_Singleton<UM_GameServiceManager>.instance.player.Name);
			Debug.Log("AvatarGG: " +  SA_Singleton<UM_GameServiceManager>.instance.player.AvatarUrl);

			PlayerPrefs.SetString(App360Plugin.GG_PLAY_SERVICE_PLAYER_ID, SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId);
			PlayerPrefs.SetString(App360Plugin.GG_PLAY_SERVICE_PLAYER_NAME, SA_Singleton<UM_GameServiceManager>.instance.player.Name);
			PlayerPrefs.Save();

			// The coroutine resolves an avatar first and only then authenticates or links, because
			// both requests send the saved avatar URL.
			StartCoroutine("GetGameServiceAvatarUrl");
		}

		lockApplicationPause = false;
	}

	IEnumerator GetGameServiceAvatarUrl()
	{
		// Only Android queries the web profile; other platforms use the game service's AvatarUrl
		// directly.
		if(Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW("https://www.googleapis.com/plus/v1/people/"+ SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId +"?fields=image&key=YOUR_GOOGLE_API_KEY");
			Debug.LogError ("url get for player = " + SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId);
			yield return www;

			// An empty or whitespace-only reply takes the same fallback as a failed request.
			if(www.text != null && !www.text.Trim().Equals(string.Empty)) {
				var dict =  JSONNode.Parse(www.text);
				// A non-null url has its last two characters replaced by "200", e.g. "abc50"
				// becomes "abc200".
				string avatarUrl = dict["image"]["url"];

				// A reply with no image url keeps the game service's own avatar.
				if(avatarUrl == null)
					avatarUrl = SA_Singleton<UM_GameServiceManager>.instance.player.AvatarUrl;
				else
					avatarUrl = avatarUrl.Substring(0,avatarUrl.Length-2) + "200";
				Debug.LogError("avatar google download = " + avatarUrl);

				PlayerPrefs.SetString(SAVE_AVATAR_URL, avatarUrl);
				PlayerPrefs.Save();
			} else {
				Debug.LogError("get avatar google fail");

				PlayerPrefs.SetString(SAVE_AVATAR_URL, SA_Singleton<UM_GameServiceManager>.instance.player.AvatarUrl);
				PlayerPrefs.Save();
			}
		} else {
			PlayerPrefs.SetString(SAVE_AVATAR_URL, SA_Singleton<UM_GameServiceManager>.instance.player.AvatarUrl);
			PlayerPrefs.Save();
		}

		// On the splash the request is marked as automatic sign-in; on login screens it
		// authenticates; elsewhere, when a UserInfo exists, it links Google to the current
		// account. Otherwise nothing is sent.
		if(LockScene.currentScreen.Equals("MSplash"))
		{
			MSplash.instance.setAutoLoginGG();
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.AuthenticateMega(AUTHENTICATE_TYPE_GOOGLE, SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId, SA_Singleton<UM_GameServiceManager>.instance.player.Name, 0, string.Empty, string.Empty, PlayerPrefs.GetString(SAVE_AVATAR_URL));
		}
		else if(LockScene.currentScreen.Equals("MMainLoginScreen") || LockScene.currentScreen.Equals("MRegisterScreen") || LockScene.currentScreen.Equals("MLoginScreen")) 
		{
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.AuthenticateMega(AUTHENTICATE_TYPE_GOOGLE, SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId, SA_Singleton<UM_GameServiceManager>.instance.player.Name, 0, string.Empty, string.Empty, PlayerPrefs.GetString(SAVE_AVATAR_URL));
		}
		else if(UserInfo.Instance != null) 
		{
			UserInfo.linkType = AUTHENTICATE_TYPE_GOOGLE;
			LockScene.Instance.gameObject.SetActive(true);
			ClientRequest.sendLinkInfo(AUTHENTICATE_TYPE_GOOGLE, SA_Singleton<UM_GameServiceManager>.instance.player.PlayerId, SA_Singleton<UM_GameServiceManager>.instance.player.Name, PlayerPrefs.GetString(SAVE_AVATAR_URL), string.Empty, string.Empty);
		}
	}

	void OnPlayerDisconnected() {
		Debug.LogError("Player Disconnected");
		LockScene.Instance.gameObject.SetActive(false);

		// On the splash a disconnect counts as a failed automatic sign-in.
		if(LockScene.currentScreen.Equals("MSplash")) {
			MSplash.Instance.onAutoLoginFailure();
		}

		// A reconnect is triggered only when the game list is in its logged-out state.
		if(ListGameScreen.Instance != null && ListGameScreen.Instance.isLogout) {
			ListGameScreen.Instance.callReconnect();
		}

		lockApplicationPause = false;
	}



	//FACEBOOK
	public void InitFB(){
		// This starts Facebook sign-in; once initialized it either fetches /me or chooses by
		// screen.
		lockApplicationPause = true;
		// The counter is reset so that every attempt gets the full three requests.
		getUserDataTries = 0;
		if(!FB.IsInitialized){
			FB.Init(InitFBSuccess);
		}else{
			if(FB.IsLoggedIn){
				Debug.LogError("da khoi tao fb, isLoggedin = true, tiep tuc login = fb");
				FB.API("/me?fields=id,name,picture",Facebook.HttpMethod.GET, CallbackGetUserData );
			}else{
				// A lost Facebook session on the splash ends automatic sign-in; on any screen
				// other than those listed, nothing follows.
				if(LockScene.currentScreen.Equals("MSplash")){
					Debug.LogError("auto login fail, do doi mat khau");
					MSplash.Instance.onAutoLoginFailure();
				}else if(LockScene.currentScreen.Equals("MMainLoginScreen")){
					Debug.LogError("da khoi tao fb, isLoggedin = false, goi dang nhap fb");
					LoginFB();
				}else if(LockScene.currentScreen.Equals("MRegisterScreen")){
					Debug.LogError("da tao fb xong trong MRegisterScreen, isLoggedin = false, goi dang nhap fb");
					LoginFB();
				}else if(UserInfo.Instance != null){
					Debug.LogError("da tao fb , isLoggedIn = false, link account");
					LoginFB();
				}
			}
		}

	}

	/// <summary>
	/// Runs as the FB.Init callback and applies the same branches as InitFB's already-initialized
	/// path.
	/// </summary>
	void InitFBSuccess(){
		if(FB.IsLoggedIn){
			Debug.LogError("khoi tao fb xong, isLoggedin = true, tiep tuc login = fb");
			FB.API("/me?fields=id,name,picture",Facebook.HttpMethod.GET, CallbackGetUserData );
		}else{
			if(LockScene.currentScreen.Equals("MSplash")){
				Debug.LogError("khoi tao fb xong trong spash, auto login fail, do doi mat khau");
				MSplash.Instance.onAutoLoginFailure();

			}else if(LockScene.currentScreen.Equals("MMainLoginScreen")){
				Debug.LogError("khoi tao fb xong trong MMainLoginScreen, isLoggedin = false, goi dang nhap fb");
				LoginFB();
			
			}else if(LockScene.currentScreen.Equals("MRegisterScreen")){
				Debug.LogError("khoi tao fb xong trong MRegisterScreen, isLoggedin = false, goi dang nhap fb");
				LoginFB();
				
			}else if(UserInfo.Instance != null){
				Debug.LogError("khoi tao fb xong, isLoggedIn = false, link account");
				LoginFB();
			}
		}
	}

	public void LoginFB() {
		// OnAuthResponse receives the outcome whether the user accepts or cancels.
		FB.Login("email,public_profile,user_friends,publish_actions", OnAuthResponse);
		
	}
	
	void OnAuthResponse(FBResult result)
	{
		// The success test reads FB.IsLoggedIn rather than the result object.
		if (FB.IsLoggedIn){
			Debug.Log("User logged in : " + FB.UserId + " - expire at : " +FB.AccessTokenExpiresAt);
			
			// The id, token and expiry (stored as text) are saved before the profile is fetched.
			PlayerPrefs.SetString(FACEBOOK_PLAYER_ID, FB.UserId);
			PlayerPrefs.SetString(FACEBOOK_TOKEN, FB.AccessToken);
			PlayerPrefs.SetString(FACEBOOK_TOKEN_EXPIRE, FB.AccessTokenExpiresAt + "");
			PlayerPrefs.Save();
			FB.API("/me?fields=id,name,picture",Facebook.HttpMethod.GET, CallbackGetUserData );
		}else{
			Debug.Log("User cancelled login");
			lockApplicationPause = false;
		}
	}

	/// <summary>
	/// A null result or an error triggers retries; a parsed success either authenticates or links.
	/// </summary>
	void CallbackGetUserData(FBResult result)
	{
		if(result == null){
			Debug.Log("getuserinfo result null");
			// Asked twice more, then the sign-in stops (the splash goes on to the login screen).
			if(++getUserDataTries < 3)
				FB.API("/me?fields=id,name,picture",Facebook.HttpMethod.GET, CallbackGetUserData );
			else if(LockScene.currentScreen.Equals("MSplash"))
				MSplash.Instance.onAutoLoginFailure();
		}else
			
		if(result.Error != null){
			Debug.Log("GetUserInfo Error = " + result.Error);
			// The retry rule is shared with the null case; off the splash, the last failure just
			// stops.
			if(++getUserDataTries < 3)
				FB.API("/me?fields=id,name,picture",Facebook.HttpMethod.GET, CallbackGetUserData );
			else if(LockScene.currentScreen.Equals("MSplash"))
				MSplash.Instance.onAutoLoginFailure();
		}else{
			Debug.Log("GetUserInfoSuccess result = " + result.Text);
			
			// Only the name is taken from the reply.
			var dict =  JSONNode.Parse(result.Text);
			
			string userName = dict["name"];
			
			// The avatar URL is built from FB.UserId, not from the picture field in the reply.
			string url_avatar = "https://graph.facebook.com/" + FB.UserId.ToString() + "/picture?width=150&height=150";
			
			Debug.Log("FBAvatar Url = " + url_avatar);
			
			PlayerPrefs.SetString(FACEBOOK_NAME, userName);
			PlayerPrefs.SetString(SAVE_AVATAR_URL, url_avatar);
			PlayerPrefs.Save();

			// Unlike the link branch, this path leaves LockScene as it is before authenticating.
			if(LockScene.currentScreen.Equals("MSplash") || LockScene.currentScreen.Equals("MMainLoginScreen") || LockScene.currentScreen.Equals("MRegisterScreen") || LockScene.currentScreen.Equals("MLoginScreen")){
				ClientRequest.AuthenticateMega(AUTHENTICATE_TYPE_FACEBOOK, FB.UserId, userName, 0, string.Empty, string.Empty, url_avatar);
			}else if(UserInfo.Instance != null){
				LockScene.Instance.gameObject.SetActive(true);
				Debug.LogError("link account fb, send info to server");
				UserInfo.linkType = AUTHENTICATE_TYPE_FACEBOOK;
				ClientRequest.sendLinkInfo(AUTHENTICATE_TYPE_FACEBOOK, FB.UserId, userName, url_avatar, string.Empty, string.Empty);
			}
		}

		// The flag is cleared on every callback, including ones that have just sent a retry.
		lockApplicationPause = false;
	}

}
