using UnityEngine;

/// <summary>
/// The input-blocking overlay shown while a request is running; it carries the loading spinner.
/// It also loads scenes and remembers the current and the previous scene name.
/// </summary>
public class LockScene : MonoBehaviour {
	public static string currentScreen = string.Empty;
	public static int reconnectCount = 0;

	public tk2dSprite background;
	public LoadingScript loading;
	public tk2dTextMesh txtInfo;

	private string previousScreen = string.Empty;

	private static LockScene instance;
	public static LockScene Instance { get { return instance; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDisable () {
		txtInfo.text = string.Empty;
	}

	public void LoadLevel (string screen) {
		previousScreen = currentScreen;
		currentScreen = screen;
		background.color = new Color(0, 0, 0, 0.5f);
		Application.LoadLevel(screen);
	}

	public void LoadLevelBack () {
		LoadLevel(previousScreen);
	}

	// Called from the network thread when the user signs in again (after a reconnect).
	public void ReloadLevel () {
		ThreadControl.QueueOnMainThread(delegate {
			gameObject.SetActive(false);
			Application.LoadLevel(currentScreen);
		});
	}

	// A table screen keeps the overlay see-through.
	public void SetTransparent () {
		background.color = new Color(0, 0, 0, 0);
	}

	public void showInfoLoading (string info) {
		txtInfo.text = info;
	}
}
