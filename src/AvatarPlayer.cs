using UnityEngine;
using tofu.god.model;

/// <summary>
/// A seat's avatar: picture, name, cash, the master mark and the blur of a waiting seat.
/// </summary>
public class AvatarPlayer : MonoBehaviour {
	public Renderer avatar;
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh cashLabel;
	public GameObject masterIcon;
	public GameObject blur;

	public void setPlayer(MatchPlayer player){
		nameLabel.text = player.user.name;
		setBalanceWithEffect(player.cash);
		StartCoroutine(Config.LoadAvatarURL(avatar, player.user.avatarUrl));
	}

	/// <summary>
	/// MatchPlayerGame runs the count-up and calls this on every step.
	/// </summary>
	public void setBalanceWithEffect(long amount){
		cashLabel.text = Config.ConvertAmountToShortText(amount);
	}

	public void setMaster(bool master){
		masterIcon.SetActive(master);
	}

	public void setBlur(){
		blur.SetActive(true);
	}

	public void resetBlur(){
		blur.SetActive(false);
	}
}
