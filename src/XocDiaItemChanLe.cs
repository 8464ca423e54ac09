using UnityEngine;

public class XocDiaItemChanLe : MonoBehaviour {

	public tk2dSprite item;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetResult(int matchResult){
		if (!gameObject.activeSelf) {
				gameObject.SetActive(true);			
		}
		// matchResult is the red coins of a throw: an_do for chẵn (even), an_xam for lẻ (odd).
		if(matchResult%2==0){
			item.SetSprite("an_do");
		}else{
			item.SetSprite("an_xam");
		}
	}

	public void SetDoTrang(bool isDo){
		if(isDo){
			item.SetSprite("an_do");
		}else{
			item.SetSprite("an_xam");
		}
	}

	/// <summary>
	/// Uses the large coin sprites; true gives cham2_to.
	/// </summary>
	public void SetDoTrangTo(bool isDo){
		if(isDo){
			item.SetSprite("cham2_to");
		}else{
			item.SetSprite("cham1_to");
		}
	}
}
