/*
 * Runs the guest name screen: Awake loads the language file and makes this the instance Instance
 * returns, Start splits the localized name list on '@' and fills the input with a random name, and
 * creatName sends a non-empty typed name after showing the lock overlay.
 */
using UnityEngine;

public class InputNameGuest : MonoBehaviour {
	public tk2dUITextInput textNameInput;
	private string[] randomNameArray;
	private static InputNameGuest instance = null;
	
	public static InputNameGuest Instance
	{
		get { return instance; }
	}

	void Awake ()
	{
		LanguageManager.LoadLanguageFile(Config.language);
		// Any earlier instance's object is destroyed, so Instance points at the newest screen.
		if (instance != null)
			Destroy (instance.gameObject);
		instance = this;    	
	}
	// Use this for initialization
	void Start () {
		randomNameArray=LanguageManager.GetText("randomName").Split('@');
		randomName();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void back(){
		gameObject.SetActive(false);
	}

	public void creatName(){
		if(textNameInput.Text.Equals(string.Empty)){
			Toat.Instance.ShowToat2(LanguageManager.GetText("creatNameError"));
			return;
		}
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.SendNewName(Config.megaUserId,textNameInput.Text);
	}

	public void randomName(){
		// The integer Random.Range excludes its upper bound, so one to three words are picked, and
		// repeats are possible; picks "A" then "B" build "A B ".
		int randomNameCount=Random.Range(1,4);
		int randomElement;
		string name=string.Empty;
		for(int i=0;i<randomNameCount;i++){
			randomElement=Random.Range(0,randomNameArray.Length);
			name+=randomNameArray[randomElement]+" ";
		}
		// Removes the space added after the last word, so "A B " becomes "A B".
		name=name.Substring(0,name.Length-1);
		textNameInput.Text=name;
	}
}
