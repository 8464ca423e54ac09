/*
 * Shows one table seat: a MatchPlayer's name, chips, avatar and VIP badge, or a quick-invite
 * button when the seat is empty. SetMatchPlayer toggles userObj and the invite button together,
 * and ResetMatchPlayer goes through it to clear the seat back to a default avatar. Round results
 * arrive through SetGoldWin. SetMatchEnd then plays a sound for the local user and shows the gain
 * or loss label, and SetEndFinshed hides the label and zeroes goldWin. Chat bubbles and emotions
 * run as coroutines started by name, so a new one replaces the running one.
 */
using UnityEngine;
using System.Collections;

public class MatchPlayerGameXocdia : MonoBehaviour {

	public tk2dTextMesh txtName;
	public tk2dTextMesh txtChip;
	public Renderer avatar;

	public GameObject userObj;

	
	/// <summary>
	/// Null means the seat is empty. SetInfoUser, SetChip and SetMatchEnd use it without a null
	/// check, so call them only while a player is set.
	/// </summary>
	public tofu.god.model.MatchPlayer matchPlayer;

	public GameObject quickInviteObj;
	public tk2dSprite iconVip;
	public GameObject vipObj;
	public GameObject dangGiaoDichObj;

	public GameObject homeObj;
	
	public tk2dSpriteAnimator emotion;
	public tk2dTextMesh chatText;
	public tk2dSlicedSprite chatLB;
	
	/// <summary>
	/// Signed round result: positive means a win and negative a loss. SetEndFinshed resets it to
	/// zero.
	/// </summary>
	public long goldWin; 
	public tk2dTextMesh goldLabel;
	
	public tk2dSprite waitPlayerText;

	public Vector3 posPopupInfo = new Vector3(0,0,100f);
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setQuickInvite(){
		if(quickInviteObj!=null){
			if(matchPlayer == null){
				quickInviteObj.gameObject.SetActive(true);
			}else{
				quickInviteObj.gameObject.SetActive(false);
			}
		}
	}

	public void QuickInvite(){
		// Sends the invite only for an empty seat while XocDiaScreen is the current screen.
		if(matchPlayer == null && LockScene.currentScreen.Equals("XocDiaScreen")){
			ClientRequest.SendMoiNhanh(XocDiaScreen.table.info);
		}
	}

	public void SetMatchPlayer(tofu.god.model.MatchPlayer _matchPlayer){
		matchPlayer = _matchPlayer;
		if(matchPlayer != null){
			userObj.SetActive(true);
			SetInfoUser();
		}else{
			userObj.SetActive(false);
		}
		setQuickInvite ();
	}

	public void SetInfoUser(){
		txtName.text = "" + matchPlayer.user.name;
		if (Config.user.tid.id == matchPlayer.user.tid.id) {
			txtName.color = new Color (1, 1, 1f, 1);
		} else {
			txtName.color = new Color (1, 1, 1f, 1);
		}
		txtChip.text = "©^Cfcc530ff" + Config.ConvertAmountToShortText(matchPlayer.cash);
		StartCoroutine(Config.LoadAvatarURL(avatar, matchPlayer.user.avatarUrl));
		Debug.Log ("matchPlayer VIP:" + matchPlayer.user.vip);
		// The VIP level picks the sprite name; for example, level 3 selects "vip_3".
		if (matchPlayer.user.vip > 0) {
			SetVip (true);
			iconVip.SetSprite("vip_"+matchPlayer.user.vip.ToString());
		} else {
			SetVip (false);
		}
	}

	public void SetVip(bool isVip){
		vipObj.gameObject.SetActive (isVip);
	}

	public void SetDangGiaoDich(bool isDangGiaoDich){
		dangGiaoDichObj.SetActive (isDangGiaoDich);
	}

	public void ResetMatchPlayer(){
		matchPlayer = null;
		Texture2D avatarDef = (Texture2D)Resources.Load("DefaultAvatar/1", typeof(Texture2D)); 
		// Copies the material before swapping the texture, so other renderers sharing the original
		// keep their image.
		avatar.material = new Material(avatar.material);
		avatar.material.mainTexture = avatarDef;
		SetDangGiaoDich (false);
		// Passing the now-null player hides userObj and shows the invite button.
		SetMatchPlayer (matchPlayer);
		SetEndFinshed ();

	}

	/// <summary>
	/// Updates only the stored cash; ShowChangeChip redraws it later, whereas ShowChip stores and
	/// redraws at once.
	/// </summary>
	public void SetChip(long _chip){
		matchPlayer.cash = _chip;
	}

	public void ShowChip(long _chip){
		if (matchPlayer != null) {
			matchPlayer.cash = _chip;
			txtChip.text ="©^Cfcc530ff" + Config.ConvertAmountToShortText(matchPlayer.cash);
		}
	}

	public void ShowChangeChip(){
		if (matchPlayer != null) {
			txtChip.text ="©^Cfcc530ff" + Config.ConvertAmountToShortText(matchPlayer.cash);
			SetEndFinshed();
		}
	}
	
	public void startEmotion(int spriteID) {
		// Accepts ids 0 to 23 and silently ignores any other.
		if(spriteID<0 || spriteID>23) return; // emotion
		
		Debug.Log("startE");
		iTween.Stop(emotion.gameObject);
		StopCoroutine("setEmotion");
		StartCoroutine("setEmotion", spriteID);
	}
	
	public IEnumerator setEmotion(int id){
		Debug.Log("emotion"+id);
		emotion.gameObject.SetActive(true);
		emotion.Play("emotion"+id);
		yield return new WaitForSeconds(3f);
		emotion.gameObject.SetActive(false);
	}
	
