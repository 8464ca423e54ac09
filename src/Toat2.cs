using UnityEngine;

/// <summary>
/// The short message used on the card table screens: shown for a moment and then hidden.
/// </summary>
public class Toat2 : MonoBehaviour {
	public tk2dTextMesh txtToat;

	private static Toat2 instance;
	public static Toat2 Instance { get { return instance; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
		txtToat.gameObject.SetActive(false);
	}

	public void ShowToat (string text) {
		CancelInvoke("Hide");
		txtToat.text = text;
		txtToat.gameObject.SetActive(true);
		Invoke("Hide", 2f);
	}

	void Hide () {
		txtToat.gameObject.SetActive(false);
	}
}
