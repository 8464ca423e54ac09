/*
 * Staggers three pulsing items on enable: item1 at once, item2 after 0.15 s and item3 after 0.3 s.
 * OnDisable cancels the pending calls and hides all three, which also stops their tweens.
 */
using UnityEngine;

public class XocDiaLoadTest : MonoBehaviour {

	public ItemXocDiaScript item1;
	public ItemXocDiaScript item2;
	public ItemXocDiaScript item3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		item1.gameObject.SetActive (true);
		Invoke ("Test2", 0.15f);
		Invoke ("Test3",0.3f);
	}
	
	void OnDisable(){
		CancelInvoke ("Test2");
		CancelInvoke ("Test3");
		item1.gameObject.SetActive (false);
		item2.gameObject.SetActive (false);
		item3.gameObject.SetActive (false);
	}

	public void Test2(){
		item2.gameObject.SetActive (true);
	}
	
	public void Test3(){
		item3.gameObject.SetActive (true);
	}
}