	public void startChat(string Chat) {
		iTween.Stop(chatLB.gameObject);
		StopCoroutine("setChatText");
		StartCoroutine("setChatText", Chat);
	}
	
	public IEnumerator setChatText(string chat) {
		// An empty message shows nothing. The bubble starts at zero scale so
		// SetScaleAndTransparent can grow it.
		if( chatLB != null && chatText!=null && !chat.Equals(string.Empty)){
			chatLB.gameObject.SetActive(true);
			chatText.gameObject.SetActive(true);
			chatLB.gameObject.transform.localScale = new Vector3(0,0,1);
			yield return null;
			Debug.Log("chat:::::::::::" + chat);
			// The bubble width is the measured text width plus 40; its height is kept.
			chatLB.dimensions = new Vector2(Config.GetWidthString(chat, chatText)+40, chatLB.dimensions.y);
			chatText.text = chat;
			chatText.color = Color.black;
			chatLB.color = Color.white;
			StartCoroutine(SetScaleAndTransparent(1f, chatLB.gameObject));
			// Hides the bubble 2 s after the grow starts, so the 0.5 s grow fits inside that time.
			yield return new WaitForSeconds(2f);
			chatLB.gameObject.SetActive(false);
		}
		yield return null;
	}
	
	/// <summary>
	/// Runs a 0.5 s elastic scale tween while raising the alpha of every child text mesh and sprite
	/// by deltaTime/0.5 per frame, about 0.033 at 60 fps. Alpha is then forced to 1 and scale set
	/// exactly, because the summed steps need not land on those values.
	/// </summary>
	public IEnumerator SetScaleAndTransparent(float scale, GameObject target) {
		float timeRun = 0.5f;
		iTween.ScaleTo(target, iTween.Hash("x" , scale , "y", scale, "time", timeRun, "easeType", iTween.EaseType.easeOutElastic));
		
		float time = Time.time;
		float value = 0f;
		tk2dTextMesh[] textMeshes = target.GetComponentsInChildren<tk2dTextMesh>();
		tk2dSprite[] sprites = target.GetComponentsInChildren<tk2dSprite>();
		while(Time.time < time + timeRun)
		{
			value += Time.deltaTime / timeRun;
			
			if(textMeshes != null) {
				for (int i = 0; i < textMeshes.Length; i++) {
					textMeshes[i].color = new Color(textMeshes[i].color.r, textMeshes[i].color.g,  textMeshes[i].color.b, value);
				}
			}
			if(sprites != null) {
				for (int i = 0; i < sprites.Length; i++) {
					sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b,  value);
				}
			}
			
			yield return null;
		}
		if(textMeshes != null) {
			for (int i = 0; i < textMeshes.Length; i++) {
				textMeshes[i].color = new Color(textMeshes[i].color.r, textMeshes[i].color.g,  textMeshes[i].color.b, 1);
			}
		}
		if(sprites != null) {
			for (int i = 0; i < sprites.Length; i++) {
				sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b,  1f);
			}
		}
		
		target.transform.localScale = new Vector3(scale,scale,1);
	}
	
	public void showPopupInfo() {
		// Opens only for another player's seat. It reuses ShortInfoPopup.Instance when one exists;
		// otherwise it loads one and parents it under XocDiaScreen.
		if(matchPlayer!= null && matchPlayer.user.tid.id != Config.user.tid.id) {
			if(ShortInfoPopup.Instance == null) {
				ShortInfoPopup obj = Instantiate(Resources.Load("ShortInfoPopup", typeof(ShortInfoPopup))) as ShortInfoPopup;
				obj.transform.parent = XocDiaScreen.Instance.gameObject.transform;
				obj.transform.localPosition = posPopupInfo;
				obj.gameObject.SetActive(true);
				obj.show(matchPlayer.user, this.avatar, matchPlayer.cash);
			} else {
				ShortInfoPopup.Instance.show(matchPlayer.user, this.avatar, matchPlayer.cash);
				ShortInfoPopup.Instance.transform.localPosition = posPopupInfo;
			}
		}
	}

	public void SetMatchEnd(){
		// Plays a sound only on the local user's seat and none when goldWin is zero; the label is
		// shown on every seat.
		if (Config.user.tid.id == matchPlayer.user.tid.id) {
			if(goldWin > 0){
				SoundManager.Instance.veNhat();
			}else if(goldWin < 0){
				Debug.Log ("THUA"+goldWin);
				SoundManager.Instance.cong();
			}
		}
		SetEffectGoldWin ();
	}

	public void SetGoldWin(long gold){
		goldWin = gold;
		Debug.Log ("SetGoldWin"+goldWin);
	}
	
	public void SetEffectGoldWin(){
		goldLabel.gameObject.SetActive (true);
		// Zero falls to the else branch and is shown in plain white with no plus sign.
		if (goldWin > 0) {
			goldLabel.text = "+" + Config.ConvertAmountToShortText(goldWin);
			goldLabel.useGradient = true;
			goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
			goldLabel.color2 = new Color(1,0.6862745f,0f,1);
		} else {
			goldLabel.text = "" + Config.ConvertAmountToShortText(goldWin);
			goldLabel.useGradient = false;
			goldLabel.color = new Color(1,1,1,1);
		}
	}
	
	public void SetEndFinshed(){
		goldWin = 0;
		goldLabel.gameObject.SetActive (false);
	}
	
	public void waitplayer() {
		if(waitPlayerText != null) {
			waitPlayerText.gameObject.SetActive(true);
		}
	}
	
	public void resetWaitStatus() {
		if(waitPlayerText != null) {
			waitPlayerText.gameObject.SetActive(false);
		}
	}
}
