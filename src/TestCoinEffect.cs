/*
 * Spawns numcoin copies of a coin object at startPos, bursts each one to a random point within
 * range, then flies it to an end point picked by the current screen name and destroys it. iTween's
 * completion callbacks chain explore, moveto and DestroyCoin by method name, passing the coin
 * along in a Hashtable, so renaming those methods breaks the chain. A coroutine runs alongside to
 * play a sound and, on the gem-switch screen, refresh the gold display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestCoinEffect : MonoBehaviour {

	public GameObject coin;
	public float range;
	public int numcoin;
	private List<GameObject> listCoin = new List<GameObject>();
	public Vector3 startPos,endPos;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void StartCoin()
    {
		// Started before the coins spawn, so the sound plays 0.1 s and the refresh runs 1 s after
		// the call.
		StartCoroutine(SetSwitchGemScreen());
		// List Screen
		if (LockScene.currentScreen.Equals("ListGameScreen")) {
			endPos = new Vector3 (-104, -272, 100);
		}
		//Switch Screen
		else if (LockScene.currentScreen.Equals("SwitchGemScreen")) {
			if (gameObject.name.Equals("effect coin")) {
				// The target moves 14 units left per character of the shown gold text; for
				// example, a 5-character value gives x = 300 - 70 = 230.
				endPos = new Vector3 (300 - 14*SwitchGemScreen.Instance.goldvl.text.Length, -272, 100);
			} else if (gameObject.name.Equals("effect gem")) {
				endPos = new Vector3 (492.2f - 14*SwitchGemScreen.Instance.gemvl.text.Length, -272, 100);
			}
		}
		//	TLMN Screen;
		else if (LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen")) {
			endPos = new Vector3 ((-391), (-265.7f), 100);
		}
		else if (LockScene.currentScreen.Equals("MauBinhScreen")) {
			endPos = new Vector3 (-101, -254, 100);
		}

		createListCoin (numcoin);
		for (int i = 0; i < listCoin.Count; i++) {
			explore (listCoin [i], range,i);
		}
		
	}

	IEnumerator SetSwitchGemScreen()
	{
		yield return new WaitForSeconds (0.1f);
		SoundManager.Instance.nhanchip ();
		yield return new WaitForSeconds (0.9f);
		if (LockScene.currentScreen.Equals ("SwitchGemScreen")) {
			SwitchGemScreen.Instance.UpdateGold ();
		}
	}
	
	private void createListCoin(int num){
		// Clearing drops only the references; the earlier coins remove themselves through
		// DestroyCoin.
		listCoin.Clear ();
		for (int i = 0; i < num; i++) {
			GameObject clone = Instantiate (coin) as GameObject;
			clone.SetActive(true);
			clone.transform.position = startPos;
			listCoin.Add(clone);
		}
	}
	private void explore(GameObject target,float range,int delay){
		float x = Random.Range (-range, range);
		// x and y lie on a circle of radius range, and y1 is drawn within ±y, so the offset stays
		// inside the disc; for example, range 50 and x 30 give y 40, with y1 in -40..40.
		float y = Mathf.Sqrt (range * range - x * x);
		float y1 = Random.Range (-y, y);
		Hashtable hash = new Hashtable ();
		hash.Add ("GameObject",target);
		hash.Add ("delay",delay);
		// Each coin's start is staggered by 0.01 s per index, so the coin at index 9 waits 0.09 s.
		iTween.MoveTo (target, iTween.Hash ("x", startPos.x + x,"y",startPos.y + y1,"time",.2f
		                                    ,"delay",0.01f*delay,"oncomplete","moveto"
			,"oncompletetarget",gameObject,"oncompleteparams",hash,"easeType",iTween.EaseType.easeOutQuad));
	}
	
	private void moveto(object ht){
		Hashtable hash = ht as Hashtable;
		GameObject target = hash["GameObject"] as GameObject;
		// The ±10 jitter on x and y spreads the coins around endPos instead of stacking them on
		// one point.
		Vector3 end = new Vector3 (Random.Range (endPos.x-10, endPos.x+10), Random.Range (endPos.y-10, endPos.y+10), endPos.z);
		iTween.MoveTo (target, iTween.Hash ("position", end, "time", .5f, "easeType", iTween.EaseType.easeInSine
		                                    ,"oncomplete","DestroyCoin","oncompletetarget",gameObject,"oncompleteparams",hash));
		
	}
	
	public void DestroyCoin(object ht){
		Hashtable hash = ht as Hashtable;
		Destroy (hash ["GameObject"] as GameObject);
	}
}
