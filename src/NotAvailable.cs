using UnityEngine;

using SimpleJSON;

public class NotAvailable : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowNotAvailable() {
		
		// The message text comes from the "NotAvailable" language key.
		Toat.Instance.ShowToat (LanguageManager.GetText ("NotAvailable"));
	}
}
