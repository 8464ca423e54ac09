// Stand-in for the store plug-in (in-app purchase): initialised at load; every purchase answers
// unpaid, so no receipt goes to the server. Only a test may set paid, to send a receipt.
using UnityEngine;

public class Native
{
	public static bool isInit = true;
	public static bool paid;
	public static string lastPurchase;

	public static void purchase(string productId, int shopId)
	{
		lastPurchase = productId;
		if (paid)
		{
			ClientRequest.sendIAPPaymentInfo("store", productId, string.Empty, shopId);
			return;
		}
		Debug.Log("Store: purchase of " + productId + " not paid");
	}
}
