using System.Collections;
using System.Collections.Generic;
using tofu.god.model;
using UnityEngine;

/// <summary>
/// Quick top-up at a table: asks for the quick shop and shows its tiles. While the user is short of
/// money a countdown runs; closing then (or the countdown ending) cancels the quick shop.
/// </summary>
public class QuickPaymentPopUp : MonoBehaviour
{
	public static QuickPaymentPopUp Instance;
	public tk2dTextMesh info;
	public tk2dTextMesh txtCountDown;
	public Transform listItem;
	public bool isNotEnoughMoney;
	public bool isCountDown;
	public int countDownSeconds = 14;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		ClientRequest.requestQuickShop();
		if (isCountDown)
		{
			RunCountDown();
		}
	}

	public void Init(List<ShopItem> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			ShopItemPrefab item = Instantiate(Resources.Load("ShopItemPrefab", typeof(ShopItemPrefab))) as ShopItemPrefab;
			item.transform.parent = listItem;
			item.transform.localPosition = new Vector3(-220f + 220f * i, 0f, 0f);
			item.Init(list[i], ShopItemPrefab.SHOP_QUICK);
		}
	}

	public void RunCountDown()
	{
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	IEnumerator CountDown()
	{
		for (int i = countDownSeconds; i > 0; i--)
		{
			txtCountDown.text = i + "";
			yield return new WaitForSeconds(1f);
		}
		Close();
	}

	public void Close()
	{
		if (isNotEnoughMoney)
		{
			ClientRequest.cancelQuickShop();
		}
		Destroy(gameObject);
	}
}
