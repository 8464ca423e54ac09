/*
 * Drives the on-screen view of one seat at a card table. It fills or empties the seat from a
 * MatchPlayer and shows rank, end-of-match and hand-type badges, gold results, chat bubbles and
 * emotions, and it animates cash changes. Callers fill the seat with SetUserGame or SetPlayerGame,
 * update it during play with setState and SetRemainingCards, and show results with SetMatchWin,
 * SetMatchEnd, SetMatchEndTL or setGoldBinh. Reset then returns the seat to its empty look. The
 * player and user fields are the shared state most methods read, and every sound call first checks
 * user.id against Config.user.id, so only the local player's seat plays sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchPlayerGame : MonoBehaviour{
	/// <summary>
	/// State codes that setState maps one-to-one to sprite names. DANG_CHOI is also compared with
	/// player.state in SetUserGame, and BAT_SAP_LANG (23) is the upper bound startEmotion accepts
	/// for emotion ids.
	/// </summary>
	public const int DANG_CHOI = -1;
	public const int DANG_XEP = 0;
	public const int XEP_XONG = 1;
	public const int MAU_THAU = 2;
	public const int DOI = 3;
	public const int THU = 4;
	public const int SAM_CHI = 5;
	public const int SANH = 6;
	public const int THUNG = 7;
	public const int CU_LU = 8;
	public const int TUQUY = 9;
	public const int THUNG_PHA_SANH = 10;
	public const int SAM_CHI_CUOI = 11;
	public const int CU_LU_CHI2 = 12;
	public const int TU_QUY_CHI_2 = 13;
	public const int THUNG_PHA_SANH_CHI_2 = 14;
	public const int SANH_RONG = 15;
	public const int MUOI_BA_CAY_DONG_MAU = 16;
	public const int MUOI_HAI_CAY_DONG_MAU = 17;
	public const int BA_CAI_THUNG = 18;
	public const int BA_CAI_SANH = 19;
	public const int LUC_PHE_BON = 20;
	public const int BINH_LUNG = 21;
	public const int SAP_BA_CHI = 22;
	public const int BAT_SAP_LANG = 23;
	public const int THUNG_PHA_SANH_THUONG = 24;
	public const int THUNG_PHA_SANH_HA = 25;
	public const int RONG_CUON = 26;
	
	
	public float goldMove = -70f;
	/// <summary>
	/// Local position given to the info popup in showPopupInfo, both when it is first created and
	/// when an existing one is reused.
	/// </summary>
	public Vector3 posPopupInfo = new Vector3(0,0,0);
	/// <summary>
	/// Current occupant, or null for an empty seat. SetBalance writes cash back into it, and
	/// startBalanceEffect watches it to detect a seat change.
	/// </summary>
	public tofu.god.model.MatchPlayer player;
	/// <summary>
	/// SetUserGame constructs a new User from player.user, while SetPlayerGame takes player.user
	/// directly. Reset sets it to null, which QuickInvite treats as an empty seat.
	/// </summary>
	public tofu.god.model.User user;
	
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh cashLabel;
	
	public GameObject groupCoNguoiNgoi;
	public GameObject buttonMoiChoi;
	
	public int remainingCards;
	public tk2dTextMesh remainingCardsLabel;
	public tk2dTextMesh goldLabel;
	
	public EnergyBar countDownSprite;
	/// <summary>
	/// Set to 1 when the seat is greyed out or blurred, and back to 0 by resetBlur and Reset.
	/// </summary>
	public EnergyBar countDownSprite1;
	public GameObject boluotEffect;
	public GameObject xamEffect;
	
	public tk2dSprite stateText;
	public tk2dSpriteAnimator emotion;
	public tk2dTextMesh chatText;
	public tk2dSlicedSprite chatLB;
	
	public GameObject nhatSprite;
	public GameObject nhiSprite;
	public GameObject baSprite;
	public GameObject betSprite;
	public GameObject toiTrangSprite;
	public GameObject denLangSprite;
	public GameObject congSprite;
	public GameObject thoi2Sprite;
	public GameObject baoXamThatBaiSprite;
	public GameObject giuChanThanhCongSprite;
	public GameObject baoXamThanhCongSprite;
	
	/// <summary>
	/// These four card lists are only cleared here, in Reset.
	/// </summary>
	public List<CardGame> listCardGameInMyHand = new List<CardGame>();
	public List<CardGame> listCardGameCast = new List<CardGame>();
	public List<CardGame> listCardTakeScore = new List<CardGame>();
	public List<List<CardGame>> listPhom = new List<List<CardGame>>();
	/// <summary>
	/// Multiplies half the state badge's width when placing it. With anchor x 0 and width 100: 0
	/// centres it on 0, 1 centres it on -50 so its right edge sits on the anchor, and -1 puts its
	/// left edge on the anchor.
	/// </summary>
	public int stateAlignment = 0;
	public Vector3 centerStateAnchor;
	
	/// <summary>
	/// Set to true by SetMatchWin and the end-of-match methods, and to false by Reset.
	/// </summary>
	public bool isOder = false;
	
	public GameObject vipIcon;
	public GameObject vipIcon1;
	public GameObject vipIcon2;
	public GameObject homeIcon;
	
	public AvatarPlayer avatarPlayer;
	public tk2dSprite spriteWin;
	/// <summary>
	/// Width limit above which resizeTextState shrinks the state badge.
	/// </summary>
	public float maxWidthSprite;
	
	public GameObject moiNhanh;
	public tk2dSprite waitPlayerText;
	public GameObject waitNextMatchEffect;
	
	public tk2dSprite mom;
	public tk2dSprite u;
	public tk2dSprite utron;
	public tk2dSprite ukhan;
	public tk2dSprite uden;
	public tk2dSprite tai;
	
	/// <summary>
	/// Last URL handed to LoadAvatarURL, so UpdateAvatar skips the download when the user's URL has
	/// not changed.
	/// </summary>
	string lastAvatarUrl = string.Empty;
	
	/// <summary>
	/// Uniform scale that setStateWithAligment applies to the state badge when isScale is true.
	/// </summary>
	public float fixedScaleRatio;
	public Renderer avatarGame;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Fills the seat's name, cash, avatar and VIP view. A null player shows the invite button
	/// instead and returns before any label is touched.
	/// </summary>
	public void SetUserGame(tofu.god.model.MatchPlayer _player){
		this.player = _player;
		if(player == null){
			
		groupCoNguoiNgoi.SetActive(false);
		buttonMoiChoi.SetActive(true);
			
		
		return;
		}
		user = new tofu.god.model.User(player.user);
		
		groupCoNguoiNgoi.SetActive(true);
		buttonMoiChoi.SetActive(false);
		nameLabel.text = player.user.name;
		cashLabel.text = "©^Cfcc530ff"+Config.ConvertAmountToShortText(player.cash);
		
		UpdateAvatar();
		
		// The VIP icons are only switched on here. Reset is what hides them again, so a lower VIP
		// value does not hide icons left on from an earlier occupant.
		if(user.vip > 0){
				
			vipIcon.SetActive(true);
			vipIcon.GetComponent<tk2dSprite>().SetSprite("vip_"+user.vip);
			
			vipIcon1.SetActive(true);
			vipIcon2.SetActive(true);
		}
		
		// A player whose state is DANG_CHOI (-1) while the TienLen or TaLa table is PLAYING gets
		// the wait effect. Only seats other than the local user are greyed out, by tinting every
		// child text and sprite to 0.6666667 per channel; Reset restores white.
		if((TienLenBaseScreen.Instance != null && player.state == MatchPlayerGame.DANG_CHOI && TienLenBaseScreen.table.state == tofu.god.model.Table.PLAYING ) ||
			(TaLaScreen.Instance != null && player.state == MatchPlayerGame.DANG_CHOI && TaLaScreen.table.state == tofu.god.model.Table.PLAYING)){
			waitNextMatchEffect.SetActive(true);
			if(user.id != Config.user.id)
			{
				countDownSprite1.ValueF = 1;
				tk2dTextMesh[] textMeshes = groupCoNguoiNgoi.GetComponentsInChildren<tk2dTextMesh>();
			    foreach (tk2dTextMesh s in textMeshes)
			    {
			        s.color = new Color(0.6666667f,0.6666667f,0.6666667f,1);
			    }
			
				tk2dSprite[] sprites = groupCoNguoiNgoi.GetComponentsInChildren<tk2dSprite>();
				foreach (tk2dSprite s in sprites)
			    {  
					s.color = new Color(0.6666667f,0.6666667f,0.6666667f,1);
				}
				
					
			}
		}
		// TienLen only: a nonzero rank while the table is playing shows the finishing badge at
		// once, through SetMatchWin.
		if((TienLenBaseScreen.Instance != null && player.rank != 0 && TienLenBaseScreen.table.state == tofu.god.model.Table.PLAYING)){
			SetMatchWin(player.rank);	
		}
	}
	
	/// <summary>
	/// Fills the seat through avatarPlayer rather than the name and cash labels. Unlike
	/// SetUserGame, it neither toggles groupCoNguoiNgoi nor builds a new User.
	/// </summary>
	public void SetPlayerGame(tofu.god.model.MatchPlayer _player){
		
		this.player = _player;
		if(player == null){
			avatarPlayer.gameObject.SetActive(false);
			if(moiNhanh != null){
				moiNhanh.gameObject.SetActive(true);
			}
			
		}
		else{
			avatarPlayer.gameObject.SetActive(true);
			if(moiNhanh != null){
				moiNhanh.gameObject.SetActive(false);
			}
			user = player.user;
			avatarPlayer.setPlayer(_player);
			
		}
	}
	
	/// <summary>
	/// Hides all four rank badges and both effects first, so exactly one of ranks 1 to 4 ends up
	/// visible. Any other value leaves none shown.
	/// </summary>
	public void SetMatchWin(int userOder){
		isOder = true;
		if(remainingCardsLabel != null){
			remainingCardsLabel.gameObject.SetActive(false);
		}
		
		nhatSprite.gameObject.SetActive(false);
		nhiSprite.gameObject.SetActive(false);
		baSprite.gameObject.SetActive(false);
		betSprite.gameObject.SetActive(false);
		boluotEffect.SetActive(false);
		xamEffect.SetActive(false);
		
		if(userOder == 1){
			
			if(Config.user.id == user.id){
				SoundManager.Instance.veNhat();	
			}
			
			nhatSprite.gameObject.SetActive(true);
		}
		else if(userOder == 2){
			nhiSprite.gameObject.SetActive(true);
		}
		else if(userOder == 3){
			baSprite.gameObject.SetActive(true);
		}
		else if(userOder == 4){
			betSprite.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Unlike SetMatchWin, this does not hide the other rank badges first. For rank 1, the sound
	/// plays only if nhatSprite was not already active, so calling it after SetMatchWin(1) does not
	/// play the sound twice.
	/// </summary>
	public void SetMatchEnd(int rank, long gold, int type){
		isOder = true;
		boluotEffect.SetActive(false);
		xamEffect.SetActive(false);
		if(remainingCardsLabel != null){
			remainingCardsLabel.gameObject.SetActive(false);
		}
		if(rank == 1){
			if(!nhatSprite.gameObject.activeSelf){
				if( Config.user.id == user.id){
					SoundManager.Instance.veNhat();
				}
				
			}
			nhatSprite.gameObject.SetActive(true);
		}
		else if(rank == 2){
			nhiSprite.gameObject.SetActive(true);
		}
		else if(rank == 3){
			baSprite.gameObject.SetActive(true);
		}
		else if(rank == 4){
			betSprite.gameObject.SetActive(true);
		}
		
		// The gold is set before the type badge, so every type still shows its amount.
		setGold(gold);
		
		// Type codes 1 to 4 and 100 to 102 each add one badge. Code 101 also hides betSprite, and
		// codes 100 and 102 hide nhatSprite, so the type badge replaces the rank badge.
		if(type == 2){
			
			if(Config.user.id == user.id){
				SoundManager.Instance.cong();
			}
			
			congSprite.gameObject.SetActive(true);
		}
		else if(type == 1){
			toiTrangSprite.SetActive(true);
		}
		else if(type == 3){
			if(Config.user.id == user.id){
				SoundManager.Instance.cong();
			}
			thoi2Sprite.gameObject.SetActive(true);
		}
		else if(type == 4){
			
			if(Config.user.id == user.id){
				SoundManager.Instance.cong();
			}
			
			denLangSprite.SetActive(true);
		}
		//Xam type = 101
		else if(type == 101){
			if(Config.user.id == user.id){
				SoundManager.Instance.cong();
			}
			baoXamThatBaiSprite.SetActive(true);
			betSprite.gameObject.SetActive(false);
		}
		//giu chan thanh cong
		else if(type == 100){
			giuChanThanhCongSprite.SetActive(true);
			nhatSprite.gameObject.SetActive(false);
		}
		//bao xam thanh cong
		else if(type == 102){
			baoXamThanhCongSprite.SetActive(true);
			nhatSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Nonzero type codes 1 to 5 show a single badge in place of the rank. The rank badges are used
	/// only when type is 0, and only type 4 plays a sound.
	/// </summary>
	public void SetMatchEndTL(int rank, long gold, int type){
		isOder = true;
		tai.gameObject.SetActive(false);
		boluotEffect.SetActive(false);
		xamEffect.SetActive(false);
		if(remainingCardsLabel != null){
			remainingCardsLabel.gameObject.SetActive(false);
		}
		if(type == 4){
			
			if(Config.user.id == user.id){
				SoundManager.Instance.cong();
			}
			
			mom.gameObject.SetActive(true);
		}
		else if(type == 1){
			u.gameObject.SetActive(true);
		}
		else if(type == 3){
			ukhan.gameObject.SetActive(true);
		}
		else if(type == 2){
			utron.gameObject.SetActive(true);
		}
		else if(type == 5){
			uden.gameObject.SetActive(true);
		}
		else if(type == 0){
			if(rank == 1){
			    nhatSprite.gameObject.SetActive(true);
    		}
			else if(rank == 2){
				nhiSprite.gameObject.SetActive(true);
			}
			else if(rank == 3){
				baSprite.gameObject.SetActive(true);
			}
			else if(rank == 4){
				betSprite.gameObject.SetActive(true);
			}
		}
		
		setGold(gold);
	
	}
	
	/// <summary>
	/// A positive amount gets a "+" and a two-colour gradient. Zero and negative amounts show the
	/// converted text unchanged in plain white, so 0 shows no sign.
	/// </summary>
	public void setGold(long gold){
		
		goldLabel.gameObject.SetActive(true);
		if(gold > 0){
			
			goldLabel.text = "+"+ Config.ConvertAmountToShortText(gold);
			goldLabel.useGradient = true;
			goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
			goldLabel.color2 = new Color(1,0.6862745f,0,1);
		}
		else{
			goldLabel.text= string.Empty + Config.ConvertAmountToShortText(gold);
			goldLabel.useGradient = false;
			goldLabel.color = Color.white;
		}

	}
	
	/// <summary>
	/// Produces the same label as the one-argument overload. The label stays visible until
	/// DisableGold, turnOffGold or Reset hides it.
	/// </summary>
	public void setGold(long gold, float delay){
		
		goldLabel.gameObject.SetActive(true);
		if(gold > 0){
			
			
			goldLabel.text = "+"+Config.ConvertAmountToShortText(gold);
			
			goldLabel.useGradient = true;
			goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
			goldLabel.color2 = new Color(1,0.6862745f,0,1);
		}
		else{
			goldLabel.text= string.Empty + Config.ConvertAmountToShortText(gold);
			
			goldLabel.useGradient = false;
			goldLabel.color = Color.white;
		}
	}
	
	public void DisableGold(float delay){
		StartCoroutine(SetDisableGold(delay));
	}
	
	/// <summary>
	/// Waits delay plus 2 seconds, so DisableGold(1) hides the label after 3 s. On the TaLa screen
	/// it then sets that screen's two flags.
	/// </summary>
	public IEnumerator SetDisableGold(float delay){
		yield return new WaitForSeconds(delay + 2);
		StopCoroutine("TweenGold");
		goldLabel.gameObject.SetActive(false);
		if(TaLaScreen.Instance != null){
			TaLaScreen.Instance.isShowMatchStealFinish = true;
			TaLaScreen.Instance.showMS = false;
		}
	}
	
	IEnumerator TweenGoldBinh(float delay){
	    yield return null;
	}
	
	/// <summary>
	/// Reduces rawType to a sign. 10000 is kept, positive values become 1, negative values become
	/// -1 and 0 stays 0. For example, rawType 5 becomes 1 and shows "thang1"; only 10000 reaches
	/// the default branch.
	/// </summary>
	public void setGoldBinh(long gold, float delay, int rawType){
		
		int type = rawType;
		if(type == 10000){
			
		}else if(type > 0){
			type = 1;
		}else if(type < 0){
			type = -1;
		}
		
		// The parent must be re-enabled because turnOffGoldBinh hides the whole parent, not just
		// the label.
		goldLabel.transform.parent.gameObject.SetActive(true);
		goldLabel.gameObject.SetActive(true);
		Vector3 pos = goldLabel.transform.localPosition;
		switch(type){
		case 0:
			spriteWin.gameObject.SetActive(true);
			spriteWin.SetSprite("hoa");
			// With a result sprite shown, the label sits at y -14; the default branch, which has
			// no sprite, uses -3.
			goldLabel.transform.localPosition = new Vector3(pos.x, -14, pos.z);
			goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
			
			if(gold > 0){
				goldLabel.text = "+"+Config.ConvertAmountToShortText(gold);	
			}
			else{
				goldLabel.text= string.Empty + gold;
			}
			
			break;
		case 1:
			spriteWin.gameObject.SetActive(true);
			spriteWin.SetSprite("thang1");
			goldLabel.transform.localPosition = new Vector3(pos.x, -14, pos.z);
			goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
			goldLabel.text = "+"+Config.ConvertAmountToShortText(gold);
			break;
		case -1:
			spriteWin.gameObject.SetActive(true);
			spriteWin.SetSprite("thua");
			goldLabel.transform.localPosition = new Vector3(pos.x, -14, pos.z);
			goldLabel.color = Color.white;
			// A zero loss is written as "-0"; any other amount uses the converted text as it is.
			if(gold == 0){
				goldLabel.text= "-" + gold;
			}
			else{
				goldLabel.text= string.Empty + Config.ConvertAmountToShortText(gold);
			}
			
			break;
		default:
			spriteWin.gameObject.SetActive(false);
			goldLabel.transform.localPosition = new Vector3(pos.x, -3, pos.z);
			if(gold > 0){
				
					goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
					
				goldLabel.text = "+"+Config.ConvertAmountToShortText(gold);
			}else if(gold < 0){
				goldLabel.text= string.Empty + Config.ConvertAmountToShortText(gold);
				goldLabel.color = Color.white;
			}else if(gold == 0){
				goldLabel.color = new Color(1,0.8627451f,0.32156864f,1);
				goldLabel.text= string.Empty + Config.ConvertAmountToShortText(gold);
			}
			break;
		
		}
		
		// Plays the sound for the local seat only while the visible state badge is the one
		// setState picks for BINH_LUNG or SAP_BA_CHI.
		if((Config.user.id == user.id) && stateText.gameObject.activeSelf){
		    if(stateText.spriteId == stateText.GetSpriteIdByName("Binh_lung") || stateText.spriteId == stateText.GetSpriteIdByName("sap-3-chi")){
		        SoundManager.Instance.cong();
		    }
		}
		
	}
	
	public void turnOffGoldBinh(){
		goldLabel.transform.parent.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Both the count and the label change only when the label exists; otherwise the stored count
	/// is left as it was.
	/// </summary>
	public void SetRemainingCards(int _remainingCards){
		if(remainingCardsLabel != null){
			remainingCardsLabel.gameObject.SetActive(true);
			this.remainingCards = _remainingCards;
			remainingCardsLabel.text = remainingCards + "";
		}
	}
	
	/// <summary>
	/// Returns the seat to its empty look and shows the invite button. The white colours undo
	/// SetUserGame's grey tint, resetBlur zeroes countDownSprite1, and the card lists are emptied.
	/// The state badge is hidden only on the MauBinh screen.
	/// </summary>
	public void Reset(){
		this.player = null;
		this.user = null;
		if(LockScene.currentScreen.Equals("MauBinhScreen")){
			stateText.gameObject.SetActive(false);
		}
		
		if(waitNextMatchEffect != null){
			waitNextMatchEffect.SetActive(false);
		}
		if(groupCoNguoiNgoi != null){
			tk2dTextMesh[] textMeshes = groupCoNguoiNgoi.GetComponentsInChildren<tk2dTextMesh>();
		    foreach (tk2dTextMesh s in textMeshes)
		    {
		        s.color = Color.white;
		    }
			
			tk2dSprite[] sprites = groupCoNguoiNgoi.GetComponentsInChildren<tk2dSprite>();
			foreach (tk2dSprite s in sprites)
		    {  
				s.color = Color.white;
			}
		}
		
		if(boluotEffect != null){
			boluotEffect.SetActive(false);
		}
		
		if(nameLabel != null){
			nameLabel.text = string.Empty;	
		}
		if(cashLabel != null){
			cashLabel.text = string.Empty;	
		}
		remainingCards = 0;
		
		
		if(avatarPlayer != null){
			avatarPlayer.gameObject.SetActive(false);
		}
		if(moiNhanh != null){
			moiNhanh.gameObject.SetActive(false);
		}
		
		if(avatarGame != null){
			avatarGame.gameObject.SetActive(false);
		}
		
		if(vipIcon != null){
			vipIcon.SetActive(false);
		}
		if(vipIcon1 != null){
			vipIcon1.SetActive(false);
		}
		if(vipIcon2 != null){
			vipIcon2.SetActive(false);
		}
		if(homeIcon != null){
			homeIcon.SetActive(false);
		}	
		
		if(remainingCardsLabel != null){
			remainingCardsLabel.gameObject.SetActive(false);
			remainingCardsLabel.text = string.Empty;
		}
		
		if(groupCoNguoiNgoi != null){
			groupCoNguoiNgoi.SetActive(false);
		}
		if(buttonMoiChoi != null){
			buttonMoiChoi.SetActive(true);
		}
		if(nhatSprite != null){
			nhatSprite.gameObject.SetActive(false);
		}
		if(nhiSprite != null){
			nhiSprite.gameObject.SetActive(false);
		}
		if(baSprite != null){
			baSprite.gameObject.SetActive(false);
		}
		if(betSprite != null){
			betSprite.gameObject.SetActive(false);
		}
		if(toiTrangSprite != null){
			toiTrangSprite.SetActive(false);
		}
		if(denLangSprite != null){
			denLangSprite.SetActive(false);
		}
		if(congSprite != null){
			congSprite.SetActive(false);
		}
		if(thoi2Sprite != null){
			thoi2Sprite.SetActive(false);
		}
		
		if(baoXamThatBaiSprite != null){
			baoXamThatBaiSprite.SetActive(false);
		}
		
		if(giuChanThanhCongSprite != null){
			giuChanThanhCongSprite.SetActive(false);
		}
		if(baoXamThanhCongSprite != null){
			baoXamThanhCongSprite.SetActive(false);
		}
		
		if(goldLabel != null){
			goldLabel.text = string.Empty;
			goldLabel.gameObject.SetActive(false);
		}
		
		if(countDownSprite != null){
			countDownSprite.ValueF = 0;
		}
		if(countDownSprite1 != null){
			countDownSprite1.ValueF = 0;
		}
		
		if(xamEffect != null){
			xamEffect.SetActive(false);
		}
		
		if(mom != null){
			mom.gameObject.SetActive(false);
		}
		if(u != null){
			u.gameObject.SetActive(false);
		}
		if(uden != null){
			uden.gameObject.SetActive(false);
		}
		if(ukhan != null){
			ukhan.gameObject.SetActive(false);
		}
		if(utron != null){
			utron.gameObject.SetActive(false);
		}
		
		resetBlur();
		isOder = false;
		listCardGameCast.Clear();
		listCardGameInMyHand.Clear();
		listCardTakeScore.Clear();
		listPhom.Clear();
	}
	
	public void resetWaitStatus(){
		if(waitPlayerText != null){
			waitPlayerText.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the end-of-match badges and the gold label. The TienLen badges (mom, u, utron, ukhan,
	/// uden) and the remaining-cards label are left alone; Reset hides those.
	/// </summary>
	public void DisableEnding(){
		nhatSprite.gameObject.SetActive(false);
		nhiSprite.gameObject.SetActive(false);
		baSprite.gameObject.SetActive(false);
		betSprite.gameObject.SetActive(false);
		toiTrangSprite.SetActive(false);
		denLangSprite.SetActive(false);
		congSprite.SetActive(false);
		thoi2Sprite.SetActive(false);
		baoXamThatBaiSprite.SetActive(false);
		giuChanThanhCongSprite.SetActive(false);
		baoXamThanhCongSprite.SetActive(false);
		goldLabel.text = string.Empty;
		goldLabel.gameObject.SetActive(false);
	}
	
	public void setState(int state){
		// The scale goes back to 1 before the sprite is chosen, so a badge shrunk or scaled
		// earlier does not carry over. A code with no matching case keeps the previous sprite.
		stateText.scale = new Vector3(1,1,1);
		stateText.gameObject.SetActive(true);
		if(stateText == null) return;
		switch(state){
		case DANG_CHOI:
			stateText.SetSprite("dang_choi");
			break;
		case DANG_XEP:
			stateText.SetSprite("dangXep");
			break;
		case XEP_XONG :
				stateText.SetSprite("xepXong");
				break;
		case MAU_THAU :
				stateText.SetSprite("mau_thau");
				break;
		case DOI :
				stateText.SetSprite("doi");
				break;
		case THU :
				stateText.SetSprite("thu");
				break;
		case SAM_CHI :
				stateText.SetSprite("sam_chi");
				break;
		case SANH :
				stateText.SetSprite("sanh");
				break;
		case THUNG :
				stateText.SetSprite("thung");
				break;
		case CU_LU :
				stateText.SetSprite("cu_lu");
				break;
		case TUQUY :
				stateText.SetSprite("tu_quy");
				break;
		case THUNG_PHA_SANH :
				stateText.SetSprite("thung_pha_sanh");
				break;
		case THUNG_PHA_SANH_THUONG :
				stateText.SetSprite("thung_pha_sanh_thuong");
				break;
		case THUNG_PHA_SANH_HA :
				stateText.SetSprite("thung_pha_sanh_ha");
				break;
		case SAM_CHI_CUOI :
				stateText.SetSprite("sam_chi_cuoi");
				break;
		case CU_LU_CHI2 :
				stateText.SetSprite("cu_lu_chi_2");
				break;
		case TU_QUY_CHI_2 :
				stateText.SetSprite("tu_quy_chi_2");
				break;
		case THUNG_PHA_SANH_CHI_2 :
				stateText.SetSprite("thung_pha_sanh_chi_2");
				break;
		case SANH_RONG :
			stateText.SetSprite("sanh-rong");
			break;
		case RONG_CUON:
			stateText.SetSprite("rong-cuon");
			break;
		case MUOI_BA_CAY_DONG_MAU :
				stateText.SetSprite("13-cay-dong-mau");
				break;
		case MUOI_HAI_CAY_DONG_MAU :
				stateText.SetSprite("12-cay-dong-mau");
				break;
		case BA_CAI_THUNG :
				stateText.SetSprite("3-cai-thung");
				break;
		case BA_CAI_SANH :
				stateText.SetSprite("3-cai-sanh");
				break;
		case LUC_PHE_BON :
				stateText.SetSprite("luc-Phe-Bon");
				break;
		case BINH_LUNG :
				stateText.SetSprite("Binh_lung");
				break;
		case SAP_BA_CHI :
				stateText.SetSprite("sap-3-chi");
				break;
		case BAT_SAP_LANG :
				stateText.SetSprite("bat_sap_lang");
				break;
		
        }
	}
	
	
	/// <summary>
	/// Shrinks the badge uniformly when it is wider than maxWidthSprite. For example, width 200
	/// with a limit of 150 gives a scale of 0.75. It then places the badge using stateAlignment.
	/// </summary>
	void resizeTextState()	{
	    Vector3 size = this.stateText.GetBounds().size;
	    if(size.x > maxWidthSprite){
	      this.stateText.scale = new Vector3(maxWidthSprite/size.x, maxWidthSprite/size.x, 1);  
	      
	    }
	    stateText.transform.localPosition = new Vector3(centerStateAnchor.x - stateAlignment*stateText.renderer.bounds.size.x/2, centerStateAnchor.y, centerStateAnchor.z);

	}
	
	/// <summary>
	/// Sets the scale before computing the position, so the renderer width used for alignment
	/// already reflects the new scale.
	/// </summary>
	public void setStateWithAligment(int state, bool isScale)	{
		this.setState(state);
		if(isScale){
			stateText.scale = new Vector3(fixedScaleRatio, fixedScaleRatio, 1);
		}
		else{
			stateText.scale = new Vector3(1, 1, 1);
		}
		
	    stateText.transform.localPosition = new Vector3(centerStateAnchor.x - stateAlignment*stateText.renderer.bounds.size.x/2, centerStateAnchor.y, centerStateAnchor.z);

	}
	
	public void setStateWithPosition(int state, Vector3 pos)	{
	}
	
	public void turnOffState(){
		stateText.gameObject.SetActive(false);
	}
	
	public void turnOffGold(){
		goldLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Stops any running tween and any earlier setChatText by name, so a new message replaces the
	/// bubble rather than overlapping it. The string form of StartCoroutine is what lets
	/// StopCoroutine(string) find it.
	/// </summary>
	public void startChat(string Chat){
		iTween.Stop(chatLB.gameObject);
		StopCoroutine("setChatText");
		StartCoroutine("setChatText", Chat);
	}
	
	/// <summary>
	/// Ids outside 0..23 are ignored. A valid id restarts the emotion, which plays "emotion"+id for
	/// 3 seconds.
	/// </summary>
	public void startEmotion(int spriteID){
		if(spriteID < 0 || spriteID > BAT_SAP_LANG){
			return;
		}
		Debug.Log("startE");
		iTween.Stop(emotion.gameObject);
		StopCoroutine("setEmotion");
		StartCoroutine("setEmotion", spriteID);
	}
	
	/// <summary>
	/// iTween scales the target over 0.5 s while alpha rises by deltaTime/0.5 each frame, which is
	/// about 0.033 per frame at 60 fps. After the loop, alpha is forced to 1 and the scale to its
	/// final value, so the result does not depend on frame timing.
	/// </summary>
	public IEnumerator SetScaleAndTransparent (float scale , GameObject target){
		Hashtable args = iTween.Hash ("x",scale,"y",scale, "time",0.5f, "easeType", iTween.EaseType.easeOutElastic);
		iTween.ScaleTo(target, args);
		float timeRun = 0.5f;
		float t = Time.time;
		float alpha = 0;
		tk2dTextMesh[] textMeshes = target.GetComponentsInChildren<tk2dTextMesh>();
		tk2dSprite[] sprites = target.GetComponentsInChildren<tk2dSprite>();
		while (Time.time < t + timeRun)
		{
			alpha += Time.deltaTime/timeRun;
			if(textMeshes != null){
				for(int i = 0; i < textMeshes.Length; i++)
					textMeshes[i].color = new Color(textMeshes[i].color.r,textMeshes[i].color.g,textMeshes[i].color.b,alpha);
			}
			if(sprites != null){
				for(int i = 0; i < sprites.Length; i++)
					sprites[i].color = new Color(sprites[i].color.r,sprites[i].color.g,sprites[i].color.b,alpha);
			}
			yield return null;
		}
		if(textMeshes != null){
				for(int i = 0; i < textMeshes.Length; i++)
					textMeshes[i].color = new Color(textMeshes[i].color.r,textMeshes[i].color.g,textMeshes[i].color.b,1);
			}
			if(sprites != null){
				for(int i = 0; i < sprites.Length; i++)
					sprites[i].color = new Color(sprites[i].color.r,sprites[i].color.g,sprites[i].color.b,1);
			}
			target.transform.localScale = new Vector3(scale,scale,1);
	}
	
	public IEnumerator setEmotion(int id){
		
		Debug.Log("emotion" + id);
		emotion.gameObject.SetActive(true);
		emotion.Play("emotion" + id);
		yield return new WaitForSeconds(3);
		emotion.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// An empty message does nothing. Otherwise the bubble starts at scale 0, is sized one frame
	/// later, pops in alongside, and is hidden after 2 s.
	/// </summary>
	public IEnumerator setChatText(string chat){
		if(chatLB != null && chatText != null && !chat.Equals(string.Empty)){
			chatLB.gameObject.SetActive(true);
			chatText.gameObject.SetActive(true);
			chatLB.gameObject.transform.localScale = new Vector3(0,0,1);
			yield return null;
			Debug.Log("chat:::::::::::"+chat);
			// The bubble is the text width plus 40, so text 100 wide gives a bubble 140 wide; the
			// height is kept.
			chatLB.dimensions = new Vector2(Config.GetWidthString(chat,chatText) + 40, chatLB.dimensions.y);
			chatText.text = chat;
			chatText.color = Color.black;
			chatLB.color = Color.white;
			StartCoroutine(SetScaleAndTransparent(1, chatLB.gameObject));
			
			
			
			yield return new WaitForSeconds(2);
			
			chatLB.gameObject.SetActive(false);
		}
		
		yield return null;
		
	}
	
	//effect
	public void setBalanceWithEffect(long amount){
		
		StartCoroutine(startBalanceEffect(amount));	
	}
	/// <summary>
	/// Counts linearly from the current cash to the target over 2 s. For example, going from 1000
	/// to 3000, it shows about 2000 after 1 s. It ends on the exact amount, or stops when the seat
	/// is emptied or given to another player.
	/// </summary>
	IEnumerator startBalanceEffect(long amount){
		
		tofu.god.model.MatchPlayer counted = player;
		long currentBalance = player.cash;
		long difference = amount - currentBalance;
	 	float t = Time.time;
		while (Time.time < t + 2 && player == counted){
			// Moving from 1000 to 3000, at 0.5 s this is 1000 + (long)(0.25 * 2000) = 1500. The
			// cast drops any fraction.
			SetBalance(currentBalance + (long)( (Time.time - t)/2 * difference ));
			yield return null;
		}
		
		if(player == counted)
			SetBalance(amount);
	}
	
	/// <summary>
	/// Writes the amount into player.cash, then mirrors it to the cash label and to avatarPlayer's
	/// own balance display.
	/// </summary>
	public void SetBalance(long amount)
	{
		this.player.cash = amount;
		if(cashLabel != null){
			cashLabel.text = "©^Cfcc530ff" + Config.ConvertAmountToShortText(player.cash);
		}
		if(avatarPlayer != null){
			avatarPlayer.setBalanceWithEffect(player.cash);
		}
	}
	
	/// <summary>
	/// Shows the avatar renderer every time, but downloads only when the URL differs from the one
	/// stored in lastAvatarUrl.
	/// </summary>
	public void UpdateAvatar()
	{
		avatarGame.gameObject.SetActive(true);
		if(!lastAvatarUrl.Equals(user.avatarUrl)){
			StartCoroutine(Config.LoadAvatarURL(avatarGame, user.avatarUrl));
			lastAvatarUrl = user.avatarUrl;
		}
	}
	
	void TweenedSomeValue1 (float val) {
	}

	void TweenedSomeValue2 (float val) {
		// Changes only the alpha, keeping the text's RGB, so a fade does not reset its colour.
		Color c = chatText.color;
		c.a = val;
		chatText.color = c;
	}
	void TweenedSomeValue3 (float val) {
		Color c = chatLB.color;
		c.a = val;
		chatLB.color = c;
	}
	
	public void setMaster(bool master){
		
		
		if(avatarPlayer != null){
			avatarPlayer.setMaster(master);
		}
		
		
	}
	
	public void setQuickInvite(){
		if(moiNhanh != null){
			moiNhanh.gameObject.SetActive(true);
		}
		
		if(avatarPlayer != null){
			avatarPlayer.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Acts only on an empty seat (user null). The current screen name decides which table's info
	/// is sent.
	/// </summary>
	public void QuickInvite(){
		if(user == null){
			if(LockScene.currentScreen.Equals("MauBinhScreen")){
				ClientRequest.SendMoiNhanh(MauBinhScreen.table.info);
			}
			else if(LockScene.currentScreen.Equals("TienLenMienNamScreen") ||
					LockScene.currentScreen.Equals("TienLenMienBacScreen") ||
					LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") ||
					LockScene.currentScreen.Equals("XamScreen")){
				ClientRequest.SendMoiNhanh(TienLenBaseScreen.table.info);
			}else if(LockScene.currentScreen.Equals("TaLaScreen")){
				ClientRequest.SendMoiNhanh(TaLaScreen.table.info);
			}
		}

	}
	
	/// <summary>
	/// Creates the popup from Resources once, parents it under the active screen and places it at
	/// posPopupInfo. Later calls reuse the instance and only reposition it. MauBinh passes
	/// avatarPlayer.avatar, while the other screens pass avatarGame.
	/// </summary>
	public void showPopupInfo(){
		if(ShortInfoPopup.Instance == null){
			ShortInfoPopup popup = Instantiate(Resources.Load("ShortInfoPopup",typeof(ShortInfoPopup))) as ShortInfoPopup;
			if(LockScene.currentScreen.Equals("MauBinhScreen")){
				popup.transform.parent = MauBinhScreen.Instance.gameObject.transform;
				popup.transform.localPosition = posPopupInfo;
				popup.gameObject.SetActive(true);
				popup.show(user, avatarPlayer.avatar,player.cash);
			}
			else if(LockScene.currentScreen.Equals("TienLenMienNamScreen") ||
					LockScene.currentScreen.Equals("TienLenMienBacScreen") ||
					LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") ||
					LockScene.currentScreen.Equals("XamScreen")){
				popup.transform.parent = TienLenBaseScreen.Instance.gameObject.transform;
				popup.transform.localPosition = posPopupInfo;
				popup.gameObject.SetActive(true);
				popup.show(user, avatarGame,player.cash);
			}
			else if(LockScene.currentScreen.Equals("TaLaScreen")){
				popup.transform.parent = TaLaScreen.Instance.gameObject.transform;
				popup.transform.localPosition = posPopupInfo;
				popup.gameObject.SetActive(true);
				popup.show(user, avatarGame,player.cash);
			}
		}
		else
		{
			
			if(LockScene.currentScreen.Equals("MauBinhScreen")){
				ShortInfoPopup.Instance.show(user, avatarPlayer.avatar,player.cash);
			}else{
				ShortInfoPopup.Instance.show(user, avatarGame,player.cash);
			}
			ShortInfoPopup.Instance.transform.localPosition = posPopupInfo;
		}
	}
	
	/// <summary>
	/// Paired with resetBlur. countDownSprite1 changes only when avatarPlayer exists.
	/// </summary>
	public void setPlayerBlur(){
		if(avatarPlayer != null){
			avatarPlayer.setBlur();
			countDownSprite1.ValueF = 1;
		}
	}
	
	public void resetBlur(){
		if(avatarPlayer != null){
			avatarPlayer.resetBlur();
			countDownSprite1.ValueF = 0;
		}
	}
	
	/// <summary>
	/// Shows the wait sprite; resetWaitStatus hides it again.
	/// </summary>
	public void waitplayer(){
		if(waitPlayerText != null){
			waitPlayerText.gameObject.SetActive(true);
		}
	}
	
}
