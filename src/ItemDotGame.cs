using UnityEngine;

public class ItemDotGame : MonoBehaviour {

	public tk2dSprite dot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The active page shows the "cham_vang" sprite and the others "cham_do".
	/// </summary>
	public void SetDotActive(bool isActive){
		if(isActive){
			dot.SetSprite("cham_vang");
		}else{
			dot.SetSprite("cham_do");
		}
	}
}
