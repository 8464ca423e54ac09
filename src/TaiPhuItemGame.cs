/*
 * Shows one ShopItem on three text meshes (name, action text and gem price) and keeps the item in
 * taiPhuItem.
 */
using UnityEngine;
using tofu.god.model;

public class TaiPhuItemGame : MonoBehaviour {
    public ShopItem taiPhuItem;
    public tk2dTextMesh nameLabel, infoLabel, gemLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetVipItem(ShopItem _taiPhuItem)
    {
        taiPhuItem = _taiPhuItem;
        nameLabel.text = taiPhuItem.name;
        infoLabel.text = taiPhuItem.action;
        Debug.Log(taiPhuItem.action);
        // Adding an empty string turns the gem price into the text the label needs.
        gemLabel.text = taiPhuItem.priceGem + "";
    }
    void BuyVip() 
    { 
      
    }
}
