/*
 * Asks for the missions when it starts, then draws one MissionItem row per entry under listMission
 * from the list getListMission receives. Each call first destroys the old rows.
 * getMissionRewardSuccess then marks the matching row done. Other code reaches the popup through
 * the static Instance, which is live from Awake until destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The mission list opened from the game list: one MissionItem row per mission; a claimed reward
/// marks its row done.
/// </summary>
public class PopupMission : MonoBehaviour {
	public static PopupMission Instance;
	public Transform listMission;

	List<MissionItem> missionItems = new List<MissionItem>();

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.sendGetListMission();
	}

	public void getListMission(List<UserMission> listUserMission){
		foreach(MissionItem row in missionItems) Destroy(row.gameObject);
		missionItems.Clear();
		for(int i = 0; i < listUserMission.Count; i++){
			MissionItem item = Instantiate(Resources.Load("MissionItem", typeof(MissionItem))) as MissionItem;
			item.transform.parent = listMission;
			// Rows sit 130 units apart going down, so the second mission (i = 1) is at y = -130.
			item.transform.localPosition = new Vector3(0, -130 * i, 0);
			item.setMissionItem(listUserMission[i]);
			missionItems.Add(item);
		}
	}

	public void getMissionRewardSuccess(int missionId){
		// Every row with that mission id is marked, not only the first one. An id with no row
		// changes nothing.
		foreach(MissionItem row in missionItems){
			if(row.getMissionId() == missionId) row.setDone();
		}
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
