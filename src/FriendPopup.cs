/*
 * Keeps one FriendGame row per friend under listFriend and asks for the friend list as soon as it
 * starts. ShowListFriend rebuilds every row from the list it is given, and ResetListFriend clears
 * the rows and asks again. Other code reaches the open popup through the static Instance, which is
 * set on Awake and cleared on destroy. TouchAddFriend sends the typed id.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The friend list opened from the game list: one FriendGame row per friend, a friend's info (with
/// remove), and adding a friend by user id.
/// </summary>
public class FriendPopup : MonoBehaviour {
	public static FriendPopup Instance;
	public InfoUserPopup infoUserPopup;
	public GameObject moiBanFB;
	public tk2dUIToggleButton moiBanFBToggleButton;
	public Transform listFriend;
	public tk2dUITextInput inputFriendId;

	/// <summary>
	/// These are the rows now on screen. Both ShowListFriend and ResetListFriend destroy them
	/// first, so a repeated list never stacks duplicate rows.
	/// </summary>
	List<GameObject> friendRows = new List<GameObject>();

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		infoUserPopup.gameObject.SetActive(false);
		ClientRequest.requestListFriend();
	}

	public void ShowListFriend(List<UserInfoModel> friends){
		foreach(GameObject row in friendRows) Destroy(row);
		friendRows.Clear();
		for(int i = 0; i < friends.Count; i++){
			FriendGame item = Instantiate(Resources.Load("FriendGame", typeof(FriendGame))) as FriendGame;
			item.transform.parent = listFriend;
			// Rows stack downward 70 units apart, so the third friend (i = 2) sits at y = -140.
			item.transform.localPosition = new Vector3(0, -70 * i, 0);
			item.SetFriendGame(friends[i]);
			friendRows.Add(item.gameObject);
		}
	}

	public void ResetListFriend(){
		foreach(GameObject row in friendRows) Destroy(row);
		friendRows.Clear();
		ClientRequest.requestListFriend();
	}

	public void TouchAddFriend(){
		if(inputFriendId.Text == string.Empty){
			ThongBao.Instance.ShowInfo("Bạn chưa nhập ID người chơi");
			return;
		}
		// Only empty text is caught before this point. int.Parse throws on text that is not a
		// whole number or lies outside the int range.
		ClientRequest.sendAddFriend(int.Parse(inputFriendId.Text));
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
