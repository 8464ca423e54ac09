using UnityEngine;
using tofu.god.model;

/// <summary>
/// What the game list and the table list share: the user's header (name, gold, level, VIP and tài
/// phú) and the play-now answer.
/// </summary>
public class LobbyScreen : MonoBehaviour {
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh goldLabel;
	public tk2dTextMesh levelLabel;
	public tk2dTextMesh vipLabel;

	protected void ShowUser(){
		nameLabel.text = Config.user.name;
		// At the first sign-in the balance (50) may come after this start; its arrival shows it.
		if(Config.balance != null) UpdateGold();
		UpdateUserInfoVipTaiphu();
	}

	/// <summary>
	/// Play-now answer [net]: join the table found, or show why there is none.
	/// </summary>
	public void ShowQuickJoin(string failedBet, TableInfo info){
		ThreadControl.QueueOnMainThread(delegate () {
			if(info != null){
				ClientRequest.TableJoin(info);
			}else{
				ThongBao.Instance.ShowInfo(failedBet);
			}
		});
	}

	public void UpdateGold(){
		goldLabel.text = Config.FormatGold(Config.balance.gold);
	}

	public void UpdateUserStat(){
		levelLabel.text = "Level " + Config.userStat.level;
	}

	public void UpdateUserInfoVipTaiphu(){
		vipLabel.text = "VIP " + Config.user.vip + " " + Config.user.taiphuTitle;
	}
}
