using tofu.god.model;
using UnityEngine;

/// <summary>
/// The phone card form: the card's network, its pin and serial go to the server for the tile's
/// shop; a field left empty only shows a message.
/// </summary>
public class PopUpCard : MonoBehaviour
{
	public int shopid;
	public string cardType = string.Empty;
	public tk2dTextMesh txtCardType;
	public tk2dUITextInput pinInput, serialInput;

	void SetCardType(string type)
	{
		cardType = type;
		txtCardType.text = type;
	}

	void Viettel()
	{
		SetCardType(Payment.TYPE_VIETTEL);
	}

	void Mobifone()
	{
		SetCardType(Payment.TYPE_MOBIFONE);
	}

	void Vinaphone()
	{
		SetCardType(Payment.TYPE_VINAPHONE);
	}

	void Send()
	{
		if (cardType.Equals(string.Empty) || pinInput.Text.Equals(string.Empty) || serialInput.Text.Equals(string.Empty))
		{
			ThongBao.Instance.ShowInfo("Bạn chưa nhập đủ loại thẻ, mã thẻ và số seri.");
			return;
		}
		ClientRequest.sendCardPaymentInfo(cardType, pinInput.Text, serialInput.Text, shopid);
		Close();
	}

	void Close()
	{
		Destroy(gameObject);
	}
}
