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
		// Shows an_do for a result of 2 or more and an_xam for anything lower.
		if(matchResult>=2){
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
