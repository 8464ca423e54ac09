using System.Collections.Generic;
using tofu.god.model;
using UnityEngine;

/// <summary>
/// The shop scene: each tab asks the server for its list and the answer fills the tiles; the gift
/// code tab shows the user's own code and sends a code typed in.
/// </summary>
public class SwitchGemScreen : MonoBehaviour
{
	public static SwitchGemScreen Instance;
	public tk2dTextMesh goldvl, gemvl;
	public tk2dTextMesh txtTaiPhu;
	public tk2dTextMesh txtMyGiftCode;
	public tk2dUITextInput giftCodeInput;
	public GameObject giftCodePanel;
	public Transform listItem;
	public bool isUpdated = true;
	Balance balance;
	List<GameObject> items = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateGold();
		// A mission going to the shop names its tab: 2 chips, otherwise rubies.
		if (Config.shopType == 2)
		{
			TabChip();
		}
		else
		{
			TabGem();
		}
		Config.shopType = 0;
	}

	/// <summary>
	/// A VIP bought clears isUpdated, and a balance message replaces Config.balance: either shows
	/// the balance again; a new balance also ends the wait of an exchange.
	/// </summary>
	void Update()
	{
		if (balance != Config.balance)
		{
			LockScene.Instance.gameObject.SetActive(false);
			UpdateGold();
		}
		else if (!isUpdated)
		{
			UpdateGold();
		}
	}

	public void UpdateGold()
	{
		isUpdated = true;
		balance = Config.balance;
		goldvl.text = Config.FormatGold(balance.gold);
		gemvl.text = Config.FormatGold(balance.gem);
	}

	void ShowTab(bool isGiftCode)
	{
		foreach (GameObject item in items) Destroy(item);
		items.Clear();
		txtTaiPhu.text = string.Empty;
		giftCodePanel.SetActive(isGiftCode);
		txtMyGiftCode.gameObject.SetActive(isGiftCode);
	}

	void TabGem()
	{
		ShowTab(false);
		ClientRequest.requestShopGem(Payment.TYPE_DEFAULT);
	}

	void TabChip()
	{
		ShowTab(false);
		ClientRequest.requestShopChip(Payment.TYPE_DEFAULT);
	}

	void TabVip()
	{
		ShowTab(false);
		ClientRequest.requestShopVip();
	}

	void TabTaiPhu()
	{
		ShowTab(false);
		ClientRequest.requestShopTaiPhu();
	}

	void TabGiftCode()
	{
		ShowTab(true);
		ClientRequest.requestMyGiftCode();
	}

	/// <summary>
	/// Tiles sit four to a row.
	/// </summary>
	T AddItem<T>(string prefab) where T : Component
	{
		T item = Instantiate(Resources.Load(prefab, typeof(T))) as T;
		item.transform.parent = listItem;
		item.transform.localPosition = new Vector3(-330f + 220f * (items.Count % 4), -260f * (items.Count / 4), 0f);
		items.Add(item.gameObject);
		return item;
	}

	public void InitShopGem(List<ShopItem> list)
	{
		foreach (ShopItem shopItem in list) AddItem<ShopItemPrefab>("ShopItemPrefab").Init(shopItem, ShopItemPrefab.SHOP_NORMAL_GEM);
	}

	public void InitShopGold(List<ShopItem> list)
	{
		foreach (ShopItem shopItem in list) AddItem<ShopItemPrefab>("ShopItemPrefab").Init(shopItem, ShopItemPrefab.SHOP_NORMAL_CHIP);
	}

	public void InitShopVip(List<ShopItem> list)
	{
		foreach (ShopItem shopItem in list) AddItem<VipItemGame>("VipItemGame").SetVipItem(shopItem);
	}

	public void InitShopTaiPhu(int needVND, string title, List<ShopItem> list)
	{
		txtTaiPhu.text = title + ": " + Config.FormatGold(needVND) + " VND";
		foreach (ShopItem shopItem in list) AddItem<TaiPhuItemGame>("TaiPhuItemGame").SetVipItem(shopItem);
	}

	public void InitGiftCodeTab(string myGiftCode)
	{
		txtMyGiftCode.text = myGiftCode;
	}

	void SendGiftCode()
	{
		ClientRequest.sendGiftCode(giftCodeInput.Text);
	}

	/// <summary>
	/// 1 takes the code (the gift and the new balance follow); anything else refuses it.
	/// </summary>
	public void receiveResult(int result)
	{
		if (result == 1)
		{
			giftCodeInput.Text = string.Empty;
		}
		else
		{
			ThongBao.Instance.ShowInfo("Mã quà tặng không hợp lệ.");
		}
	}

	void Back()
	{
		LockScene.Instance.LoadLevelBack();
	}
}
