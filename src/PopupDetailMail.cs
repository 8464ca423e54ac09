/*
 * Shows one mail in a popup filled by setMail, which sets the page label, time, title and text and
 * picks the buttons from mail.type. Paging goes back through MailScreen with the stored index,
 * while receiving, reading and deleting are sent through ClientRequest.
 */
using UnityEngine;
using System;
using tofu.god.model;

public class PopupDetailMail : MonoBehaviour 
{
	public Mail mail;
	public int index;

	public GameObject btnReceive;
	public GameObject btnDelete;
	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtTime;
	public tk2dTextMesh txtContent;

	public tk2dTextMesh txtPage;

	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void closeMail()
	{
		LockScene.Instance.LoadLevelBack ();
	}

	public void backMainMail()
	{
		this.gameObject.SetActive (false);
	}

	public void nextMail()
	{
		MailScreen.Instance.nextMail (index);
	}

	public void prevMail()
	{
		MailScreen.Instance.prevMail (index);
	}

	/// <summary>
	/// Only a mail with type above zero is claimed. After the request it is marked type 0 locally,
	/// the receive button hides, and delete moves to the x that setMail uses for such mails, so
	/// Delete is then allowed.
	/// </summary>
	public void Receive()
	{
		if (mail.type > 0) {
						ClientRequest.sendUserReceiveMail (mail.id);
						mail.type = 0;
						if (mail.type == 0) {
								btnReceive.gameObject.SetActive (false);
								btnDelete.transform.position = new Vector3 (504.3947f, btnDelete.transform.position.y,btnDelete.transform.position.z);
						} else {
							btnReceive.gameObject.SetActive(true);
							btnDelete.transform.position = new Vector3 (268.4539f, btnDelete.transform.position.y,btnDelete.transform.position.z);
						}
				} 
	}

	public void Delete()
	{
		// Deleting needs type 0, so a mail still waiting to be received only gets an info message.
		if (mail.type == 0) {
			ClientRequest.sendUserDeleteMail (mail.id);
			this.gameObject.SetActive(false);
			MailScreen.Instance.deleteMail (index, mail);
		} else {
			ThongBao.Instance.ShowInfo("Bạn chưa nhận phần thưởng.");
		}

	}

	public void setMail(int _index, int _count, Mail _mail)
	{
		txtPage.text = _index + "/" + _count;
		index = _index;
		mail = _mail;
		txtTime.text = setFormatTime (FromUnixTime (_mail.time));
		setContent (mail.title, string.Empty, mail.content);
		if (mail.type == 0) {
			btnReceive.gameObject.SetActive(false);
			btnDelete.transform.position = new Vector3(504.3947f, btnDelete.transform.position.y,btnDelete.transform.position.z);
		}
		else {
			btnReceive.gameObject.SetActive(true);
			btnDelete.transform.position = new Vector3(268.4539f, btnDelete.transform.position.y,btnDelete.transform.position.z);
		}
		if (mail.status == 0) {
			ClientRequest.sendUserReadMail(mail.id);
		}
	}

	public void setContent(string _title, string _time, string _content)
	{
		txtContent.text = _content;
		txtTitle.text = _title;
	}

	/// <summary>
	/// Adds the seconds to the Unix epoch in UTC with no local conversion, so 90000 shows as 01:00
	/// on the day after the epoch in setFormatTime's hour:minute day/month/year form.
	/// </summary>
	public DateTime FromUnixTime(long unixTime)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
	}

	public string setFormatTime(DateTime dateTime)
	{
		return dateTime.ToString ("HH:mm dd/MM/yyyy");
	}
}
