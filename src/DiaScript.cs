/*
 * Runs a two-phase bowl animation with iTween, each step chaining to the next through the named
 * oncomplete callbacks that iTween sends back to this GameObject. StartXocDia scales up and shakes
 * while a clip plays. ShakeFinished scales back down and tells XocDiaScreen.Instance the shake is
 * over. SetStartResult sets the result items' faces and scatters them. It then scales up, lifts
 * upObj away with a second clip, scales down, notifies XocDiaScreen and moves upObj back five
 * seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiaScript : MonoBehaviour {

	public AudioClip lacdia;
	public AudioClip moBat;

	public GameObject diaObj;

	public tk2dSprite upObj;

	public List<XocDiaItemChanLe> listResults;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartXocDia(){
		ScaleUp ();
	}


	public void ScaleUp(){
		// The tween is registered on diaObj so iTween.Stop(diaObj) can cancel it, but ValueUpdate
		// applies each value to this object's own scale.
		iTween.ValueTo (diaObj, iTween.Hash ("from", 1f, "to", 1.2f, "time", 0.75f, "oncomplete", "ScaleUpFinished", "onupdate", "ValueUpdate", "oncompletetarget", gameObject, "onupdatetarget", gameObject ));
	}

	public void ScaleUpFinished(){
		ShakeDia ();
	}

	public void ShakeDia(){
		Invoke ("SoundLacDia", 0.2f);
		// The clip is scheduled for 0.2 s, before the shake's 0.5 s delay ends. No oncomplete is
		// set, so the chain continues only through ShakeFinished.
		iTween.ShakePosition (diaObj, iTween.Hash ("x", 50f, "y", 50f, "time", 5f, "delay", 0.5f));
	}

	public void SoundLacDia(){
		audio.PlayOneShot (lacdia, Config.sound);
	}

	public void SoundMoBat(){
		audio.PlayOneShot (moBat, Config.sound);
	}

	public void ShakeFinished(){
		// Snaps scale to 1.2, matching ScaleDown's start value, and sets a fixed local position
		// before stopping any tween still on diaObj.
		transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		transform.localPosition = new Vector3 (0, 96, 550);
		iTween.Stop (diaObj);
		ScaleDown ();
	}

	public void ValueUpdate(float value){
		transform.localScale = new Vector3 (value, value, value);
	}

	public void ScaleDown(){
		iTween.ValueTo (diaObj, iTween.Hash ("from", 1.2f, "to", 1f, "time", 0.75f, "oncomplete", "ScaleDownFinished", "onupdate", "ValueUpdate", "oncompletetarget", gameObject, "onupdatetarget", gameObject));
	}

	public void ScaleDownFinished(){
		Debug.Log ("ScaleDownFinished");
		if(XocDiaScreen.Instance != null){
			XocDiaScreen.Instance.ShakeDiaFinished();	
		}
	}

	/// <summary>
	/// When listResults holds four items, matchResult of them get SetDoTrangTo(true): 4 sets all, 3
	/// all but one random index, 2 all but two, 1 just one and 0 none. Other values leave the items
	/// unchanged but still reposition them and start the reveal.
	/// </summary>
	public void SetStartResult(int matchResult){
		if (matchResult == 4) {
			for(int i=0;i<listResults.Count;i++){
				listResults[i].SetDoTrangTo(true);
			}
		} else if (matchResult == 3) {
			int indexDoTrang =Random.Range(0,4);
			for(int i=0;i<listResults.Count;i++){
				if(i==indexDoTrang){
					listResults[i].SetDoTrangTo(false);
				}else{
					listResults[i].SetDoTrangTo(true);
				}
			}
		} else if (matchResult == 2) {
			int indexDoTrang_1 =Random.Range(0,4);
			int indexDoTrang_2 =Random.Range(0,4);
			// Keeps the two indices distinct. Example: both draws give 3, so the second becomes 4
			// and wraps to 0, leaving items 0 and 3 false.
			if(indexDoTrang_2 == indexDoTrang_1){
				indexDoTrang_2 = indexDoTrang_1 + 1;
				if(indexDoTrang_2 == 4){
					indexDoTrang_2 = 0;
				}
			}
			for(int i=0;i<listResults.Count;i++){
				if(i==indexDoTrang_1 || i==indexDoTrang_2){
					listResults[i].SetDoTrangTo(false);
				}else{
					listResults[i].SetDoTrangTo(true);
				}
			}
		}else if (matchResult == 1) {
			int indexDoTrang =Random.Range(0,4);
			for(int i=0;i<listResults.Count;i++){
				if(i==indexDoTrang){
					listResults[i].SetDoTrangTo(true);
				}else{
					listResults[i].SetDoTrangTo(false);
				}
			}
		} else if (matchResult == 0) {
			for(int i=0;i<listResults.Count;i++){
				listResults[i].SetDoTrangTo(false);
			}
		}
		ResetPosition ();
		MoDia ();
	}

	/// <summary>
	/// Lays the items out in a 2×2 grid: odd indices go right and indices 2 and up go up. Items 0–3
	/// centre on (-15,-15), (15,-15), (-15,15) and (15,15), each jittered by up to ±10 per axis, at
	/// z -1.
	/// </summary>
	public void ResetPosition(){
		for(int i=0;i<listResults.Count;i++){
			float randomX = Random.Range (-10f,10f);
			float randomY = Random.Range (-10f,10f);
			int offsetX = -15;
			if(i%2 == 1){
				offsetX = 15;
			}
			int offsetY = -15;
			if(i>=2){
				offsetY = 15;
			}
			listResults[i].gameObject.transform.localPosition = new Vector3(offsetX+randomX,offsetY+randomY,-1f);
		}
	}

	public void MoDia(){
		MoDiaScaleUp ();
	}

	public void MoDiaScaleUp(){
		iTween.ValueTo (diaObj, iTween.Hash ("from", 1f, "to", 1.2f, "time", 0.5f, "oncomplete", "MoDiaScaleUpFinished", "onupdate", "ValueUpdate", "oncompletetarget", gameObject, "onupdatetarget", gameObject));
	}

	public void MoDiaScaleUpFinished(){
		MoveDiaOut ();
	}

	public void MoveDiaOut(){
		SoundMoBat ();
		iTween.MoveTo (upObj.gameObject, iTween.Hash ("y", 500f, "z", -2, "time", 0.5f, "delay", 0.25f, "oncomplete", "MoDiaOutFinished", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear, "islocal", true));
	}
	
	public void MoDiaOutFinished(){
		MoDiaScaleDown ();
	}

	public void MoDiaScaleDown(){
		// The 1 s delay keeps the uncovered result visible before the bowl shrinks.
		iTween.ValueTo (diaObj, iTween.Hash ("from", 1.2f, "to", 1f, "time", 0.5f,"delay", 1f, "oncomplete", "MoDiaScaleDownFinished", "onupdate", "ValueUpdate", "oncompletetarget", gameObject, "onupdatetarget", gameObject));
	}
	
	public void MoDiaScaleDownFinished(){
		// MoDiaIn is queued before the screen is notified, so it runs 5 s after this point.
		Invoke ("MoDiaIn", 5f);
		XocDiaScreen.Instance.MoDiaFinished ();
	}

	public void MoDiaIn(){
		iTween.MoveTo (upObj.gameObject, iTween.Hash ("y", 0f, "z", -2, "time", 0.5f, "oncomplete", "MoveDiaOutFinished", "oncompletetarget", gameObject, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	public void ResetDia(){
		upObj.gameObject.transform.localPosition = new Vector3 (0, 0, -2f);
	}
}
