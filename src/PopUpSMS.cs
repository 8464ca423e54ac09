using tofu.god.model;
using UnityEngine;

/// <summary>
/// SMS payment outside the direct carriers: the user picks the network and the server answers the
/// shortcode and content for the message composer.
/// </summary>
public class PopUpSMS : MonoBehaviour
{
	public tk2dTextMesh txtInfo;
	int price;
	int shopId;

	public void openSMSpopup(int _price, int _shopId, ShopItem item)
	{
		price = _price;
		shopId = _shopId;
		txtInfo.text = item.name + ": " + Config.FormatGold(price) + " VNĐ";
	}

	void Send(string nhamang)
	{
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.requestSMSMethodCode(nhamang, price, shopId);
		Close();
	}

	void Viettel()
	{
		Send(Payment.TYPE_VIETTEL);
	}

	void Mobifone()
	{
		Send(Payment.TYPE_MOBIFONE);
	}

	void Vinaphone()
	{
		Send(Payment.TYPE_VINAPHONE);
	}

	void Close()
	{
		Destroy(gameObject);
	}
}
