/*
 * Makes a sprite blink between the "cham_to" and "cham_nho" frames every 0.2 seconds after
 * StartRotate, until SetRotateEnd restores the frame chosen by defaultValue.
 */
using UnityEngine;

public class ItemDot : MonoBehaviour {

	public tk2dSprite itemDot;
	public int defaultValue;

	private int value;

	// Use this for initialization
	void Start () {
		value = defaultValue;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartRotate()
	{
		InvokeRepeating("SetRotating",0.2f,0.2f);
	}

	public void SetRotating()
	{
		// value 0 switches to "cham_to", so successive calls alternate the frames.
		if(value == 0)
		{
			value = 1;
			itemDot.SetSprite("cham_to");
		}
		else
		{
			value = 0;
			itemDot.SetSprite("cham_nho");
		}
	}

	public void SetRotateEnd()
	{
		CancelInvoke("SetRotating");
		value = defaultValue;
		// Only a defaultValue of 1 shows "cham_to".
		if(value == 1)
		{
			itemDot.SetSprite("cham_to");
		}
		else
		{
			itemDot.SetSprite("cham_nho");
		}
	}
}
