/*
 * Turns one ShopItem into a clickable shop tile, then handles that tile's purchase click. Init
 * fills the amount text, bonus text, price, badge, icon and background from the item and the shop
 * category. It also stores the item and shopId that every handler later reads, so it must run
 * before any click. The button is told to send a message named after the payment method to this
 * GameObject. The chosen handler starts a native purchase, opens a card or SMS popup, asks for
 * confirmation, or calls ClientRequest, and timed offers tick down once a second through showOffer
 * using the shared seconds field.
 */
using System;
using System.Collections;
using tofu.god.model;
using UnityEngine;

public class ShopItemPrefab : MonoBehaviour
{
	/// <summary>
	/// Shop category codes passed to Init as shopid; only SHOP_SURPRISE and SHOP_QUICK are tested
	/// by name here, and any other value takes the countdown branch unless the one-time badge
	/// applies.
	/// </summary>
	public const int SHOP_NORMAL_GEM = 0;

	public const int SHOP_NORMAL_CHIP = 1;

	public const int SHOP_SURPRISE = 2;

	public const int SHOP_QUICK = 3;

	public const int SHOP_OFFER = 4;

	public int shopId;

	public tk2dSprite BGValue;

	public tk2dSprite itemsprite;

	public tk2dSprite label;

	public tk2dSprite OneTime;

	public tk2dTextMesh timeOrPaymentMethodText;

	public tk2dTextMesh itemText;

	public tk2dTextMesh giftText;

	public tk2dTextMesh valueText;

	public tk2dUIItem button;

	public ShopItem shopitem;

	/// <summary>
	/// Whole seconds left until shopitem.end; set in Init and counted down by showOffer.
	/// </summary>
	private int seconds;

