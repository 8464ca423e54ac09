using System.Collections;
using System.Collections.Generic;
using tofu.god;
using tofu.god.model;
using UnityEngine;

public class DetailMailPopup : MonoBehaviour
{
    public Mail mail;
    public tk2dTextMesh txtContent;
    public tk2dUIScrollableArea autoScrollableArea;
    public tk2dTextMesh txtTextButton;
    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stores the mail before SetButton, which reads its type and status to pick the button label.
    /// </summary>
    public void ShowDetailMail(Mail _mail)
    {
		mail = _mail;
		txtContent.text = string.Empty + mail.content;
        SetButton();
        StartCoroutine(ContentLength());
	}


    void Close()
    {
		SoundManager.Instance.close();
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 1000, "time", 0.3f, "easeType", iTween.EaseType.easeInQuad,"onComplete","CloseEnd"));
    }
    void CloseEnd()
    {
		Destroy(this.gameObject);
    }

	/// <summary>
	/// A type 1 mail that is not yet status 3 is claimed here; any other mail only closes. Destroys
	/// at once, skipping the slide-out in Close.
	/// </summary>
	public void TouchCloseorReceive()
	{
		// Must match the condition in SetButton, or the label would not match what the button
		// does.
		if(mail.type==Mail.TYPE_ITEM && mail.status!=3)
		{
			ClientRequest.sendUserReceiveMail(mail.id);
			MailPopup.Instance.ReceiveMessageSystem(mail.id);
		}
		CloseEnd();
	}
	
	    IEnumerator ContentLength()
	    {
	        // Ensure the content length is measured at the right time - it won't be correct in the same frame the first text is entered
	        yield return new WaitForSeconds(0.1f);
	
	        // Allow scrolling to the end of the text
	        // Measure content length increases the content length as the text is added
	        // Increasing by 2% slightly overscrolls to make it better on the eyes
	        autoScrollableArea.ContentLength = autoScrollableArea.MeasureContentLength() * 1.02f;
	        yield return null;
	    }
    public void SetButton()
    {
        if (mail.type == Mail.TYPE_ITEM && mail.status != 3)
        {
            txtTextButton.text = "Nhận";
        }
        else
        {
            txtTextButton.text = "Đóng";
        }
       
    }
}
