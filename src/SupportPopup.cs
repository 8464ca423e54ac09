using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The support tickets opened from the game list: the list, a form that writes a new ticket, and
/// ViewSupport that opens one in a SupportDetail.
/// </summary>
public class SupportPopup : MonoBehaviour {
	public static SupportPopup Instance;
	public tk2dTextMesh txtList;
	public tk2dUITextInput inputTitle;
	public tk2dUITextInput inputPhone;
	public tk2dUITextInput inputContent;

	List<Support> listSupport = new List<Support>();

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.sendSupportList();
	}

	/// <summary>
	/// One line a ticket, numbered from 1 as ViewSupport counts them; unread ones are marked (*).
	/// </summary>
	public void ReceiveSupportList(List<Support> supports){
		listSupport = supports;
		string s = string.Empty;
		for(int i = 0; i < supports.Count; i++){
			s += (i + 1) + ". " + supports[i].title + (supports[i].unread > 0 ? " (*)" : string.Empty) + " - " + supports[i].lastMessage + " " + supports[i].dateCreated + " " + supports[i].timeCreated + "\n";
		}
		txtList.text = s;
	}

	public void ViewSupport(int index){
		SupportDetail detail = Instantiate(Resources.Load("SupportDetail", typeof(SupportDetail))) as SupportDetail;
		detail.ShowSupport(listSupport[index - 1]);
	}

	public void TouchCreate(){
		if(inputTitle.Text == string.Empty || inputContent.Text == string.Empty){
			ThongBao.Instance.ShowInfo("Bạn chưa nhập tiêu đề hoặc nội dung");
			return;
		}
		ClientRequest.sendCreateSupport(inputTitle.Text, inputPhone.Text, inputContent.Text);
	}

	public void ReceiveSupportCreate(int id){
		inputTitle.Text = string.Empty;
		inputContent.Text = string.Empty;
		Toat.Instance.ShowToat("Gửi yêu cầu hỗ trợ thành công");
		ClientRequest.sendSupportList();
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