	public void Init(ShopItem item, int shopid)
	{
		shopitem = item;
		shopId = shopid;
		string text = string.Empty;
		// Each ruby (id 1) or chip (id 2) entry puts its colour tag in front of the text built so
		// far, then appends its formatted amount and suffix; entries with other ids add nothing.
		for (int i = 0; i < shopitem.items.Count; i++)
		{
			if (shopitem.items[i].itemId == 1)
			{
				text = string.Concat(new object[]
				{
					"^C90f7feff",
					text,
					Config.FormatGold(shopitem.items[i].amount),
					" ^CffffffffRUBY"
				});
			}
			else if (shopitem.items[i].itemId == 2)
			{
				text = string.Concat(new object[]
				{
					"^Cff9700ff",
					text,
					Config.FormatGold(shopitem.items[i].amount),
					" ^CffffffffCHIP"
				});
			}
		}
		itemText.text = text;
		string bonusText = string.Empty;
		// giftText keeps its old text when bonusItems is null, but bonusText stays empty, so the
		// layout below still treats the tile as having no bonus.
		if (shopitem.bonusItems != null)
		{
			for (int j = 0; j < shopitem.bonusItems.Count; j++)
			{
				if (shopitem.bonusItems[j].itemId == 1)
				{
					// Same build as the item text, but each entry is marked with a leading "+".
					bonusText = string.Concat(new object[]
					{
						"^C90f7feff+",
						bonusText,
						Config.FormatGold(shopitem.bonusItems[j].amount),
						" ^CffffffffRUBY"
					});
				}
				else if (shopitem.bonusItems[j].itemId == 2)
				{
					bonusText = string.Concat(new object[]
					{
						"^Cff9700ff+",
						bonusText,
						Config.FormatGold(shopitem.bonusItems[j].amount),
						" ^CffffffffCHIP"
					});
				}
			}
			giftText.text = bonusText;
		}
		if (bonusText.Equals(string.Empty))
		{
			// With no bonus line, the amount text moves down to y -80 to take the freed space.
			itemText.transform.localPosition = new Vector3(0f, -80f, -3f);
		}
		if (shopitem.countSeconds != 0L && shopid != SHOP_QUICK)
		{
			// Raw DateTime text; later branches may replace it with an empty string, a payment
			// label or the countdown, or hide it.
			timeOrPaymentMethodText.text = shopitem.end.ToString();
		}
		// The first match wins: quest, then chips, then ruby, then VND; if none matches, valueText
		// keeps its prefab text.
		if (shopitem.method.Equals("quest"))
		{
			valueText.text = "Nhận";
		}
		else if (shopitem.priceGold > 0)
		{
			Debug.Log("value.priceGold=" + shopitem.priceGold);
			valueText.text = Config.FormatGold(shopitem.priceGold) + " Chips";
		}
		else if (shopitem.priceGem > 0)
		{
			Debug.Log("value.priceGem=" + shopitem.priceGem);
			valueText.text = "¶" + Config.FormatGold(shopitem.priceGem);
		}
		else if (shopitem.priceVND > 0)
		{
			Debug.Log("value.priceVND=" + shopitem.priceVND);
			// VND prices also move the value text to y -135.
			valueText.gameObject.transform.localPosition = new Vector3(0f, -135f, -3f);
			valueText.text = Config.FormatGold(shopitem.priceVND) + " VND";
		}
		// specialType 1 with no countdown shows the one-time badge; otherwise quick and surprise
		// shops show a payment label, and every other shop gets a countdown.
		if (shopitem.specialType == 1 && shopitem.countSeconds == 0L)
		{
			OneTime.gameObject.SetActive(true);
			label.gameObject.SetActive(false);
			timeOrPaymentMethodText.text = string.Empty;
		}
		else if (shopId == SHOP_QUICK || shopId == SHOP_SURPRISE)
		{
			OneTime.gameObject.SetActive(false);
			label.gameObject.SetActive(true);
			if (shopitem.method.Equals("card"))
			{
				timeOrPaymentMethodText.text = "Thẻ cào";
			}
			else if (shopitem.method.Equals("smsplus"))
			{
				timeOrPaymentMethodText.text = "SMS";
			}
			else if (shopitem.method.Equals("gem"))
			{
				timeOrPaymentMethodText.text = "RUBY";
			}
			else if (shopitem.method.Equals("iap"))
			{
				timeOrPaymentMethodText.text = "Visa";
			}
			else if (shopitem.method.Equals("credit"))
			{
				OneTime.gameObject.SetActive(false);
				label.gameObject.SetActive(true);
				timeOrPaymentMethodText.text = "Ứng tiền";
				// Credit shows the remaining count from status in place of a price.
				valueText.text = "Còn " + shopitem.status + " lần";
			}
			else
			{
				// Unknown methods are shown upper-cased; method must not be null, since Equals is
				// called on it throughout Init.
				timeOrPaymentMethodText.text = shopitem.method.ToUpper();
			}
		}
		else
		{
			OneTime.gameObject.SetActive(false);
			// Example: an end 90 seconds ahead gives 90, a green background, and a first showOffer
			// tick at once; an end already past gives a negative value and hides the label and
			// time text.
			seconds = (int)(shopitem.end - DateTime.Now).TotalSeconds;
			if (seconds >= 0)
			{
				BGValue.SetSprite("nut_xanh 1");
				label.gameObject.SetActive(true);
				InvokeRepeating("showOffer", 0f, 1f);
			}
			else
			{
				label.gameObject.SetActive(false);
				timeOrPaymentMethodText.gameObject.SetActive(false);
			}
		}
		// A single ruby item picks its icon by exact VND price, and unlisted prices leave the
		// sprite unchanged; a single chip item picks by amount range.
		if (shopitem.items.Count == 1)
		{
			if (shopitem.items[0].itemId == 1)
			{
				switch (shopitem.priceVND)
				{
				case 1000:
					itemsprite.SetSprite("g_1");
					break;
				case 5000:
					itemsprite.SetSprite("g_1");
					break;
				case 10000:
					itemsprite.SetSprite("g_2");
					break;
				case 15000:
					itemsprite.SetSprite("g_2");
					break;
				case 20000:
					itemsprite.SetSprite("g_4");
					break;
				case 21000:
					itemsprite.SetSprite("g_4");
					break;
				case 30000:
					itemsprite.SetSprite("g_4");
					break;
				case 42000:
					itemsprite.SetSprite("g_7");
					break;
				case 50000:
					itemsprite.SetSprite("g_7");
					break;
				case 105000:
					itemsprite.SetSprite("g_8");
					break;
				case 100000:
					itemsprite.SetSprite("g_8");
					break;
				case 200000:
					itemsprite.SetSprite("g_9");
					break;
				case 420000:
					itemsprite.SetSprite("g_10");
					break;
				case 500000:
					itemsprite.SetSprite("g_10");
					break;
				case 1050000:
					itemsprite.SetSprite("g_10");
					break;
				case 1000000:
					itemsprite.SetSprite("g_10");
					break;
				case 2100000:
					itemsprite.SetSprite("g_10");
					break;
				}
			}
			else if (shopitem.items[0].itemId == 2)
			{
				// Example: 300000 chips is above 100000 and within 500000, so c_2; 25000000 is
				// within the upper bound of the c_9 range.
				if (shopitem.items[0].amount <= 100000L)
				{
					itemsprite.SetSprite("c_1");
				}
				else if (shopitem.items[0].amount > 100000L && shopitem.items[0].amount <= 500000L)
				{
					itemsprite.SetSprite("c_2");
				}
				else if (shopitem.items[0].amount > 500000L && shopitem.items[0].amount <= 1000000L)
				{
					itemsprite.SetSprite("c_5");
				}
				else if (shopitem.items[0].amount > 1000000L && shopitem.items[0].amount <= 2500000L)
				{
					itemsprite.SetSprite("c_7");
				}
				else if (shopitem.items[0].amount > 2500000L && shopitem.items[0].amount <= 5000000L)
				{
					itemsprite.SetSprite("c_8");
				}
				else if (shopitem.items[0].amount > 5000000L && shopitem.items[0].amount <= 25000000L)
				{
					itemsprite.SetSprite("c_9");
				}
				else if (shopitem.items[0].amount > 25000000L)
				{
					itemsprite.SetSprite("c_10");
				}
			}
		}
		else if (shopitem.items.Count > 1)
		{
			// Bundles use the ruby amount from the first or second entry only; if neither is id 1,
			// the sprite is left unchanged.
			if (shopitem.items[0].itemId == 1)
			{
				if (shopitem.items[0].amount <= 50000L)
				{
					itemsprite.SetSprite("8");
				}
				else if (shopitem.items[0].amount > 50000L && shopitem.items[0].amount <= 200000L)
				{
					itemsprite.SetSprite("9");
				}
				else if (shopitem.items[0].amount > 200000L)
				{
					itemsprite.SetSprite("10");
				}
			}
			else if (shopitem.items[1].itemId == 1)
			{
				if (shopitem.items[1].amount <= 50000L)
				{
					itemsprite.SetSprite("8");
				}
				else if (shopitem.items[1].amount > 50000L && shopitem.items[1].amount <= 200000L)
				{
					itemsprite.SetSprite("9");
				}
				else if (shopitem.items[1].amount > 200000L)
				{
					itemsprite.SetSprite("10");
				}
			}
		}
		if (shopId == SHOP_SURPRISE)
		{
			BGValue.SetSprite("nut_xanh 1");
		}
		// Sets which handler the click calls; "item" and unmatched methods leave the prefab's
		// existing method name.
		if (shopitem.method.Equals("smsplus"))
		{
			button.SendMessageOnClickMethodName = "requestShortcode";
		}
		else if (shopitem.method.Equals("sms"))
		{
			button.SendMessageOnClickMethodName = "requestShortcode";
		}
		else if (shopitem.method.Equals("card"))
		{
			button.SendMessageOnClickMethodName = "clickCardPayment";
		}
		else if (shopitem.method.Equals("iap"))
		{
			button.SendMessageOnClickMethodName = "clickIAPPayment";
		}
		else if (shopitem.method.Equals("bank"))
		{
			button.SendMessageOnClickMethodName = "clickBankPayment";
		}
		else if (!shopitem.method.Equals("item"))
		{
			if (shopitem.method.Equals("gem"))
			{
				button.SendMessageOnClickMethodName = "clickGoldPayment";
			}
			else if (shopitem.method.Equals("credit"))
			{
				BGValue.SetSprite("nut_xanh 1");
				button.SendMessageOnClickMethodName = "clickCreditRequest";
			}
			else if (shopitem.method.Equals("quest"))
			{
				// Quest tiles enable or grey out the button from status before they are wired to
				// receiveOffer.
				checkActive();
				button.SendMessageOnClickMethodName = "receiveOffer";
			}
		}
		// Points the message at this GameObject so the private handlers below receive the click.
		button.sendMessageTarget = base.gameObject;
	}

