/*
 * Animates an EnergyBar while the object is enabled. Every 0.01 seconds indexLoading steps by one,
 * sweeping between 0 and 100. At each end the object turns 180 degrees about Y.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {

	public EnergyBar startAutoBar;
	public int indexLoading;

	private bool isRight = true;

	// Use this for initialization
	void Start () {
		startAutoBar.ValueF = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable(){
		startAutoBar.ValueF = 0;
		indexLoading = 0;
		CancelInvoke("updateLoading");
	}

	void OnEnable(){
		startAutoBar.ValueF = 0;
		indexLoading = 0;
		InvokeRepeating("updateLoading",0.01f,0.01f);
	}

	public void updateLoading(){
		if(isRight){
			indexLoading++;
			// The turn happens at 101, so the bar briefly reads 1.01; on the way back -1 gives
			// -0.01.
			if(indexLoading == 101)
			{
				isRight = false;
				gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
			}
		}else{
			indexLoading--;
			if(indexLoading == -1)
			{
				isRight = true;
				gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			}
		}
		startAutoBar.ValueF = indexLoading/100.0f;
	}
}
