using tofu.god.model;
using UnityEngine;

/// <summary>
/// A top-up mail (type 2): shows its content; confirming sends the mail's top-up with the payment
/// type the mail carries in its item field.
/// </summary>
public class TopupMailPopup : MonoBehaviour
{
	public static TopupMailPopup Instance;
	public tk2dTextMesh txtContent;
	public Mail mail;

	void Awake()
	{
		Instance = this;
	}

	public void SetMail(Mail _mail)
	{
		mail = _mail;
		txtContent.text = mail.content;
	}

	void Confirm()
	{
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.SendShopTopupMail(mail.id, mail.item);
	}

	public void ReceiveShopTopupMail()
	{
		Toat.Instance.ShowToat("Đã gửi yêu cầu nạp tiền.");
		Close();
	}

	void Close()
	{
		Destroy(gameObject);
	}
}
