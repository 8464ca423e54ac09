/*
 * Plays an entrance effect each time the object is enabled. Child text meshes and sprites drop to
 * half opacity, then a coroutine fades them back to full while iTween can grow the object from
 * half size. Children on an object named "LockScene" are left untouched. OnDisable stops the tween
 * and coroutine and restores the scale captured in Awake, so a later enable starts from the
 * authored size even if the last run was cut short.
 */
using UnityEngine;
using System.Collections;

public class TextEffect : MonoBehaviour {
	Vector3 firstScale;
	public bool hasScale = true;
	void Awake(){
		firstScale = transform.localScale;
	}
	
	void OnEnable () {
		tk2dTextMesh[] textMeshes = gameObject.GetComponentsInChildren<tk2dTextMesh>();			
		tk2dSprite[] sprites = gameObject.GetComponentsInChildren<tk2dSprite>();
		for(int i=0; i<textMeshes.Length; i++)
			textMeshes[i].color = new Color(textMeshes[i].color.r, textMeshes[i].color.g, textMeshes[i].color.b, 0.5f);
		for(int i=0; i<sprites.Length; i++)
		{
			if(sprites[i].gameObject.name.Equals("LockScene"))
				continue;
			sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, 0.5f);
		}
		// Stopping by name only affects coroutines started by name, as the next line does. The
		// value 0.5 reaches the coroutine as its scale argument.
		StopCoroutine("SetScaleAndTransparent");
		StartCoroutine("SetScaleAndTransparent" , 0.5f);
	}
	
	void OnDisable () {
		iTween.Stop(gameObject);
		StopAllCoroutines();
		gameObject.transform.localScale = firstScale;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator SetScaleAndTransparent(float scale)
	{
		yield return null;
		float timeRun = 1.15f; 
		// ScaleFrom animates from a local scale of 0.5 on x and y back to the current scale over
		// timeRun. It relies on OnDisable having restored firstScale.
		if(hasScale)
			iTween.ScaleFrom(gameObject, iTween.Hash("x", scale, "y", scale, "time", timeRun, "easeType", iTween.EaseType.easeOutElastic));
		float timeInit = Time.time;
		float alpha = 0.5f;
	
		tk2dTextMesh[] textMeshes = gameObject.GetComponentsInChildren<tk2dTextMesh>();			
		tk2dSprite[] sprites = gameObject.GetComponentsInChildren<tk2dSprite>();
		while(Time.time < timeInit + timeRun){
			alpha += Time.deltaTime / timeRun;
					
			for(int i=0; i<textMeshes.Length; i++)
				textMeshes[i].color = new Color(textMeshes[i].color.r, textMeshes[i].color.g, textMeshes[i].color.b, alpha);
			for(int i=0; i<sprites.Length; i++)
			{
				if(sprites[i].gameObject.name.Equals("LockScene"))
					continue;
				sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, alpha);
			}
			yield return null;
		}
		// Alpha is set to exactly 1 at the end, whatever value the per-frame steps left.
		for(int i=0; i<textMeshes.Length; i++)
			textMeshes[i].color = new Color(textMeshes[i].color.r, textMeshes[i].color.g, textMeshes[i].color.b, 1);
		for(int i=0; i<sprites.Length; i++)
		{
			if(sprites[i].gameObject.name.Equals("LockScene"))
				continue;
			sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, 1);
		}
	}

}
