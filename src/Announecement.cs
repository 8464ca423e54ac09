using UnityEngine;

/// <summary>
/// The scrolling announcement line: each text of Config.listAnnounecements crosses the screen
/// once, in order; texts added later follow.
/// </summary>
public class Announecement : MonoBehaviour {
	public static Announecement Instance;
	public tk2dTextMesh label;
	int index;
	bool running;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	public void StartAnnounecement(){
		if(!running) ShowNext();
	}

	void ShowNext(){
		running = index < Config.listAnnounecements.Count;
		if(running){
			label.text = Config.listAnnounecements[index++];
			label.transform.position = new Vector3(600, label.transform.position.y, 0);
			iTween.MoveTo(label.gameObject, iTween.Hash("x", -600, "time", 10f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "ShowNext"));
		}else{
			label.text = string.Empty;
		}
	}
}
