/*
 * Shows an offer's name and description and lays out one ShopItemPrefab tile per item as a child
 * of the popup. Close plays the close sound and slides the popup up. When the move ends, iTween
 * calls CloseEnd, which destroys the popup. Instance stays set from Awake until destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The special offer: its name, description and one ShopItemPrefab tile (offer tab) per item.
/// </summary>
public class SpecialOfferPopup : MonoBehaviour {
	public static SpecialOfferPopup Instance;
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh descriptionLabel;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	public void Init(Offer offer, List<ShopItem> items){
		nameLabel.text = offer.name;
		descriptionLabel.text = offer.description;
		for(int i = 0; i < items.Count; i++){
			ShopItemPrefab tile = Instantiate(Resources.Load("ShopItemPrefab", typeof(ShopItemPrefab))) as ShopItemPrefab;
			tile.transform.parent = transform;
			// Tiles start at x = -200 and step 200 to the right, so three items sit at -200, 0 and
			// 200.
			tile.transform.localPosition = new Vector3(-200 + 200 * i, 0, 0);
			tile.Init(items[i], ShopItemPrefab.SHOP_OFFER);
		}
	}

	public void Close(){
		SoundManager.Instance.close();
		// Moves y to 1000 over 0.3 s with ease-in. The popup exists until the move completes and
		// CloseEnd runs.
		iTween.MoveTo(gameObject, iTween.Hash("y", 1000, "time", 0.3f, "easeType", iTween.EaseType.easeInQuad, "oncompletetarget", gameObject, "oncomplete", "CloseEnd"));
	}

	public void CloseEnd(){
		Destroy(gameObject);
	}
}
