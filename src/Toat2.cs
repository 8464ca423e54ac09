/// <summary>
/// The short message used on the card table screens: shown for a moment and then hidden, like
/// Toat's, with its own Instance.
/// </summary>
public class Toat2 : Toat {
	private static Toat2 instance;
	public static new Toat2 Instance { get { return instance; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
		txtToat.gameObject.SetActive(false);
	}
}
