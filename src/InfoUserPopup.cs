/*
 * Shows one friend's name, id, level, VIP and avatar. It keeps that UserInfoModel so the remove
 * button can send its user id. Both buttons only hide the panel, which leaves it ready for the
 * next setUserInfo.
 */
using UnityEngine;
using tofu.god.model;

/// <summary>
/// The friend's info panel inside FriendPopup, with the button that removes the friend.
/// </summary>
public class InfoUserPopup : MonoBehaviour {
	public tk2dTextMesh txtName;
	public tk2dTextMesh txtId;
	public tk2dTextMesh txtLevel;
	public tk2dTextMesh txtVip;
	public Renderer avatar;

	UserInfoModel userInfo;

	public void setUserInfo(UserInfoModel _userInfo){
		userInfo = _userInfo;
		txtName.text = userInfo.user.name;
		txtId.text = "ID: " + userInfo.user.id;
		txtLevel.text = "Level " + userInfo.user.level;
		txtVip.text = "VIP " + userInfo.user.vip;
		// An empty url loads nothing, so the renderer keeps whatever avatar it showed before.
		if(!userInfo.user.avatarUrl.Equals(string.Empty))
			StartCoroutine(Config.LoadAvatarURL(avatar, userInfo.user.avatarUrl));
	}

	public void TouchRemoveFriend(){
		ClientRequest.sendFriendRemove(userInfo.user.id);
		gameObject.SetActive(false);
	}

	public void Close(){
		gameObject.SetActive(false);
	}
}
