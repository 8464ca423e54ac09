/*
 * Pulses chamObj's scale between 0 and 1 while this object is enabled. TweenEffectStart and
 * TweenEffectEnd each run a 0.6 s linear tween and name the other as their oncomplete.
 */
using UnityEngine;

public class ItemXocDiaScript : MonoBehaviour {

	public tk2dSprite chamObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TweenEffectStart(){
		iTween.ValueTo (chamObj.gameObject,iTween.Hash ("time", 0.6f, "from", 0f, "to", 1f, "onupdate", "UpdateTweenEffect", "onupdatetarget", gameObject, "oncomplete", "TweenEffectEnd", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
	}

	public void TweenEffectEnd(){
		iTween.ValueTo (chamObj.gameObject,iTween.Hash ("time", 0.6f, "from", 1f, "to", 0f, "onupdate", "UpdateTweenEffect", "onupdatetarget", gameObject, "oncomplete", "TweenEffectStart", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
	}

	public void UpdateTweenEffect(float value){
		chamObj.transform.localScale = new Vector3 (value, value, value);
	}

	void OnEnable(){
		TweenEffectStart ();
	}

	void OnDisable(){
		// Stopping the tween on chamObj is what breaks the endless ping-pong.
		iTween.Stop (chamObj.gameObject);
	}
}
