using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// Persistent holder of the downloadable art bundles (mission icons, item icons): checkVersionBundle
/// asks the server for the bundle list, and each listed bundle is downloaded and opened (a failed
/// download is logged; what it gives is opened all the same).
/// </summary>
public class LoadAssetFromAssetBundle : MonoBehaviour {

	public static LoadAssetFromAssetBundle Instance;
	public AssetBundle bundleMission;
	public AssetBundle bundleItem;

	void Awake () {
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void checkVersionBundle(){
		ClientRequest.SendGetBundleInfo();
	}

	public void receiveBundleInfo(List<BundleFile> listFile){
		for(int i = 0; i < listFile.Count; i++){
			StartCoroutine(LoadBundle(listFile[i]));
		}
	}

	IEnumerator LoadBundle(BundleFile file){
		WWW www = new WWW(file.url);
		yield return www;
		if(www.error != null) Debug.LogError("loi tai bundle " + file.name + ": " + www.error);
		AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(www.bytes);
		if(file.name.Equals("mission")) bundleMission = bundle;
		else if(file.name.Equals("item")) bundleItem = bundle;
	}

	/// <summary>
	/// Reached on the network thread with the raw body of the event-bundle answer.
	/// </summary>
	public void getCheckBundleEvent(byte[] body){
		Debug.Log("bundle event " + body.Length);
	}
}