	/// <summary>
	/// If Native is not ready yet, the purchase waits in a coroutine that polls every frame, then
	/// buys with the same action and shopId.
	/// </summary>
	private void clickIAPPayment()
	{
		if (!Native.isInit)
		{
			base.StartCoroutine(waitToPurchase());
		}
		else
		{
			Native.purchase(shopitem.action, shopId);
		}
	}

	private IEnumerator waitToPurchase()
	{
		while (!Native.isInit)
		{
			yield return null;
		}
		Native.purchase(shopitem.action, shopId);
	}

	/// <summary>
	/// action must contain '@'; the part before the first '@' and the part after it go to
	/// MessageComposer as its two arguments.
	/// </summary>
	public void clickSMSPayment()
	{
		string text = shopitem.action;
		string[] array = text.Split('@');
		PluginAPI.Instance.MessageComposer(array[0], array[1]);
	}

	private void clickCardPayment()
	{
		Vector3 position = new Vector3(0f, 0f, 130f);
		// On the listed game screens the popup spawns at z 80 instead of 130.
		if (LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("MauBinhScreen"))
		{
			position = new Vector3(0f, 0f, 80f);
		}
		PopUpCard popUpCard = UnityEngine.Object.Instantiate(Resources.Load("popUpCard", typeof(PopUpCard)), position, Quaternion.identity) as PopUpCard;
		popUpCard.shopid = shopId;
	}

