using tofu.god.model;
using UnityEngine;

/// <summary>
/// The mail scene: its list (a MailPopup) asks for the mails; a mail opens in the page view, which
/// browses to the neighbours. Pages count from 1.
/// </summary>
public class MailScreen : MonoBehaviour
{
	public static MailScreen Instance;
	public MailPopup mailPopup;
	public PopupDetailMail popupDetailMail;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		popupDetailMail.gameObject.SetActive(false);
	}

	public void showMail(int page)
	{
		Mail mail = mailPopup.mails[page - 1];
		// A received gift (status 3) has nothing left to claim.
		if (mail.status == 3)
		{
			mail.type = 0;
		}
		popupDetailMail.gameObject.SetActive(true);
		popupDetailMail.setMail(page, mailPopup.mails.Count, mail);
	}

	public void nextMail(int index)
	{
		if (index < mailPopup.mails.Count)
		{
			showMail(index + 1);
		}
	}

	public void prevMail(int index)
	{
		if (index > 1)
		{
			showMail(index - 1);
		}
	}

	public void deleteMail(int index, Mail mail)
	{
		mailPopup.DeleteMessageSystem(mail.id);
	}
}
