using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The game guide opened from the game list: the titles, and the content of the one chosen (the
/// first at start).
/// </summary>
public class GuidePopup : MonoBehaviour {
	public static GuidePopup Instance;
	public tk2dTextMesh txtTitles;
	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtContent;

	List<Guide> listGuide = new List<Guide>();

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.sendGuide();
	}

	public void ReceiveListGuide(List<Guide> guides){
		listGuide = guides;
		string s = string.Empty;
		for(int i = 0; i < guides.Count; i++) s += (i + 1) + ". " + guides[i].title + "\n";
		txtTitles.text = s;
		if(guides.Count > 0) ShowGuide(1);
	}

	public void ShowGuide(int index){
		txtTitle.text = listGuide[index - 1].title;
		txtContent.text = listGuide[index - 1].content;
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
