using System.Collections.Generic;
using tofu.god.model;
using UnityEngine;

/// <summary>
/// The mail list: asks the server for the user's mails on opening and shows one row per friend
/// request and per mail, requests first.
/// </summary>
public class MailPopup : MonoBehaviour
{
	public static MailPopup Instance;
	public Transform listMail;
	public float rowHeight = 80f;
	public List<Mail> mails = new List<Mail>();
	List<ItemMailScript> listItemMail = new List<ItemMailScript>();
	List<ItemMailFriendScript> listItemFriend = new List<ItemMailFriendScript>();

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.sendUserMail();
	}

	public void ReceiveMail(List<Mail> _mails, List<Friend> _friends)
	{
		LockScene.Instance.gameObject.SetActive(false);
		foreach (ItemMailScript item in listItemMail) Destroy(item.gameObject);
		foreach (ItemMailFriendScript item in listItemFriend) Destroy(item.gameObject);
		listItemMail.Clear();
		listItemFriend.Clear();
		mails = _mails;
		for (int i = 0; i < _friends.Count; i++)
		{
			ItemMailFriendScript item = Instantiate(Resources.Load("ItemMailFriendScript", typeof(ItemMailFriendScript))) as ItemMailFriendScript;
			item.transform.parent = listMail;
			item.SetInfoFriend(i, _friends[i]);
			listItemFriend.Add(item);
		}
		for (int i = 0; i < _mails.Count; i++)
		{
			ItemMailScript item = Instantiate(Resources.Load("ItemMailScript", typeof(ItemMailScript))) as ItemMailScript;
			item.transform.parent = listMail;
			item.setMail(i, _mails[i]);
			listItemMail.Add(item);
		}
		Reposition();
	}

	void Reposition()
	{
		int row = 0;
		foreach (ItemMailFriendScript item in listItemFriend) item.transform.localPosition = new Vector3(0f, -rowHeight * row++, 0f);
		foreach (ItemMailScript item in listItemMail) item.transform.localPosition = new Vector3(0f, -rowHeight * row++, 0f);
	}

	ItemMailScript FindRow(int mailId)
	{
		return listItemMail.Find(item => item.mail.id == mailId);
	}

	/// <summary>
	/// The row has sent read (or receive, for a gift); the mail is now read (status 1), a gift
	/// received with it (status 3), and its content opens.
	/// </summary>
	public void ViewDetailMessageSystem(int mailId)
	{
		Mail mail = FindRow(mailId).mail;
		mail.status = mail.type == Mail.TYPE_TEXT ? 1 : 3;
		ShowDetailMail(mail);
	}

	/// <summary>
	/// In the mail scene the mail opens in its page view; elsewhere in a detail popup.
	/// </summary>
	public void ShowDetailMail(Mail mail)
	{
		if (MailScreen.Instance != null)
		{
			MailScreen.Instance.showMail(mails.IndexOf(mail) + 1);
			return;
		}
		DetailMailPopup popup = Instantiate(Resources.Load("DetailMailPopup", typeof(DetailMailPopup))) as DetailMailPopup;
		popup.ShowDetailMail(mail);
	}

	public void ShowTopupMail(Mail mail)
	{
		TopupMailPopup popup = Instantiate(Resources.Load("TopupMailPopup", typeof(TopupMailPopup))) as TopupMailPopup;
		popup.SetMail(mail);
	}

	public void DeleteMessageSystem(int mailId)
	{
		ItemMailScript item = FindRow(mailId);
		listItemMail.Remove(item);
		mails.Remove(item.mail);
		Destroy(item.gameObject);
		Reposition();
	}

	public void ReceiveMessageSystem(int mailId)
	{
		ItemMailScript item = FindRow(mailId);
		item.mail.status = 3;
		item.CheckStatusMail(item.mail.type, item.mail.status);
	}

	public void sendAcceptRequest(Friend friend, int isAccept)
	{
		listItemFriend.Find(item => item.infoFriend == friend).SendResponseAddFriend(isAccept);
	}

	public void SendFriendUpdate(int friendId)
	{
		ItemMailFriendScript item = listItemFriend.Find(row => row.infoFriend.id == friendId);
		listItemFriend.Remove(item);
		Destroy(item.gameObject);
		Reposition();
	}

	public void showAcceptPopUp()
	{
		LockScene.Instance.gameObject.SetActive(false);
		ThongBao.Instance.ShowInfo("Đã trả lời lời mời kết bạn.");
	}

	/// <summary>In the mail scene the list is its main view and closing it leaves the scene.</summary>
	void Close()
	{
		if (MailScreen.Instance != null) LockScene.Instance.LoadLevelBack();
		else Destroy(gameObject);
	}
}
