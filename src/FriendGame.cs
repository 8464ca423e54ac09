/*
 * Shows one friend entry: SetFriendGame keeps the user model, sets the name label and starts an
 * avatar download, and showUserInfo later opens the shared friend popup's info panel with that
 * kept model.
 */
using System;
using UnityEngine;
using tofu.god.model;

public class FriendGame : MonoBehaviour {

	public UserInfoModel userInfo;
	public tk2dTextMesh name;
	public Renderer avatar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetFriendGame(UserInfoModel _userInfo){
		userInfo=_userInfo;
		name.text=userInfo.user.name;
		// An empty URL skips the download, so the avatar renderer keeps whatever it showed before.
		if(!userInfo.user.avatarUrl.Equals(string.Empty))
			StartCoroutine(Config.LoadAvatarURL(avatar,userInfo.user.avatarUrl));
	}

	public void showUserInfo(){
		FriendPopup.Instance.infoUserPopup.gameObject.SetActive(true);
		FriendPopup.Instance.infoUserPopup.setUserInfo(userInfo);
		FriendPopup.Instance.moiBanFB.SetActive(false);
		FriendPopup.Instance.moiBanFBToggleButton.IsOn=false;
	}
}
