/*
 * Stands for one tile in the game list: touching it passes its name to ListGameScreen, and
 * SetGameScale resizes the child object and moves it.
 */
using UnityEngine;
using tofu.god;
using tofu.god.model;

public class ItemGame : MonoBehaviour {
	public string name;
	public GameObject itemGameObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGameScale(float _scale){
		itemGameObject.transform.localScale=new Vector3(_scale,_scale,1);
		// y falls 200 units per unit of scale lost: scale 1 gives -208, and scale 0.8 gives
		// -208-40 = -248.
		float y=-208-50*(1-_scale)*4;
		itemGameObject.transform.localPosition=new Vector3(164,y,-1);
	}

	public void TouchPlayGame(){
		ListGameScreen.Instance.TouchPlayItemGame(name);
	}


}
