using UnityEngine;
using tofu.god.model;

/// <summary>
/// The short profile of a seated player: name, avatar and cash at once, level and games once the
/// server answers the stat request.
/// </summary>
public class ShortInfoPopup : MonoBehaviour {
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh cashLabel;
	public tk2dTextMesh levelLabel;
	public tk2dTextMesh winLabel;
	public Renderer avatar;
	private User user;

	private static ShortInfoPopup instance = null;
	public static ShortInfoPopup Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void show(User _user, Renderer _avatar, long cash){
		user = _user;
		nameLabel.text = user.name;
		cashLabel.text = Config.ConvertAmountToShortText(cash);
		levelLabel.text = string.Empty;
		winLabel.text = string.Empty;
		avatar.material.mainTexture = _avatar.material.mainTexture;
		ClientRequest.requestUserStat(user.id);
	}

	// Only the answer for the user shown is taken; a late answer for an earlier one is dropped.
	public void getUserStat(UserStat stat){
		if(stat.id != user.id) return;
		levelLabel.text = "Level " + stat.level;
		winLabel.text = stat.winCount + "/" + stat.gameCount;
	}
}