	private void clickBankPayment()
	{
		// Shows LockScene before asking ClientRequest for a bank link for the VND price.
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.requestURLBank(shopitem.priceVND, shopId);
	}

	private void clickItemPayment()
	{
	}

	private void clickGoldPayment()
	{
		// Shows LockScene, then sends the ruby price and shopId to ClientRequest.exchangeGem.
		LockScene.Instance.gameObject.SetActive(true);
		Debug.Log("gia tien= " + shopitem.priceGem);
		ClientRequest.exchangeGem(shopitem.priceGem, shopId);
	}

	private void clickCreditRequest()
	{
		ClientRequest.sendReditRequest();
	}

	private void requestShortcode()
	{
		// Only MCC 452 with MNC 01, 02 or 04 gets the direct confirm dialog; all other networks
		// get the SMS popup.
		if (Config.mcc.Equals("452"))
		{
			if (Config.mnc.Equals("01") || Config.mnc.Equals("02") || Config.mnc.Equals("04"))
			{
				sendSMSrequestCode();
				return;
			}
		}
		Vector3 position = new Vector3(0f, 0f, 130f);
		if (LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("MauBinhScreen"))
		{
			// On the listed game screens this popup uses z 58, not the 130 default.
			position = new Vector3(0f, 0f, 58f);
		}
		PopUpSMS popUpSMS = UnityEngine.Object.Instantiate(Resources.Load("popUpSMS", typeof(PopUpSMS)), position, Quaternion.identity) as PopUpSMS;
		popUpSMS.openSMSpopup(shopitem.priceVND, shopId, shopitem);
	}

	private void sendSMSrequestCode()
	{
		// The raw amount, not FormatGold, goes into the question; this GameObject and the name
		// "send" are handed to ThongBao with the buttons, matching the send method below.
		ThongBao.Instance.ShowInfo(string.Concat(new object[]
		{
			"Bạn có muốn mua ",
			shopitem.items[0].amount,
			" ",
			(shopitem.items[0].itemId != 1) ? "CHIP" : "RUBY",
			" với mức giá ",
			Config.FormatGold(shopitem.priceVND),
			" VNĐ?"
		}), "Mua", "Đóng", base.gameObject, ThongBao.Instance.gameObject, "send", "Ok");
	}

	private void send()
	{
		LockScene.Instance.gameObject.SetActive(true);
		LockScene.Instance.showInfoLoading("Đang thực hiện thanh toán.");
		// Maps the same three MNC codes checked in requestShortcode to carrier names; any other
		// code sends nothing but still closes the dialog.
		if (Config.mnc.Equals("01"))
		{
			ClientRequest.requestSMSMethodCode("mobifone", shopitem.priceVND, shopId);
		}
		else if (Config.mnc.Equals("02"))
		{
			ClientRequest.requestSMSMethodCode("vinaphone", shopitem.priceVND, shopId);
		}
		else if (Config.mnc.Equals("04"))
		{
			ClientRequest.requestSMSMethodCode("viettel", shopitem.priceVND, shopId);
		}
		ThongBao.Instance.Ok();
	}

	private void closeAll()
	{
		ThongBao.Instance.Ok();
	}

	private void receiveOffer()
	{
		ClientRequest.creditQuestCollect();
	}

	public void showOffer()
	{
		// The tick turns off when seconds reaches 0 or less after the decrement. So the display
		// shows values down to 1, then "Hết hạn" (at once for an offer ending now).
		if (seconds >= 0 && shopId != SHOP_QUICK)
		{
			timeOrPaymentMethodText.text = string.Empty + Config.formatTime(seconds);
			seconds--;
			if (seconds <= 0)
			{
				CancelInvoke("showOffer");
				timeOrPaymentMethodText.text = "Hết hạn";
			}
		}
	}

	private void checkActive()
	{
		Debug.Log("asdasdaeswd " + shopitem.status);
		// Status 0 switches off the button's BoxCollider so it cannot be clicked and greys the
		// background; any other status turns both back on, so the button needs a BoxCollider.
		if (shopitem.status == 0)
		{
			button.gameObject.GetComponent<BoxCollider>().enabled = false;
			BGValue.SetSprite("nut_xam");
		}
		else
		{
			button.gameObject.GetComponent<BoxCollider>().enabled = true;
			BGValue.SetSprite("nut_xanh 1");
		}
	}
}
