/*
 * Drives one row of the mail list: setMail stores the mail, trims its title and picks which single
 * action button is shown. Receive, view and delete touches send the matching ClientRequest, tell
 * MailPopup.Instance to update, and mostly switch the row to its delete button. ActiveButton hides
 * all three buttons before enabling one, and greys the text for the delete state.
 */
using System;
using tofu.god;
using tofu.god.model;
using UnityEngine;

public class ItemMailScript : MonoBehaviour
{
    public const int RECEIVE = 1;
    public const int DETAIL = 2;
    public const int DELETE = 3;
    public tk2dTextMesh txtContent;
   
    public tk2dSlicedSprite bg;

	public tk2dSprite iconMail;
    public int index;
    public Mail mail;
	public GameObject buttonDelete;
	public GameObject buttonViewDetail;
	public GameObject buttonReceive;
	// Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setMail(int _index,Mail _mail)
    {
        index = _index;
        mail = _mail;
		Debug.Log("_mail.time:"+_mail.time);
        SetTitle(_mail.title);
        CheckStatusMail(mail.type,mail.status);
		       
    }

    public void CheckStatusMail(int _type, int _status)
    {
        // Unclaimed item or topup mails (status other than 3) offer Receive, then status 0 offers
        // Detail, and anything else offers Delete. Example: an item mail with status 0 gets
        // Receive because the first test wins.
        if ((_type == Mail.TYPE_TOPUP && _status != 3)||(_type == Mail.TYPE_ITEM && _status!= 3))
        {
			ActiveButton(RECEIVE); 
        }
        else if(_status==0)
        {
			ActiveButton(DETAIL);
        }
		else
		{ 
			ActiveButton(DELETE);
		}

        if (_type == Mail.TYPE_ITEM)
        {
            iconMail.SetSprite("iconQua");
        }
        else
        {
            iconMail.SetSprite("iconMail");
        }
        
    }
    public void SetTitle(string _content)
    {
        string title;
        // Titles longer than 50 characters keep their first 48 plus an ellipsis, so a 60-character
        // title shows as 51 characters.
        if (_content.Length > 50)
        {
            title = _content.Substring(0, 48) + "...";
        }
        else
        {
            title = _content;
        }
        txtContent.text = title;
    }
	
	public void SetContentAvaiable(bool isAvaiable)
	{
		if(isAvaiable)
		{
			txtContent.color = new Color(1f,1f,1f,1f);  
		}
		else
		{
			// Greys the text to 168 of 255 on each colour channel, the look used for the delete
			// state.
			txtContent.color = new Color(168/255f,168/255f,168/255f,1f);   
		}
	}

    public void ViewDetail()
    {
        ClientRequest.sendUserReadMail(mail.id);
        MailPopup.Instance.ViewDetailMessageSystem(mail.id);
		// After reading only the delete button remains.
		ActiveButton(DELETE);
    }

    public void ShowDetailMail()
    {
		if (mail.type != Mail.TYPE_TOPUP)
		{
			MailPopup.Instance.ShowDetailMail(mail);
		}
		else
		{
			MailPopup.Instance.ShowTopupMail(mail);
		}
    }

    public void Delete()
    {
        ClientRequest.sendUserDeleteMail(mail.id);
        MailPopup.Instance.DeleteMessageSystem(mail.id);
    }

    public void Recieve()
    {
		// Topup mails are not claimed here; they open the topup view and keep their current
		// button.
		if (mail.type != Mail.TYPE_TOPUP)
		{
			ClientRequest.sendUserReceiveMail(mail.id);
			MailPopup.Instance.ViewDetailMessageSystem(mail.id);
			ActiveButton(DELETE);
		}
		else
		{
			MailPopup.Instance.ShowTopupMail(mail);
		}
    }

	public DateTime FromUnixTime(long unixTime)
	{
		// Reads the value as seconds since the Unix epoch in UTC, so 86400 gives 2 January 1970
		// 00:00 UTC.
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
	}
	
	public string setFormatTime(DateTime dateTime)
	{

		return dateTime.ToString("HH:mm dd/MM/yyyy");
	}

	public void DisactiveButton()
	{
		buttonDelete.gameObject.SetActive(false);
		buttonReceive.gameObject.SetActive(false);
		buttonViewDetail.gameObject.SetActive(false);
	}
	public void ActiveButton(int type)
	{
		DisactiveButton();
		if(type == RECEIVE)
		{
			buttonReceive.gameObject.SetActive(true);
			SetContentAvaiable(true);
		}
		else if(type == DETAIL)
		{
			buttonViewDetail.gameObject.SetActive(true);
			SetContentAvaiable(true);
		}
		else if(type == DELETE)
		{
			buttonDelete.gameObject.SetActive(true);
			SetContentAvaiable(false);
		}
			
	}
	

	
}
