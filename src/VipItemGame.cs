/*
 * Fills three text meshes with a ShopItem's name, action and gem price; BuyVip passes the item's
 * method value to ClientRequest.BuyVip.
 */
using UnityEngine;
using tofu.god.model;

public class VipItemGame : MonoBehaviour {

    public ShopItem vipItem;
    public tk2dTextMesh nameLabel, infoLabel, gemLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetVipItem(ShopItem _vipItem)
    {
        vipItem = _vipItem;
        nameLabel.text = vipItem.name;
        infoLabel.text = vipItem.action;
        gemLabel.text = vipItem.priceGem + "¶";
    }
    void BuyVip() {
        ClientRequest.BuyVip(vipItem.method);
    }
}
