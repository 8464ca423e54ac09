// Stand-in for 2D Toolkit's UI item (a button): SimulateClick raises OnClick/OnClickUIItem and
// sends SendMessageOnClickMethodName to sendMessageTarget, as a tap would.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	public GameObject SendMessageTarget { get { return sendMessageTarget; } set { sendMessageTarget = value; } }

	public void SimulateClick()
	{
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		if ((object)sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}
