/*
 * Shows one incoming friend request in the mail list and forwards the player's accept or decline
 * to MailPopup.Instance. SetInfoFriend must run first, since the touch handlers read the friend it
 * stores.
 */
using System;
using tofu.god;
using tofu.god.model;
using UnityEngine;

public class ItemMailFriendScript : MonoBehaviour {
	public Friend infoFriend;
	public tk2dTextMesh txtInfo;
	int index =0 ;
	public Renderer avatar;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void TouchYes()
	{		
		MailPopup.Instance.sendAcceptRequest(infoFriend,1);
	}
	public void TouchNo()
	{
		MailPopup.Instance.sendAcceptRequest(infoFriend,0);
		
		
	}
	public void SetInfoFriend(int _index,Friend _friend)
	{
		index = _index;
		infoFriend =_friend;
		txtInfo.text = infoFriend.nameFriend +" yêu cầu kết bạn.";
		// The avatar coroutine starts only for a non-empty URL; otherwise the renderer is left as
		// it is.
		if(!_friend.avatarUrl.Equals(string.Empty))
		{
			StartCoroutine(Config.LoadAvatarURL(avatar,_friend.avatarUrl));
		}
	}
	public void SendResponseAddFriend(int isAccept)
	{
		MailPopup.Instance.SendFriendUpdate(infoFriend.id);
		ClientRequest.sendFriendUpdate(infoFriend.id,isAccept);
		LockScene.Instance.gameObject.SetActive(true);
	}

}
