using UnityEngine;
using tofu.god.model;

/// <summary>
/// One support ticket's conversation, where the user answers; staff messages pushed while it is
/// open are added at the end.
/// </summary>
public class SupportDetail : MonoBehaviour {
	public static SupportDetail Instance;
	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtMessages;
	public tk2dUITextInput inputMessage;

	Support support;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	public void ShowSupport(Support _support){
		support = _support;
		txtTitle.text = support.title;
		ClientRequest.sendSupportMessageView(support.id);
	}

	public void ReceiveSupportView(string[] messages){
		txtMessages.text = string.Join("\n", messages);
	}

	public void TouchSend(){
		ClientRequest.sendSupportMessage(support.id, inputMessage.Text);
	}

	public void ReceiveSupportMessage(){
		inputMessage.Text = string.Empty;
		ClientRequest.sendSupportMessageView(support.id);
	}

	public void ReceiveSupportDriectMessage(int id, string message){
		if(id == support.id) txtMessages.text += "\n" + message;
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
