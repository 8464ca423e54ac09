using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The game list's notice board: shows the server's notifications one at a time.
/// </summary>
public class Notifications : MonoBehaviour {
	public static Notifications Instance;
	public tk2dTextMesh titleLabel;
	public tk2dTextMesh contentLabel;
	public tk2dTextMesh buttonLabel;
	List<Notification> notifications = new List<Notification>();
	int index;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	public void getNotifications(List<Notification> list){
		notifications = list;
		index = 0;
		Show();
	}

	void Show(){
		gameObject.SetActive(index < notifications.Count);
		if(index < notifications.Count){
			titleLabel.text = notifications[index].title;
			contentLabel.text = notifications[index].content;
			buttonLabel.text = notifications[index].button;
		}
	}

	/// <summary>
	/// The notification's button opens its link, then the next one shows.
	/// </summary>
	public void TouchButton(){
		if(!notifications[index].url.Equals(string.Empty)) Application.OpenURL(notifications[index].url);
		Next();
	}

	public void Next(){
		index++;
		Show();
	}
}
