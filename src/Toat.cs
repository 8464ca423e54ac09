using UnityEngine;

/// <summary>
/// A short message shown for a moment and then hidden.
/// </summary>
public class Toat : MonoBehaviour {
	public tk2dTextMesh txtToat;

	private static Toat instance;
	public static Toat Instance { get { return instance; } }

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

	public void ShowToat2 (string text) {
		ShowToat(text);
	}

	void Hide () {
		txtToat.gameObject.SetActive(false);
	}
}
