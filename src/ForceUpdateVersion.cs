using UnityEngine;

public class ForceUpdateVersion : MonoBehaviour {
	public tk2dTextMesh txtInfo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void gotoUpdate(){
		Application.OpenURL (Config.linkUpdateUrl);
	}

	/// <summary>
	/// Concatenating with an empty string shows null as blank text instead of passing null to the
	/// mesh.
	/// </summary>
	public void showUpdate(string messFU){
		txtInfo.text=""+messFU;
	}
}
