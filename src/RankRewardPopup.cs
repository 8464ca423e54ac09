using UnityEngine;
using System.Collections.Generic;
using tofu.god.model;

/// <summary>
/// The rank rewards opened from the game list: one line per rank range with its reward.
/// </summary>
public class RankRewardPopup : MonoBehaviour {
	public static RankRewardPopup Instance;
	public tk2dTextMesh txtRewards;

	void Awake () {
		Instance = this;
	}

	void OnDestroy () {
		Instance = null;
	}

	void Start () {
		ClientRequest.sendConfigRankReward();
	}

	/// <summary>
	/// A range of one rank shows "Top 1"; a longer one shows "Top 2-5".
	/// </summary>
	public void ReceiveConfigRankReward(List<ConfigRankReward> rewards){
		string s = string.Empty;
		for(int i = 0; i < rewards.Count; i++){
			s += "Top " + rewards[i].fromRank + (rewards[i].toRank > rewards[i].fromRank ? "-" + rewards[i].toRank : string.Empty) + ": " + rewards[i].reward + "\n";
		}
		txtRewards.text = s;
	}

	public void Close(){
		SoundManager.Instance.close();
		Destroy(gameObject);
	}
}
