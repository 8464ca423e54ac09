/*
 * Runs the client side of a card round at a four-seat table in Unity. Server callbacks move
 * CardGame objects through coroutines and iTween tweens, and the local player's button presses go
 * back out through ClientRequest. Most network-facing entry points wrap their work in
 * ThreadControl.QueueOnMainThread; the coroutine that follows updates shared lists: the local
 * hand, cast row, taken cards and melds here, and the same per-seat lists on each listPlayer
 * entry. A round runs from TableStart through the dealing coroutine and the per-turn
 * turn/CountDown cycle, into the cast, draw, take, move, lay-down and send handlers, then on to
 * SetTableEnd, WaitForNextMatch, reset and NextMatch. Order rests on two flags: chiaXong, which
 * the turn, timer and end coroutines wait for, and Actionfinish, which each action clears and sets
 * again so the end-of-round display waits for the last animation.
 */
using UnityEngine;
using System.Collections;
using tofu.god.model;
using System.Collections.Generic;

/// <summary>
/// Kept as a single live screen through the static instance, which Awake replaces. Other code can
/// reach the current table and the loadScreenDone flag through static members without holding a
/// reference to the screen.
/// </summary>
public class TaLaScreen : MonoBehaviour
{
	/// <summary>
	/// Seeded from Config.currentTable in Awake and replaced by TableJoin(Table) and showReconnect.
	/// Every seat lookup, the master check for the start buttons and the round state read through
	/// this object.
	/// </summary>
	public static Table table;
	/// <summary>
	/// The local player's hand in display order. ResetPosListCardOnMyHand places entry i at x =
	/// -250 + i*d, and sortByCombo replaces the list object itself, so code should not keep an old
	/// reference to it.
	/// </summary>
	public List<CardGame> listCardGameInMyHand = new List<CardGame>();
	/// <summary>
	/// Seat views. Index 0 shows the local player whenever that player holds a seat (see
	/// SetPlayerPos). Several loops walk a fixed four entries, and the cast, meld and taken-card
	/// layouts hard-code offsets for indices 1 to 3, so the array needs at least four entries.
	/// </summary>
	public MatchPlayerGame[] listPlayer;
	public CardGame cardPrefab;
	/// <summary>
	/// Parent for the draw pile, the cast cards, the melds and the revealed hands. reset destroys
	/// every child, which is how table cards are cleared between rounds.
	/// </summary>
	public Transform listCardGameOnTableTransform;
	/// <summary>
	/// Holds only the cards being dealt. ChiaBai fetches them back with GetChild(countCard), so
	/// their child order must match the order in which they were created.
	/// </summary>
	public Transform listCardGameChiaBaiOnTableTransform;
	/// <summary>
	/// The face-down draw pile. The last element is the visual top card, and bocbai always takes
	/// that one.
	/// </summary>
	public List<CardGame> listCardGameCanTakeOnTable = new List<CardGame> ();
	public GameObject startButton;
	public GameObject startAuto;
	public GameObject startButtonAuto;
	public tk2dTextMesh secondLabel;
	public GameObject xepBaiButton;
	public static bool loadScreenDone = false;
	/// <summary>
	/// Horizontal gap between hand cards. With the default 71, slot 9 lands at x = -250 + 9*71 =
	/// 389.
	/// </summary>
	public float d = 71;

	/// <summary>
	/// Cards the local player took from other players' cast rows. They stay in the hand as well,
	/// and ConfigCardGameManager checks receive this list so taken cards can be treated apart from
	/// the rest. showHabai removes the entries that end up in a laid meld.
	/// </summary>
	public List<CardGame> listCardTakeScore  = new List<CardGame> ();
	/// <summary>
	/// The local cast row. Slot k sits at x = 255 + 35k. Once the row holds four or more cards,
	/// checkHa reports that the player has reached the lay-down step.
	/// </summary>
	public List<CardGame> listCardGameCast  = new List<CardGame> ();
	/// <summary>
	/// Every card placed on the table this round. It is only added to, and reset clears it.
	/// </summary>
	private List<CardGame> listCardGameOnTable = new List<CardGame> ();
	/// <summary>
	/// The local player's laid melds, one inner list per meld. resetPosHaBai stacks them by row
	/// index, and guibaiAction appends cards sent onto them.
	/// </summary>
	public List<System.Collections.Generic.List<CardGame>> listPhom = new List<System.Collections.Generic.List<CardGame>> ();

	public tk2dSprite quitIcon1;
	public tk2dSprite quitIcon2;
	public GameObject danhButton;
	public GameObject haButton;
	public GameObject guiButton;
	public GameObject bocbaiButton;
	
	public bool canCast = false;
	/// <summary>
	/// False from reset until dealing (ChiaBai) or a rebuild (showReconnect, JoinTableWhilePlaying)
	/// finishes. turn, CountDown and SetTableEnd spin on it every frame, so nothing turn-related
	/// happens while cards are still flying.
	/// </summary>
	public bool chiaXong = false;
	/// <summary>
	/// Cleared when an action starts (request sent or animation begun) and set once it settles.
	/// SetTableEnd will not show results until it is true, so every action path has to end by
	/// setting it.
	/// </summary>
	public bool Actionfinish = false;
	
	/// <summary>
	/// Number of opponent cards cast this round. Each new opponent card starts at z = -450 -
	/// countCardDown, so later cards start further back.
	/// </summary>
	private int countCardDown = 0;

	/// <summary>
	/// One 2D anchor per seat index, matching listPlayer. Dealt, drawn, rebuilt and taken cards for
	/// a seat fly to, or are spread out from, this point.
	/// </summary>
	public Vector2[] listPosChiaBai;
	/// <summary>
	/// Set by SetPlayerPos to the number of occupied seats, and read by the start-button logic (1,
	/// 2, or 3 and more). sortByCombo also increments it and uses its parity to switch sort mode,
	/// so between SetPlayerPos calls its value is not always a seat count.
	/// </summary>
	private int count = 0;

	public GameObject cuoclon;
	public tk2dTextMesh cuoclontext;
	public GameObject chatButton;
	public GameObject quickPaymentButton;
	public tk2dTextMesh infoTableLabel;
	public tk2dTextMesh numcardText;
	/// <summary>
	/// Cards left in the draw pile as shown on numcardText. bocbai lowers it by one per draw and
	/// hides the label once it reaches 0.
	/// </summary>
	public int numCard = 0;

	/// <summary>
	/// User ids registered as leaving. A departure can be deferred until the seat is free to clear,
	/// so entries are consumed later by TableJoin(MatchPlayer), ShowQuit and WaitForNextMatch.
	/// </summary>
	private List<int> quiterId = new List<int>();
	/// <summary>
	/// Set by ShowDKQuit. When true, WaitForNextMatch loads ManageTableScreen instead of preparing
	/// another round.
	/// </summary>
	private bool quit = false;
	private GameObject emotionList;
	private GameObject chatBox;


	/// <summary>
	/// Ids reported through showQuickShop during a round. Together with isNotEnoughMoney, this list
	/// decides in WaitForNextMatch whether the quick-payment flow runs before the next round.
	/// </summary>
	private List<int> notnenoughID = new List<int>();
	bool isNotEnoughMoney = false;
	/// <summary>
	/// Seats that callQuickShop found in notnenoughID. TableStart and NextMatch clear it.
	/// </summary>
	public List<MatchPlayerGame> listWait = new List<MatchPlayerGame>();

	private bool anxong;
	private bool chuyenbaixong;
	private int lastIdTurn = -1;
	private int lastIdCast = -1;

	/// <summary>
	/// Set when a card is taken from, or moved out of, a local cast row that held four cards.
	/// checkHaBai reads it to decide whether an empty lay-down still leads to the send check. reset
	/// clears it.
	/// </summary>
	public bool taiHa;
	private List<HandGame> partitions = new List<HandGame>();

	/// <summary>
	/// SetTableEnd waits while showMS is true and this is false. ShowMatchSteal and reset both set
	/// it back to false.
	/// </summary>
	public bool isShowMatchStealFinish = false;

	public GameObject endEffect;

	/// <summary>
	/// Backing field for Instance. Awake sets it, and OnDestroy clears it only if it still points
	/// to this screen.
	/// </summary>
	private static TaLaScreen instance = null;
	public static TaLaScreen Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Destroying the previous instance's GameObject leaves one live screen. The table is taken
	/// from Config before Start reads it.
	/// </summary>
	void Awake(){
		
		if(instance != null)Destroy(instance.gameObject);
		instance = this;
		table = Config.currentTable;
			
	}
	void OnDestroy(){
		// An older screen destroyed after the newest one woke leaves Instance to the newest.
		if(instance == this)
			instance = null;
	}
	// Use this for initialization
	void Start ()
	{
		string gamename;
		gamename = "TÁ LẢ";
		// When a table is present, its id and minimum bet go into the label, the lock overlay is
		// hidden, and the same TableJoin path as a later join builds the seats; loadScreenDone is
		// raised at the end of that path. With no table, only loadScreenDone is raised.
		if(table != null){
			infoTableLabel.text = "^Cfeb300ffBàn ^C817f80ff" + gamename + "^Cffffffff " + table.info.id;
			infoTableLabel.text += "\n^Cfeb300ffMức cược^Cffffffff " + Config.ConvertAmountToShortText(table.info.minBet);
			LockScene.Instance.SetTransparent();
			LockScene.Instance.gameObject.SetActive(false);
			TableJoin(table);
		}
		else
		{
			loadScreenDone = true;
		}
		// Runs whether or not a table is present.
		ClientRequest.requestQuickShop();
	}
	
	/// <summary>
	/// Lays out the chat and quick-payment buttons from the shop item list. With no items, payment
	/// is hidden and chat moves to x 585; otherwise payment is shown and chat sits at x 494 beside
	/// it. WaitForNextMatch later uses quickPaymentButton.activeSelf to choose between opening the
	/// payment popup and cancelling the quick shop.
	/// </summary>
	public void SetQuickPayment(List<ShopItem> listItem)
	{
		if(listItem.Count <= 0)
		{
			quickPaymentButton.SetActive(false);
			chatButton.transform.localPosition = new Vector3(585,313,250);
		}
		else{
			quickPaymentButton.SetActive(true);
			chatButton.transform.localPosition = new Vector3(494f,313,250);
		}
		chatButton.SetActive(true);
	}

	void Update(){
	}

	// call when other player join table
	public void TableJoin(Table _table){
		// Runs on the main thread. It replaces the table, then re-maps seats through SetPlayerPos,
		// which also refreshes count. A FREE table gets start controls for the new seat count, and
		// a PLAYING table is rebuilt by JoinTableWhilePlaying. loadScreenDone is raised afterwards
		// in both cases.
		ThreadControl.QueueOnMainThread(delegate{
			table = _table;
			LockScene.Instance.gameObject.SetActive(false);
			SetPlayerPos();
			
			if(table.state == Table.FREE){
				
				// Stopping the running countdown first means a changed seat count restarts it at
				// 10 instead of running two countdowns at once. This works because WaitToStart is
				// always started by name.
				StopCoroutine("WaitToStart");
				// One seat shows no start control. Two seats show the manual start button, to the
				// master only. Three or more show the auto panel to everyone, with its button only
				// for the master, and start the 10-second countdown. The same block repeats in
				// TableJoin(MatchPlayer), ShowQuit, SetMaster and NextMatch.
				if(count == 1)
				{
					startButton.SetActive(false);
					startAuto.SetActive(false);
				}
				else if(count == 2){
					if(table.master.user.tid.id == Config.user.tid.id){
						startButton.SetActive(true);
						startAuto.SetActive(false);
					}
					else{
						startButton.SetActive(false);
						startAuto.SetActive(false);
					}
				}
				else if(count >= 3){
					startButton.SetActive(false);
					startAuto.SetActive(true);
					// set start auto button
					if(table.master.user.tid.id == Config.user.tid.id){
						startButtonAuto.SetActive(true);
					}
					else{
						startButtonAuto.SetActive(false);
					}
					secondLabel.text = "10";
					StartCoroutine("WaitToStart");
				}
			}
			else if(table.state == Table.PLAYING){
				StartCoroutine(JoinTableWhilePlaying());
			}
			loadScreenDone = true;
		});
	}

	/// <summary>
	/// Places one arriving player into table.players on the main thread. For each occupied seat it
	/// first checks whether that seat belongs to a registered leaver, and if so the newcomer takes
	/// it over. Otherwise a seat already holding the same user id is overwritten. Only if neither
	/// happens does the newcomer take the first empty seat.
	/// </summary>
	public void TableJoin(MatchPlayer other){
		ThreadControl.QueueOnMainThread(delegate{
			LockScene.Instance.gameObject.SetActive(false);
			SoundManager.Instance.vaoban();
			bool isIn = false;
			for(int i = 0; i < table.players.Length; i ++){
				if(table.players[i] != null)
				{
					for(int x = 0; x < quiterId.Count; x++)//kiem tra id nguoi thoat so sanh voi id cua nguoi vua moi join vao
					{
						if(table.players[i].user != null && table.players[i].user.tid.id == quiterId[x]){
							table.players[i] = other;
							isIn = true;
							// The leaver's id is dropped only when the newcomer is that same user.
							// A different newcomer taking a leaver's seat leaves the id in
							// quiterId for ShowQuit or WaitForNextMatch to process.
							if(other.user.tid.id == quiterId[x])
								quiterId.RemoveAt(x);
							break;
						}
					}
					// After a leaver swap, the seat now holds other, so this test matches and the
					// scan stops at that seat.
					if(table.players[i].user.tid.id == other.user.tid.id)
					{
						table.players[i] = other;
						isIn = true;
						break;
					}
					else{
						if(isIn){
							break;
						}
					}
				}
			}
			
			// SetPlayerPos runs only on this branch, so a replacement in an existing seat keeps
			// the current view mapping and count.
			if(!isIn)
			{
				for(int i = 0; i < table.players.Length; i++){
					if(table.players[i] == null){
						table.players[i] = other;
						SetPlayerPos();
						break;
					}
				}
			}
			
			// count here is the value left by the most recent SetPlayerPos, or by sortByCombo if
			// it ran since.
			if(table.state == Table.FREE){
				
				StopCoroutine("WaitToStart");
				if(count == 1)
				{
					startButton.SetActive(false);
					startAuto.SetActive(false);
				}
				else if(count == 2){
					if(table.master.user.tid.id == Config.user.tid.id){
						startButton.SetActive(true);
						startAuto.SetActive(false);
					}
					else{
						startButton.SetActive(false);
						startAuto.SetActive(false);
					}
				}
				else if(count >= 3){
					startButton.SetActive(false);
					startAuto.SetActive(true);
					// set start auto button
					if(table.master.user.tid.id == Config.user.tid.id){
						startButtonAuto.SetActive(true);
					}
					else{
						startButtonAuto.SetActive(false);
					}
					secondLabel.text = "10";
					StartCoroutine("WaitToStart");
				}
			}
		});
	}

	// count down for start auto
	IEnumerator WaitToStart() {
		// Uses wall-clock time, so dropped frames do not stretch the 10 seconds. The label shows
		// 10 minus the whole seconds elapsed; for example, 3.7 s elapsed shows 7. When the loop
		// ends, StartTable runs. The local count shadows the field of the same name.
		float time = Time.time;
		float count = 0;
		
		while (Time.time < time + 10)
		{
			//text hien thi bat dau van moi
			
			secondLabel.text = (10-(int)(Time.time - time)) + string.Empty;
			// From the moment the label reads 6, deltaTime is accumulated so the tick sound plays
			// about once per second rather than once per frame.
			if(10 - (int)(Time.time - time) <= 6)
			{
				count += Time.deltaTime;
				if(count >= 1)
				{
					SoundManager.Instance.countDown();
					count = 0;
				}
			}
			yield return null;
		}
		StartTable();
	}

	// start game
	private void StartTable()
	{
		// Everyone hides the start controls, but only the table master sends MatchStart. The
		// master also raises the lock overlay until TableStart hides it again.
		StopCoroutine("WaitToStart");
		startButton.SetActive(false);
		startAuto.SetActive(false);
		if(table.master.user.tid.id == Config.user.tid.id){
			
			ClientRequest.MatchStart(table.info.tid);
			LockScene.Instance.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Begins a new round. StopAllCoroutines ends leftover countdowns, coin streams and waits from
	/// the previous round before reset destroys their cards. Leaver and payment bookkeeping is then
	/// cleared, ranks are zeroed, every seat is set to state 0, and dealing starts.
	/// </summary>
	public void TableStart(int maxBaiTrenTay, Card[] listCard){
		StopAllCoroutines();
		Resources.UnloadUnusedAssets();

		reset();
		endEffect.SetActive(false);

		quiterId.Clear();
		// Walks a fixed four seat views, as reset and NextMatch do.
		for(int i = 0; i < 4; i ++){
			listPlayer[i].resetWaitStatus();
		}

		listWait.Clear();
		notnenoughID.Clear();
		isNotEnoughMoney = false;
		
		for(int i = 0; i < table.players.Length; i ++){
			if(table.players[i] != null)
				table.players[i].rank = 0;
		}
		SoundManager.Instance.vanmoi();
		table.state = Table.PLAYING;
		SetStateForAllPlayer(0);	// dong trang thai waiting hien thi nut CHija bai
		
		startButton.SetActive(false);
		startAuto.SetActive(false);
		xepBaiButton.SetActive(true);
		
		listCardGameInMyHand.Clear();
		StartCoroutine(ChiaBai(maxBaiTrenTay, listCard));
		LockScene.Instance.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds the draw pile and a stack of cards to deal, then animates the deal one slot at a
	/// time. Slot l belongs to seat l % seats, and the local seat 0 receives listCard[l / seats]
	/// face up. Finally it flips the hand, sets the pile counter, raises chiaXong and Actionfinish,
	/// and sorts the hand.
	/// </summary>
	IEnumerator ChiaBai(int id10cay, Card[] listCard)
	{
		countCardDown = 0;
		
		// xoa tat ca cac la bai trong tay cua minh
		foreach (CardGame item in this.listCardGameInMyHand) {
			Destroy(item.gameObject);
		}
		this.listCardGameInMyHand.Clear();
		
		chiaXong = false;
        int countCard = 0;
        //************ hien thi hieu ung boc bai
		
        float sca = .6f;
		float rot = 0;
		
		int numOfPlayer = 0;
		for(int p = 0; p < listPlayer.Length; p++)
		{
			if(listPlayer[p].user != null)
			{
				listPlayer[p].waitNextMatchEffect.SetActive(false);
				numOfPlayer ++;
			}
		}
		
		// The pile holds 52 - 9*players - 1 cards. Example: 4 occupied seats give 52 - 36 - 1 = 15
		// pile cards, and with 3 seats, 24.
		for (int i = 0; i < 52 - numOfPlayer * 9 - 1; i++) {
			CardGame card = Instantiate(cardPrefab) as CardGame;
			card.transform.parent = listCardGameOnTableTransform;
			card.Show_NAM_XAP();
			card.state = CardGame.IN_TABLE;
			card.collider.enabled = false;
			card.transform.localScale = new Vector3(sca, sca, 1f);
			// Each pile card sits 0.4 higher and 1 nearer in z than the one before, so the last
			// card created is the visual top. That is why bocbai takes the last element.
			card.transform.localPosition = new Vector3(0, 70 + i * 0.4f, 250-i);
			
			listCardGameCanTakeOnTable.Add (card);
		}
		
		// Index of the top pile card. Deal-stack cards are offset by it so they sit exactly on the
		// pile top. With every seat filled, countCard equals l, so y = 70 + topPileIndex*0.4 and z
		// = 250 - topPileIndex; for 4 players that is y 75.6, z 236.
		int topPileIndex = 52 - numOfPlayer * 9 - 2;
		
		for(int l = 0; l < listCard.Length * (listPlayer.Length); l ++){
			int ll = l / listPlayer.Length;
			float xPos = 0;
			
			// Slot 0 of each round of dealing is the local seat, because SetPlayerPos puts the
			// local player in listPlayer[0]. Those cards are face up; other seats get face-down
			// cards with colliders off.
			if(l % listPlayer.Length == 0)
			{
				CardGame card = Instantiate(cardPrefab) as CardGame;
				card.SetCardGame_NAM_XAP(listCard[ll]);
				card.transform.parent = listCardGameChiaBaiOnTableTransform;
				
				card.transform.localScale = new Vector3(sca, sca, 1f);
				card.transform.localPosition = new Vector3(xPos, 70 + countCard*0.4f - l*0.4f + topPileIndex*0.4f, 250 + l - topPileIndex - countCard);
				
				countCard ++;
			}
			else if(listPlayer[l%listPlayer.Length].user != null){
				
				CardGame card = Instantiate(cardPrefab) as CardGame;
				card.Show_NAM_XAP();
				card.collider.enabled = false;
				card.transform.parent = listCardGameChiaBaiOnTableTransform;
				
				card.transform.localScale = new Vector3(sca, sca, 1f);
				card.transform.localPosition = new Vector3(xPos, 70 + countCard*0.4f - l*0.4f + topPileIndex*0.4f, 250 + l - topPileIndex - countCard);
				
				countCard ++;
			}
		}
		
		countCard = 0;
        for (int l = 0; l < listCard.Length * (listPlayer.Length); l++)
        {
			int ll = l / listPlayer.Length;
			
			
			
            // The 0.03 s wait comes before the seat check, so empty seats still use up time. With
            // 9 cards and 4 seats, 36 slots take about 1.08 s.
            yield return new WaitForSeconds(0.03f);
			if(l % listPlayer.Length == 0)
			{
				// Cards are fetched by child index in creation order. The skip conditions here
				// must stay in step with the creation loop above, or a later slot will pick up the
				// wrong card.
				CardGame card = listCardGameChiaBaiOnTableTransform.GetChild(countCard).GetComponent<CardGame>();
				this.listCardGameInMyHand.Add(card);
				
				Vector3 v = card.transform.localPosition;
				v.z = 100;
				card.transform.localPosition = v;
				card.transform.localRotation = Quaternion.Euler(0,0,180);
				SoundManager.Instance.chiaBai();
				StartCoroutine(card.SetScale(1, 0.45f));
				StartCoroutine(card.SetRotateZ (rot, 0.45f));
				// Hand slot ll goes to x = -250 + ll*d and z = 320 - 2*ll; with d = 71, slot 3
				// lands at (-37, -275, 314). iTween delivers onComplete CardCloseBack to the
				// card's own GameObject, since no target is given.
				iTween.MoveTo (card.gameObject, iTween.Hash ("position", new Vector3 (-250 + ll * d, -275, 320 - ll * 2), "time", 0.45f, "islocal", true, "easeType", iTween.EaseType.easeOutCirc, "onComplete", "CardCloseBack"));
				
				countCard ++;
			}
			else{
				if(listPlayer[l%listPlayer.Length].user != null && listPlayer[l%listPlayer.Length].player.state != -1){
	                CardGame card = listCardGameChiaBaiOnTableTransform.GetChild(countCard).GetComponent<CardGame>();
					
					Vector3 v = card.transform.localPosition;
					v.z = 100;
					card.transform.localPosition = v;
					card.transform.localRotation = Quaternion.Euler(0,0,180);
					SoundManager.Instance.chiaBai();
					StartCoroutine(card.SetRotateZ (rot, 0.45f));
					// Other seats' cards pile up at that seat's anchor, with z dropping by 2 per
					// dealt card so later cards draw in front. CardDeactive is delivered to each
					// card on arrival.
					iTween.MoveTo (card.gameObject, iTween.Hash ("position", new Vector3 (listPosChiaBai[l%listPlayer.Length].x, listPosChiaBai[l%listPlayer.Length].y, 300 - countCard*2), "time", 0.45f, "islocal", true, "easeType", iTween.EaseType.easeOutCirc, "onComplete", "CardDeactive"));
					countCard ++;
				}
			}
        }


        // Remaining-card labels appear only for seats 1 to 3 whose player is in state 0.
        for (int i = 1; i < this.listPlayer.Length; i++)
        {
            if (this.listPlayer[i] != null)
            {
                if (this.listPlayer[i].user != null && this.listPlayer[i].player.state == 0)
                {
                    this.listPlayer[i].remainingCardsLabel.gameObject.SetActive(true);
                }
            }
        }

        yield return new WaitForSeconds(0.2f);

		// tam bo cac la bai vao deck
        for (int i = 0; i < listCardGameInMyHand.Count; i++)
        {
			// Flip delays of 0.05*(12 - i) start the right-hand cards first: i = 9 waits 0.15 s
			// and i = 0 waits 0.6 s. Each card receives QuayNot when its rotation ends.
			iTween.RotateTo (listCardGameInMyHand[i].gameObject, iTween.Hash ("y", 270, "time", 0.09f, "delay", 0.05f * (12 - i), "easeType", iTween.EaseType.linear, "onComplete", "QuayNot"));
		}
		
		yield return new WaitForSeconds(0.47f);
		
		// Unblocks the turn and timer coroutines that were waiting for the deal to finish.
		chiaXong = true;
		// The draw counter shown is topPileIndex + 1, which equals the number of pile cards built above.
		// Example: 4 players gives 15.
		numCard = topPileIndex + 1;
		numcardText.gameObject.SetActive(true);
		numcardText.text = string.Empty + (topPileIndex + 1);
		
		yield return new WaitForSeconds(0.5f);
		// sortByCombo runs last so the hand order is settled after the flip. It also increments
		// count.
		Actionfinish = true;
		sortByCombo();
	}

	// quit table
	private void Quit()
	{
		//send quit message
		ClientRequest.TableQuit();
	}
		
	/// <summary>
	/// A value of 1 registers a departure after the round: both icons are mirrored with an x scale
	/// of -1, and WaitForNextMatch will leave the table. Any other value cancels the request and
	/// restores the icons.
	/// </summary>
	public void ShowDKQuit(int _quit)
	{
		if(_quit == 1)
		{
			quit = true;
			quitIcon1.scale = new Vector3(-1,1,1);
			quitIcon2.scale = new Vector3(-1,1,1);
			Toat2.Instance.ShowToat("Đăng ký rời phòng thành công");
		}
		else
		{
			quit = false;
			quitIcon1.scale = new Vector3(1,1,1);
			quitIcon2.scale = new Vector3(1,1,1);
			Toat2.Instance.ShowToat("Hủy rời phòng thành công");
		}
	}

	/// <summary>
	/// Turning off the colliders stops both buttons from receiving clicks. The sprites are tinted a
	/// uniform grey (about 0.51 per channel) to show they are disabled.
	/// </summary>
	private void setDisableChat(){
		chatButton.collider.enabled = false;
		tk2dSprite sp = chatButton.GetComponentInChildren<tk2dSprite> ();
		if (sp != null) {
			sp.color = new Color(0.509804f, 0.509804f, 0.509804f, 1f);
		}

		quickPaymentButton.collider.enabled = false;
		sp = quickPaymentButton.GetComponentInChildren<tk2dSprite> ();
		if (sp != null) {
			sp.color = new Color(0.509804f, 0.509804f, 0.509804f, 1f);
		}	
	}

	// call when other player joint out
	public void ShowQuit(int fromId)
	{
		// Records the leaver, then clears what can be cleared now. During play, only seats whose
		// state is neither 0 nor 1 are emptied; other entries stay in quiterId for
		// WaitForNextMatch. On a FREE table, every listed id is removed at once, the list is
		// emptied, seats are re-mapped and the start controls refreshed. If the local player is
		// among those cleared, ManageTableScreen loads.
		quiterId.Add(fromId);
		if(fromId == Config.user.tid.id){
			setDisableChat();
		}
		if(table.state == Table.PLAYING){//he thong quit tu hoan thanh xong van bai
			// Walks backwards because matched entries are removed with RemoveAt(z). Lower,
			// unvisited indices keep their positions.
			for(int z = quiterId.Count - 1; z >= 0; z --){
				for(int x = 0; x < listPlayer.Length; x ++){
					if(listPlayer[x].user != null && listPlayer[x].user.tid.id == quiterId[z] && listPlayer[x].player.state != 0 && listPlayer[x].player.state != 1){
						if(listPlayer[x].user.id == Config.user.id){
								LockScene.Instance.LoadLevel("ManageTableScreen");
								return;
						}
						listPlayer[x].Reset();
						break;
					}
				}
				for(int i = 0; i < table.players.Length; i ++){
					if(table.players[i] != null && table.players[i].user != null && table.players[i].user.tid.id == quiterId[z] && table.players[i].state != 0 && table.players[i].state != 1){
						SoundManager.Instance.roiban();
						table.players[i].user = null;
						table.players[i] = null;
						quiterId.RemoveAt(z);
						break;
					}
				}
			}
		}
		else if(table.state == Table.FREE){	//he thong quit truoc khi bat dau van moi
			// Walks forward with no removals; the Clear after the loop empties the list in one
			// step.
			for(int z = 0; z < quiterId.Count; z ++){
				if(quiterId[z] == Config.user.tid.id){
					LockScene.Instance.LoadLevel("ManageTableScreen");
					return;
				}
				
				for(int x = 0; x < listPlayer.Length; x ++){
					if(listPlayer[x].user != null && listPlayer[x].user.tid.id == quiterId[z]){
						listPlayer[x].Reset();
						listPlayer[x].resetWaitStatus();
					}
				}
				for(int i = 0; i < table.players.Length; i ++){
					if(table.players[i] != null && table.players[i].user != null && table.players[i].user.tid.id == quiterId[z]){
						table.players[i].user = null;
						table.players[i] = null;
					}
				}
				
			}
			quiterId.Clear();

			StopCoroutine("WaitToStart");
			
			SetPlayerPos();
			if(count == 1)
			{
				startButton.SetActive(false);
				startAuto.SetActive(false);
			}
			else if(count == 2){
				if(table.master.user.tid.id == Config.user.tid.id){
					startButton.SetActive(true);
					startAuto.SetActive(false);
				}
				else{
					startButton.SetActive(false);
					startAuto.SetActive(false);
				}
			}
			else if(count >= 3){
				startButton.SetActive(false);
				startAuto.SetActive(true);
				// set start auto button
				if(table.master.user.tid.id == Config.user.tid.id){
					startButtonAuto.SetActive(true);
				}
				else{
					startButtonAuto.SetActive(false);
				}
				secondLabel.text = "10";
				StartCoroutine("WaitToStart");
			}
		}
	}
	
	/// <summary>
	/// Only the id on the current master's user object is changed; table.master still points to the
	/// same object. On a FREE table, seats and home icons are then recomputed and the start
	/// controls refreshed.
	/// </summary>
	public void SetMaster(int fromId){
		table.master.user.tid.id = fromId;
		if(table.state == Table.FREE){
			StopCoroutine("WaitToStart");
			SetPlayerPos();
			if(count == 1)
			{
				startButton.SetActive(false);
				startAuto.SetActive(false);
			}
			else if(count == 2){
				if(table.master.user.tid.id == Config.user.tid.id){
					startButton.SetActive(true);
					startAuto.SetActive(false);
				}
				else{
					startButton.SetActive(false);
					startAuto.SetActive(false);
				}
			}
			else if(count >= 3){
				startButton.SetActive(false);
				startAuto.SetActive(true);
				// set start auto button
				if(table.master.user.tid.id == Config.user.tid.id){
					startButtonAuto.SetActive(true);
				}
				else{
					startButtonAuto.SetActive(false);
				}
				secondLabel.text = "10";
				StartCoroutine("WaitToStart");
			}
		}
	}
	
	// emotion button click
	void OnEmetionButtonClick()
	{
		// Toggles the emotion list. The first click instantiates it under this screen and the next
		// destroys it. Because Unity treats a destroyed object as equal to null, the click after
		// that creates it again.
		if(this.emotionList == null)
		{
			this.emotionList = Instantiate(Resources.Load ("listEmotion")) as GameObject;
			this.emotionList.transform.parent = this.transform;
		}
		else
		{
			Destroy(this.emotionList);
		}
	}
	// emotion on screen
	public void setEmotionIcon(int spriteID, int playerPos)
	{
		// playerPos is compared with user.id, so it carries a user id, not a seat index. Every
		// matching seat plays the emotion.
		ThreadControl.QueueOnMainThread(delegate{
			for(int i = 0; i < listPlayer.Length; i ++)
			{
				if(listPlayer[i].user != null && listPlayer[i].user.id == playerPos)
				{
					listPlayer[i].startEmotion(spriteID);
				}
			}
		});
	}
	
	// other player send chat
	public void setChat(string Chat, int playerPos){
		// playerPos is a user id here too. The lock overlay is also hidden when a chat line
		// arrives.
		ThreadControl.QueueOnMainThread(delegate{
			LockScene.Instance.gameObject.SetActive(false);
			for(int i = 0; i < listPlayer.Length; i ++)
			{
				if(listPlayer[i].user != null && listPlayer[i].user.id == playerPos)
				{
					listPlayer[i].startChat(Chat);
				}
			}
		});
	}
	
	// chax button click
	void OnChatButtonClick()
	{
		// Same toggle pattern as the emotion list, using the chatBox prefab.
		if(this.chatBox == null)
		{
			this.chatBox = Instantiate(Resources.Load ("chatBox")) as GameObject;
			this.chatBox.transform.parent = this.transform;
		}
		else
		{
			Destroy(this.chatBox);
		}
	}
	// show chinh gold player (add or minus gold)
	public void ShowBalancePlayer(Balance userBalance){
		// The balance animation is delayed by SetShowBalancePlayer. If a shortage was reported
		// this round, the balance belongs to the local user, and that user's id is in
		// notnenoughID, any open quick-payment popup is closed.
		StartCoroutine(SetShowBalancePlayer(userBalance));

		if(isNotEnoughMoney){
			for(int i = 0; i < notnenoughID.Count; i ++){
				if(Config.user.id == userBalance.userId && notnenoughID[i] == Config.user.id && QuickPaymentPopUp.Instance != null){
					QuickPaymentPopUp.Instance.isNotEnoughMoney = false;
					QuickPaymentPopUp.Instance.Close();
				}
			}
		}
	}
	/// <summary>
	/// Waits 1.5 s before animating, then updates only the first seat whose user id matches.
	/// </summary>
	IEnumerator SetShowBalancePlayer(Balance userBalance){
		yield return new WaitForSeconds(1.5f);
		for(int i = 0; i < listPlayer.Length; i++)
		{
			if(listPlayer[i].user != null && listPlayer[i].user.id == userBalance.userId)
			{
				listPlayer[i].setBalanceWithEffect(userBalance.gold);
				break;
			}
		}
	}

	public void RequestQuickShop(){
		QuickPaymentPopUp p = Instantiate(Resources.Load("QuickPaymentPopUp", typeof(QuickPaymentPopUp))) as QuickPaymentPopUp;
		p.transform.parent = this.transform;
	}
	
	/// <summary>
	/// Only records the id here. The popup or wait marker is shown in WaitForNextMatch through
	/// callQuickShop.
	/// </summary>
	public void showQuickShop(int id){
		isNotEnoughMoney = true;
		notnenoughID.Add (id);
	}

	/// <summary>
	/// Each seat whose user id is in notnenoughID is added to listWait. The local user gets a
	/// quick-payment popup with its countdown flags set, or the existing popup's countdown is
	/// rerun; other players get a wait marker. If any other player was marked, the coroutine holds
	/// for 14 s, and WaitForNextMatch yields on it before starting the next round.
	/// </summary>
	public IEnumerator callQuickShop(List<int> id){
		bool iswait = false;
		for(int i = 0; i < listPlayer.Length; i ++){
			for(int j = 0; j < notnenoughID.Count; j ++){
				if(listPlayer[i].user != null && listPlayer[i].user.id == notnenoughID[j]){
					listWait.Add(listPlayer[i]);
					if(listPlayer[i].user.id == Config.user.id){
						if(QuickPaymentPopUp.Instance == null){
							QuickPaymentPopUp p = Instantiate(Resources.Load("QuickPaymentPopUp", typeof(QuickPaymentPopUp))) as QuickPaymentPopUp;
							p.transform.parent = this.transform;
							p.isNotEnoughMoney = true;
							p.isCountDown = true;
						}else{
							QuickPaymentPopUp.Instance.RunCountDown();
						}
						break;
					}else{
						listPlayer[i].waitplayer();
						iswait = true;
					}
				}
			}
		}
		if(iswait){
			yield return new WaitForSeconds(14);
		}
	}

	public void ShowTurn(int fromId)
	{
		// Starts the turn coroutine directly, without queueing it through ThreadControl.
		StartCoroutine(turn(fromId));
	}
	
	/// <summary>
	/// Waits for the deal, then clears every timer ring and restarts the named CountDown for
	/// fromId. Starting it by name lets other handlers stop it with StopCoroutine("CountDown"). It
	/// then decides which buttons the player whose turn it is may use.
	/// </summary>
	IEnumerator turn(int fromId){
		while(!chiaXong){
			yield return null;
		}
		StopCoroutine("CountDown");
		for(int i = 0; i < this.listPlayer.Length; i ++){
			if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
				if(this.listPlayer[i].user.vip > 0)
				{
					this.listPlayer[i].vipIcon1.SetActive(true);
				}
				this.listPlayer[i].countDownSprite.ValueF = 0;
				this.listPlayer[i].countDownSprite1.ValueF = 0;
			}
		}
		StartCoroutine("CountDown", fromId);

		// The Count - 1 bound keeps the highlight on the newest card of each cast row, the only
		// one that can still be taken.
		for(int i = 0; i < listCardGameCast.Count -1 ; i ++){
			listCardGameCast[i].activeCanScore(false);
		}
		
		for(int i = 0; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null){
		   		if(listPlayer[i].user != null){
					for(int j = 0; j < listPlayer[i].listCardGameCast.Count - 1; j++){
						listPlayer[i].listCardGameCast[j].activeCanScore(false);
					}
				}
			}
		}
		
		if(fromId == Config.user.tid.id){
			yield return new WaitForSeconds(0.25f);
			// A hand of 10 shows only the cast button. Any other count shows the draw button and
			// checks whether the newest card of the seat from findPlayerBehind can be taken.
			if(listCardGameInMyHand.Count == 10){
				danhButton.gameObject.SetActive(true);
				guiButton.gameObject.SetActive(false);
				haButton.gameObject.SetActive(false);
				bocbaiButton.SetActive(false);
			}else{
				danhButton.gameObject.SetActive(false);
				guiButton.gameObject.SetActive(false);
				haButton.gameObject.SetActive(false);
				bocbaiButton.SetActive(true);
				
				MatchPlayerGame duongbe = findPlayerBehind();
				if(duongbe != null){
					CheckCanTakeScore(duongbe.listCardGameCast);
				}
				
				// Shadows are turned off on all local cast cards except the newest.
				for(int i = 0; i < listCardGameCast.Count - 1; i ++){
					listCardGameCast[i].turnOffShadow();
				}
			}
		}else{
			danhButton.gameObject.SetActive(false);
			guiButton.gameObject.SetActive(false);
			haButton.gameObject.SetActive(false);
			bocbaiButton.SetActive(false);
		}
	}
	
	//count down for turn
	IEnumerator CountDown(int fromId)
	{
		// Waits for the deal. On the local turn, seat 0's two rings drain from 1 to 0 over 10 s
		// (alpha -= deltaTime/10). Warning sounds start once 12 minus the whole elapsed seconds is
		// 4 or less, that is, from 8 s elapsed, so the first warning plays near 9 s. For other
		// turns, the local action buttons are hidden and that seat's rings drain silently. Nothing
		// is sent when the time runs out.
		while(!chiaXong)
		{
			yield return null;
		}
		if(fromId == Config.user.tid.id)
		{
			float time = Time.time;
			this.listPlayer[0].vipIcon1.SetActive(false);
			this.listPlayer[0].countDownSprite.ValueF = 1;
			this.listPlayer[0].countDownSprite1.ValueF = 1;
			
			float alpha = 1;
			float count2 = 0;
			while (Time.time < time + 10)
			{
				alpha -= Time.deltaTime/10.0f;
				this.listPlayer[0].countDownSprite.ValueF = alpha;
				this.listPlayer[0].countDownSprite1.ValueF = alpha;

				if(12 - (int)(Time.time - time) <= 4)
				{
					count2 += Time.deltaTime;
					if(count2 >= 1)
					{
						SoundManager.Instance.hetGio();
						count2 = 0;
					}
				}
				yield return null;
			}

		}
		else {
			
			
			this.danhButton.gameObject.SetActive(false);
			this.guiButton.gameObject.SetActive(false);
			this.haButton.gameObject.SetActive(false);
			this.bocbaiButton.SetActive(false);
			
			for(int i = 0; i < this.listPlayer.Length; i ++)
			{
				if(listPlayer[i].user != null && listPlayer[i].user.tid.id == fromId)
				{
					float time = Time.time;
					this.listPlayer[i].vipIcon1.SetActive(false);
					this.listPlayer[i].countDownSprite.ValueF = 1;
					this.listPlayer[i].countDownSprite1.ValueF = 1;
					
					float alpha = 1;
					while (Time.time < time + 10)
					{
						alpha -= Time.deltaTime/10.0f;
						this.listPlayer[i].countDownSprite.ValueF = alpha;
						this.listPlayer[i].countDownSprite1.ValueF = alpha;

						yield return null;
					}
				}
			}
		}
	}


	//an bai

	public void sendPhomAn(Card card){
		// Sends the take request and raises the lock overlay. Actionfinish stays false until
		// anAction completes.
		LockScene.Instance.gameObject.SetActive(true);
		ClientRequest.sendPhom_an(card);
		Actionfinish = false;
	}


	public  void An(Card Card, int idan, int idvuadanh){
		ThreadControl.QueueOnMainThread(delegate{
			StartCoroutine(anAction(Card, idan, idvuadanh));
		});
	}

	/// <summary>
	/// Clears every take highlight, then finds the taker and the player who cast the card, and
	/// removes the card matching rank and suit from the caster's row. For the local taker, the card
	/// flies into the hand at (390, -275) and sortByCombo runs when it lands. For another taker, it
	/// joins that seat's taken list and resetListAn lays those out. After 0.4 s Actionfinish is
	/// raised and the timers are restarted.
	/// </summary>
	IEnumerator anAction(Card Card, int idan, int idvuadanh){
		LockScene.Instance.gameObject.SetActive(false);
		bocbaiButton.SetActive(false);
		MatchPlayerGame Wan = null;
		MatchPlayerGame vuadanh = null;
		CardGame cardg = null;
		SoundManager.Instance.AnTL();
		// Seats 1 to 3 here, with the local row handled just below, so seat 0 is never read
		// through its listPlayer entry.
		for(int i = 1; i < listPlayer.Length; i++){
			if(listPlayer[i] != null){
		   		if(listPlayer[i].user != null){
					for(int j = 0; j < listPlayer[i].listCardGameCast.Count; j++){
						listPlayer[i].listCardGameCast[j].activeCanScore(false);
					}
				}
			}
		}
		
		for(int j = 0; j < listCardGameCast.Count; j++){
			listCardGameCast[j].activeCanScore(false);
		}

		for(int i = 0; i < listPlayer.Length; i ++){
			
			if(listPlayer[i] != null){
				if(listPlayer[i].user != null){
					if(listPlayer[i].user.id == idan){
						Wan = listPlayer[i];
					}
					if(listPlayer[i].user.id == idvuadanh){
						if(idvuadanh != Config.user.tid.id){
							vuadanh = listPlayer[i];
							// The size is checked before removal, so a row of 4 shows the tai
							// marker and is left with 3. When the caster is local, taiHa is also
							// set.
							if(listPlayer[i].listCardGameCast.Count >= 4){
								listPlayer[i].tai.gameObject.SetActive(true);
							}
							for(int j = 0; j < vuadanh.listCardGameCast.Count; j++){
								if(vuadanh.listCardGameCast[j].card.rank == Card.rank && vuadanh.listCardGameCast[j].card.suit == Card.suit){
									cardg = vuadanh.listCardGameCast[j];
									cardg.activeCanScore(false);
									vuadanh.listCardGameCast.Remove(cardg);
								}
							}
						}else{
							if(listCardGameCast.Count >= 4){
								taiHa = true;
								listPlayer[0].tai.gameObject.SetActive(true);
							}
							for(int j = 0; j < listCardGameCast.Count; j++){
								if(listCardGameCast[j].card.rank == Card.rank && listCardGameCast[j].card.suit == Card.suit){
									cardg = listCardGameCast[j];
									cardg.activeCanScore(false);
									listCardGameCast.Remove(cardg);
								}
							}
						}
					}
				}
			}
		}

		cardg.collider.enabled = false;
		cardg.turnOffShadow();
		if(Wan.user.id == Config.user.tid.id){
			bocbaiButton.SetActive(false);
			listCardTakeScore.Add (cardg);
			Vector3 v = new Vector3(390, -275, 200);
			listCardGameInMyHand.Add(cardg);
			cardg.state = CardGame.IN_HAND;
			StartCoroutine(cardg.SetScale(1, 0.4f));
			// The completion target is this screen, so sortByCombo re-sorts the hand only after
			// the card lands. Until then it sits outside the normal slots.
			iTween.MoveTo (cardg.gameObject, iTween.Hash ("position", v, "time", 0.3f, "delay", 0.1f, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "sortByCombo", "easeType", iTween.EaseType.easeOutQuad));
			cardg.collider.enabled = true;
		}else{
			Wan.listCardTakeScore.Add(cardg);
			resetListAn();
		}
		
		cardg.anim.gameObject.SetActive(true);
		anxong = true;
		
		yield return new WaitForSeconds(0.4f);
		Actionfinish = true;

		// After taking, the local player's timer restarts and only the cast button is shown.
		if(Wan.user.id == Config.user.tid.id){
			StopCoroutine("CountDown");
			for(int i = 0; i < listPlayer.Length; i++){
				if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
					if(this.listPlayer[i].user.vip > 0){
						this.listPlayer[i].vipIcon1.SetActive(true);
					}
					this.listPlayer[i].countDownSprite.ValueF = 0;
					this.listPlayer[i].countDownSprite1.ValueF = 0;
				}
			}
			StartCoroutine("CountDown", idan);
			haButton.gameObject.SetActive(false);
			danhButton.SetActive(true);
			guiButton.SetActive(false);
		}else{
			StopCoroutine("CountDown");
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
					if(this.listPlayer[i].user.vip > 0){
						this.listPlayer[i].vipIcon1.SetActive(true);
					}
					this.listPlayer[i].countDownSprite.ValueF = 0;
					this.listPlayer[i].countDownSprite1.ValueF = 0;
				}
			}
			// For other takers, the timer restarts only if their cast row already has four or more
			// cards; checkHa uses the same threshold for the lay-down step.
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].user.id == idan){
					if(checkHa(listPlayer[i].listCardGameCast)){
						StartCoroutine("CountDown", idan);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// showaction calls this after the local player's own cast. Below four cast cards, all three
	/// action buttons are hidden. At four or more, if countAllPhom finds melds in the hand, the
	/// timer restarts, the lay-down button appears and the meld cards are preselected. With no
	/// melds, an empty lay-down is sent: with taiHa set and melds already laid, the send check
	/// follows; otherwise an empty send goes too.
	/// </summary>
	private void checkHaBai(){
		if(checkHa(listCardGameCast)){
			int countHaBai = ConfigCardGameManager.countAllPhom(listCardGameInMyHand);
			if(countHaBai > 0){
				StopCoroutine("CountDown");
				for(int i = 0; i < listPlayer.Length; i ++){
					if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
						if(this.listPlayer[i].user.vip > 0){
							this.listPlayer[i].vipIcon1.SetActive(true);
						}
						this.listPlayer[i].countDownSprite.ValueF = 0;
						this.listPlayer[i].countDownSprite1.ValueF = 0;
					}
				}
				StartCoroutine("CountDown", Config.user.tid.id);
				haButton.gameObject.SetActive(true);
				danhButton.SetActive(false);
				guiButton.SetActive(false);
				List<CardGame> ListphomHa = ConfigCardGameManager.getAllPhom(listCardGameInMyHand, listCardTakeScore);
				for(int i = 0 ; i < ListphomHa.Count; i ++){
					ListphomHa[i].InChoiceTaLa();
				}
			}else{
				if(taiHa && listPhom.Count > 0){
					List<HandPhom> phom = new List<HandPhom>();
					ClientRequest.sendHa(phom.ToArray());
					checkGui();
				}
				else{
					List<HandPhom> phom = new List<HandPhom>();
					ClientRequest.sendHa(phom.ToArray());
					List<Card> card = new List<Card> ();
					ClientRequest.sendGui(card.ToArray());
					haButton.gameObject.SetActive(false);
					danhButton.SetActive(false);
					guiButton.SetActive(false);
				}
			}
		}else{
			danhButton.SetActive(false);
			haButton.SetActive(false);
			guiButton.SetActive(false);
		}
	}

	/// <summary>
	/// Spreads each opponent's taken cards from their anchor in 45-unit steps. Seats 1 and 2 extend
	/// left from x - 100 with z rising; seat 3 extends right from x + 100 with z falling. Example:
	/// seat 1, third card (j = 2) is at anchor x - 190. Seat 0's taken cards stay in the hand.
	/// </summary>
	private void resetListAn(){
		//sap xep lai vi tri wan
		for(int i = 0 ; i < listPlayer.Length ; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null){
				for(int j = 0; j < listPlayer[i].listCardTakeScore.Count; j ++){
					if(i == 1){
						iTween.MoveTo (listPlayer[i].listCardTakeScore[j].gameObject, iTween.Hash ("position", new Vector3 (listPosChiaBai[i].x - 100 - j * 45, listPosChiaBai[i].y, 250 + j*2 ), "time", 0.45f, "islocal", true, "easeType", iTween.EaseType.easeOutCirc));
					}else if(i == 2)
					iTween.MoveTo (listPlayer[i].listCardTakeScore[j].gameObject, iTween.Hash ("position", new Vector3 (listPosChiaBai[i].x - 100 - j * 45, listPosChiaBai[i].y, 250 + j*2 ), "time", 0.45f, "islocal", true, "easeType", iTween.EaseType.easeOutCirc));
					else if(i == 3)
					iTween.MoveTo (listPlayer[i].listCardTakeScore[j].gameObject, iTween.Hash ("position", new Vector3 (listPosChiaBai[i].x + 100 + j * 45, listPosChiaBai[i].y, 250 - j*2 ), "time", 0.45f, "islocal", true, "easeType", iTween.EaseType.easeOutCirc));
				}
			}
		}
	}

	//chuyen bai
	public  void SwitchCard(Card card, int idlaybai, int IDchuyentoi){
		// Queues the move of one cast card from one player's row to another's onto the main
		// thread.
		ThreadControl.QueueOnMainThread(delegate{
			StartCoroutine( chuyenbai(card, idlaybai, IDchuyentoi));
		});
	}

	/// <summary>
	/// Scans seats 3 down to 1 and returns the first occupied seat in state 0. With all of seats 1
	/// to 3 playing, that is seat 3. Returns null when none qualifies.
	/// </summary>
	MatchPlayerGame findPlayerBehind(){
		for(int i = listPlayer.Length - 1; i > 0; i --){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].player.state == 0){
				return listPlayer[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Waits one frame, clears take highlights except on the newest card of each row, pulls the
	/// matching card out of idlaybai's row and appends it to IDchuyentoi's row. resetPosCast then
	/// re-lays every row.
	/// </summary>
	IEnumerator chuyenbai(Card card, int idlaybai, int IDchuyentoi){
		yield return null;
		for(int i = 0; i < listPlayer.Length; i ++){
			
			if(listPlayer[i] != null){
				if(listPlayer[i].user != null){
					for(int j = 0; j < listPlayer[i].listCardGameCast.Count -1 ; j ++){
						listPlayer[i].listCardGameCast[j].activeCanScore(false);
					}
				}
			}
		}
		
		for(int j = 0; j < listCardGameCast.Count - 1 ; j ++){
			listCardGameCast[j].activeCanScore(false);
		}
		
		CardGame doingcard = null;
		if(idlaybai == Config.user.tid.id){
			// Here the tai marker and taiHa need exactly four cards before removal, where anAction
			// uses four or more.
			if(listCardGameCast.Count == 4){
				listPlayer[0].tai.gameObject.SetActive(true);
				taiHa = true;
			}
			for(int i = 0 ; i < listCardGameCast.Count; i ++){
				if(listCardGameCast[i].card.rank == card.rank && listCardGameCast[i].card.suit == card.suit){
					doingcard = listCardGameCast[i];
					listCardGameCast.Remove(listCardGameCast[i]);
					break;
				}
			}
			for(int i = 0 ; i < listCardGameCast.Count; i ++){
				listCardGameCast[i].turnOffShadow();
			}
		}
		for(int i = 1; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == idlaybai){
				if(listPlayer[i].listCardGameCast.Count == 4){
					listPlayer[i].tai.gameObject.SetActive(true);
				}
				for(int j = 0; j < listPlayer[i].listCardGameCast.Count; j ++){
					if(listPlayer[i].listCardGameCast[j].card.rank == card.rank && listPlayer[i].listCardGameCast[j].card.suit == card.suit){
						doingcard = listPlayer[i].listCardGameCast[j];
						listPlayer[i].listCardGameCast.Remove(listPlayer[i].listCardGameCast[j]);
					}
				}
				for(int j = 0 ; j < listPlayer[i].listCardGameCast.Count; j ++){
					listPlayer[i].listCardGameCast[j].turnOffShadow();
				}
			}
		}

		// The same CardGame object is reused for the receiving row; no new card is created.
		if(IDchuyentoi == Config.user.tid.id){
			listCardGameCast.Add (doingcard);
		}
		for(int i = 1; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == IDchuyentoi){
				listPlayer[i].listCardGameCast.Add (doingcard);
			}
		}
		resetPosCast();
		anxong = false;
		chuyenbaixong = true;
	}

	
	//sap xep vi tri bai bi an
	private void resetPosCast(){
		// Lays out every cast row from a base of (255, -90, 350), stepping 35 in x and -2 in z per
		// card. Seat offsets are (0, 300) for seat 1, (-625, 300) for seat 2 and (-625, 0) for
		// seat 3. Example: seat 2, second card gives (-335, 210, 348). Rows of exactly four cards
		// get shadows, and all other rows have them removed.
		Vector3 posCast = new Vector3(255, -90, 350);
		for(int i=0; i < listCardGameCast.Count; i ++){
			if(listCardGameCast.Count > 0){
				StartCoroutine(listCardGameCast[i].SetScale(.7f, 0.4f));
				Vector3 pos = new Vector3(posCast.x + i*35, posCast.y, posCast.z - i*2);
				iTween.MoveTo (listCardGameCast[i].gameObject, iTween.Hash ("position", pos, "time", 0.4f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
				if(listCardGameCast.Count == 4){
					listCardGameCast[i].ShowShadow();
				}else{
					listCardGameCast[i].turnOffShadow();
				}
			}
		}
		for(int i = 1 ; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].listCardGameCast.Count > 0){
				for(int j = 0; j < listPlayer[i].listCardGameCast.Count; j ++){
					Vector3 pos = new Vector3(posCast.x + j*35, posCast.y, posCast.z - j*2);
					if(i == 1){
						pos += new Vector3(0, 300, 0);
					}else if(i == 2){
						pos += new Vector3(-625, 300, 0);
					}else if(i == 3){
						pos += new Vector3(-625, 0, 0);
					}
					StartCoroutine(listPlayer[i].listCardGameCast[j].SetScale(.7f, 0.4f));
					iTween.MoveTo (listPlayer[i].listCardGameCast[j].gameObject, iTween.Hash ("position", pos, "time", 0.4f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
					if(listPlayer[i].listCardGameCast.Count == 4){
						listPlayer[i].listCardGameCast[j].ShowShadow();
					}else{
						listPlayer[i].listCardGameCast[j].turnOffShadow();
					}
				}
			}
		}
	}

	public void ShowAction(int fromId, Card listCard){
		ThreadControl.QueueOnMainThread(delegate{
			StartCoroutine(showaction(fromId, listCard));
		});
	}
	
	/// <summary>
	/// Hides the local action buttons and clears timer rings, then places the cast card. After 0.5
	/// s, the local caster goes through checkHaBai; for another caster, the timer restarts only
	/// when their cast row has four or more cards.
	/// </summary>
	IEnumerator showaction (int fromId, Card listCard){
		LockScene.Instance.gameObject.SetActive(false);
		danhButton.SetActive(false);
		bocbaiButton.SetActive(false);
		haButton.SetActive(false);
		
		for(int i = 0; i < listPlayer.Length; i ++){
			if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
				if(this.listPlayer[i].user.vip > 0){
					this.listPlayer[i].vipIcon1.SetActive(true);
				}
				this.listPlayer[i].countDownSprite.ValueF = 0;
				this.listPlayer[i].countDownSprite1.ValueF = 0;
			}
		}

		cast(listCard, fromId);
		ResetPosListCardOnMyHand();
		Actionfinish = true;
		LockScene.Instance.gameObject.SetActive(false);
		yield return new WaitForSeconds (0.5f);
		if(fromId == Config.user.tid.id){
			checkHaBai();
		}else{
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].user.id == fromId){
					if(checkHa(listPlayer[i].listCardGameCast)){
						StartCoroutine("CountDown", fromId);
					}
				}
			}
		}
	}


	//danh bai
	public void cast(Card listCast,int playerID){
		// For the local player, removes the first matching card scanning from the end of the hand
		// and tweens it to the next cast slot; danh1Cay plays on arrival. For another player, a
		// new face-up card is created at an entry point for that seat and tweened to its row,
		// using the same offsets as resetPosCast.
		CardGame card;
		Vector3 CardGameTablePos = new Vector3(255, -90, 350);
		if(playerID == Config.user.tid.id){
			
			List<CardGame> castCards = new List<CardGame> ();
			for(int i = listCardGameInMyHand.Count - 1; i >= 0; i -= 1){
				if(listCardGameInMyHand[i].card.rank == listCast.rank && listCardGameInMyHand[i].card.suit == listCast.suit){
					castCards.Add (listCardGameInMyHand[i]);
					this.listCardGameInMyHand.RemoveAt(i);
					break;
				}
			}
			castCards.Sort (delegate(CardGame c1, CardGame c2) {
					if (c1.card.rank != c2.card.rank) {
						return c1.card.rank - c2.card.rank;
					}
					return c1.card.suit - c2.card.suit;
			});
			for(int i = 0; i < castCards.Count ; i ++){
				card = castCards[i];
				card.state = CardGame.IN_TABLE;
				card.transform.parent = listCardGameOnTableTransform;
				listCardGameOnTable.Add(card);
				listCardGameCast.Add (card);
				card.collider.enabled = false;
				// The slot uses the row size after adding. Example: a third card (Count 3) goes to
				// x = 255 + 70 = 325, z = 346.
				Vector3 pos = new Vector3(CardGameTablePos.x + (listCardGameCast.Count - 1)*35, CardGameTablePos.y, CardGameTablePos.z - (listCardGameCast.Count - 1)*2);
				StartCoroutine(card.SetScale(.7f, .4f));
				iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.25f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad, "oncompletetarget", SoundManager.Instance, "oncomplete", "danh1Cay"));
			}
			ResetPosListCardOnMyHand();
		}else{
			float x = 0;
			float y2 = 0;
			int p = 0;
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i] != null && listPlayer[i].user != null){
					if(listPlayer[i].user.id == playerID){
						switch(i){
							case 1:
								x = 800;
								y2 = 70;
								p = 1;
								break;
							case 2:
								x = 100;
								y2 = 550;
								p = 2;
								break;
							case 3:
								x = -800;
								y2 = 70;
								p = 3;
								break;
						}
					}
				}
			}

			card = Instantiate(cardPrefab) as CardGame;
			card.SetCardGame_NAM_NGUA(listCast);
			card.transform.parent = listCardGameOnTableTransform;
			card.state = CardGame.IN_TABLE;
			// Entry points are (800, 70) for seat 1, (100, 550) for seat 2 and (-800, 70) for seat
			// 3. Each one starts further back by the count of earlier opponent casts.
			card.transform.localPosition = new Vector3(x, y2, -450 - countCardDown);
			listPlayer[p].listCardGameCast.Add(card);
			card.collider.enabled = true;
			int id = listPlayer[p].listCardGameCast.Count -1;
			// p picks the offset. Even p (seat 2) gets (-625, 300); p divisible by 3 (seat 3) gets
			// (-625, 0); otherwise (seat 1) it gets (0, 300).
			if(p%2 == 0)
			{
				StartCoroutine(card.SetScale(0.7f, 0.2f, 0.2f));
				Vector3 pos = new Vector3(CardGameTablePos.x + id*35, CardGameTablePos.y, CardGameTablePos.z - id*2) + new Vector3(-625, 300, 0);
				iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.25f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
			}else
				{ 
				StartCoroutine(card.SetScale(0.7f, 0.25f, 0.15f));
				if(p%3 == 0)
				{
					Vector3 pos = new Vector3(CardGameTablePos.x + id*35, CardGameTablePos.y, CardGameTablePos.z - id*2) + new Vector3(-625, 0, 0);
					iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.25f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
				}
				else
				{
					Vector3 pos = new Vector3(CardGameTablePos.x + id*35, CardGameTablePos.y, CardGameTablePos.z - id*2) + new Vector3(0, 300, 0);
					iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.25f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));	
				}
			}
			
			SoundManager.Instance.danh1Cay();
			countCardDown ++;
		}
	}

	//boc bai
	public void bocBai(Card cardBoc, int idPlayer){
		// Queues the draw animation onto the main thread.
		ThreadControl.QueueOnMainThread(delegate{
			StartCoroutine( bocbai(cardBoc, idPlayer));
		});
	}

	/// <summary>
	/// Clears take highlights, lowers the pile counter and pops the top pile card. For the local
	/// player, the card is revealed and added to the hand, and after 0.5 s the cast button and
	/// timer come up. For another player, the card flies face down to their anchor and their timer
	/// restarts. Actionfinish is set 0.4 s later.
	/// </summary>
	IEnumerator bocbai(Card cardBoc, int idPlayer){
		LockScene.Instance.gameObject.SetActive(false);
		bocbaiButton.SetActive(false);
		for(int i = 1; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null){
		   		if(listPlayer[i].user != null){
					for(int j = 0; j < listPlayer[i].listCardGameCast.Count; j ++){
						listPlayer[i].listCardGameCast[j].activeCanScore(false);
					}
				}
			}
		}
		
		for(int j = 0; j < listCardGameCast.Count; j ++){
			listCardGameCast[j].activeCanScore(false);
		}

		numCard --;
		numcardText.text = string.Empty + numCard;
		if(numCard == 0){
			numcardText.gameObject.SetActive(false);
		}

		// The top card is the last element, matching the stacking order built in ChiaBai.
		CardGame card = listCardGameCanTakeOnTable[listCardGameCanTakeOnTable.Count - 1];
		listCardGameCanTakeOnTable.Remove (card);
		for(int i = 0; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == idPlayer){
				if(idPlayer == Config.user.tid.id){
					// If the drawn card is already in the hand, the draw has been applied before.
					// The pile object is destroyed instead of adding a second copy.
					if(ConfigCardGameManager.findCard(listCardGameInMyHand, cardBoc.rank, cardBoc.suit) == null){
						card.SetCardGame_NAM_NGUA(cardBoc);
						
						canCast = true;
						StartCoroutine(card.SetScale(1, 0.2f, 0.2f));
						listCardGameInMyHand.Add (card);
						card.state = CardGame.IN_HAND;
						// The new card goes to the next slot. A hand of 9 becomes 10, and the card
						// lands at x = -250 + 9*71 = 389.
						Vector3 pos = new Vector3(-250 + (listCardGameInMyHand.Count - 1)*d, -275, 210);
						iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.4f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
	
						yield return new WaitForSeconds(0.5f);
						card.collider.enabled = true;
						ResetPosListCardOnMyHand();
						danhButton.SetActive(true);
						StopCoroutine("CountDown");

						for(int k = 0; k < listPlayer.Length; k ++){
							if(listPlayer[k].user != null && listPlayer[k].player.state != -1){
								if(this.listPlayer[k].user.vip > 0){
									this.listPlayer[k].vipIcon1.SetActive(true);
								}
								this.listPlayer[k].countDownSprite.ValueF = 0;
								this.listPlayer[k].countDownSprite1.ValueF = 0;
							}
						}
						
						StartCoroutine("CountDown", idPlayer);
						danhButton.gameObject.SetActive(true);
						haButton.gameObject.SetActive(false);
						guiButton.SetActive(false);
					}else{
						// The pile card is put away with its object.
						Destroy(card.gameObject);
					}
				}else{
					Vector3 pos = new Vector3(listPosChiaBai[i].x, listPosChiaBai[i].y, 450);
					StartCoroutine(card.SetScale(0.58f, 0.2f, 0.2f));
					iTween.MoveTo (card.gameObject, iTween.Hash ("position", pos, "time", 0.4f, "delay", 0.1f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad, "onComplete", "CardDeactive"));
					StopCoroutine("CountDown");

					for(int k = 0; k < listPlayer.Length; k ++){
						if(listPlayer[k].user != null && listPlayer[k].player.state != -1){
							if(this.listPlayer[k].user.vip > 0){
								this.listPlayer[k].vipIcon1.SetActive(true);
							}
							this.listPlayer[k].countDownSprite.ValueF = 0;
							this.listPlayer[k].countDownSprite1.ValueF = 0;
						}
					}
					
					StartCoroutine("CountDown", idPlayer);
				}
			}
		}
		yield return new WaitForSeconds(0.4f);
		Actionfinish = true;
	}

	/// <summary>
	/// Casts the selected card. The last IN_CHOICE card in the hand is validated by
	/// checkCardCanCast, then every selected card is counted. More than one selected is rejected
	/// with the same warning. The single card is sent and the lock overlay stays up until
	/// showaction hides it.
	/// </summary>
	private void Action(){
		CardGame chosen = null;
		for(int i = 0 ; i < listCardGameInMyHand.Count; i ++){
			if(listCardGameInMyHand[i].state == CardGame.IN_CHOICE){
				chosen = listCardGameInMyHand[i];
			}
		}
		// The loop overwrites chosen on every match, so the last selected card in hand order is
		// the one validated.
		if(chosen == null || !ConfigCardGameManager.checkCardCanCast(listCardGameInMyHand, listCardTakeScore, chosen)){
			Toat.Instance.ShowToat("Đánh bài không hợp lệ");
			SoundManager.Instance.alert();
			return;
		}

		List<Card>lst = new List<Card> ();
		for(int i = listCardGameInMyHand.Count - 1; i >= 0; i --){
			if(listCardGameInMyHand[i].state == CardGame.IN_CHOICE){
				lst.Add(listCardGameInMyHand[i].card);
			}
		}
		if(lst.Count > 1){
			Toat.Instance.ShowToat("Đánh bài không hợp lệ");
			SoundManager.Instance.alert();
			return;
		}
		lst.Sort (delegate(Card c1, Card c2) {
					if (c1.rank != c2.rank) {
						return c1.rank - c2.rank;
					}
					return c1.suit - c2.suit;
		});
		ClientRequest.TLMatchCast(lst[0]);
		
		LockScene.Instance.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Asks the server to draw, raises the lock overlay and clears Actionfinish until bocbai
	/// finishes.
	/// </summary>
	private void boc(){
		ClientRequest.MatchSkip();
		LockScene.Instance.gameObject.SetActive(true);
		bocbaiButton.SetActive(false);

		Actionfinish = false;
	}
	
	
	//show match start
	public bool showMS = false;
	/// <summary>
	/// Credits lastCastId with chatGold and debits biChatId by the same amount. The two branches
	/// differ only in the DisableGold argument: 0 before U is set, -1.8f once SetTableEnd has
	/// started.
	/// </summary>
	public void ShowMatchSteal(int chatGold, int lastCastId, int biChatId)
	{
		showMS = true;
		isShowMatchStealFinish = false;
		if(!U){
			for(int i =  0; i < listPlayer.Length; i ++)
			{
				if(listPlayer[i].user != null && listPlayer[i].user.id == lastCastId)
				{
					listPlayer[i].setGold (chatGold, 0);
					listPlayer[i].DisableGold(0);
				}else if(listPlayer[i].user != null && listPlayer[i].user.id == biChatId){
					listPlayer[i].setGold (-chatGold, 0);
					listPlayer[i].DisableGold(0);
				}
			}
		}else
			{
			for(int i =  0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].user.id == lastCastId){
					listPlayer[i].setGold (chatGold, 0);
					listPlayer[i].DisableGold(-1.8f);
				}else if(listPlayer[i].user != null && listPlayer[i].user.id == biChatId){
					listPlayer[i].setGold (-chatGold, 0);
					listPlayer[i].DisableGold(-1.8f);
				}
			}
		}
	}

	// Ha bai
	public void showHaBai(List<HandPhom>listHa, int id){
		// Queues the lay-down display onto the main thread.
		ThreadControl.QueueOnMainThread(delegate{
			StartCoroutine(showHabai(listHa, id));
		});
	}

	/// <summary>
	/// Shows the habai.
	/// </summary>
	/// <returns>The habai.</returns>
	/// <param name="listHa">List ha.</param>
	/// <param name="id">Identifier.</param>
	IEnumerator showHabai(List<HandPhom>listHa, int id){
		// For the local player, shades the cast row, moves each hand card named in a meld onto the
		// table into a new meld list, drops those cards from listCardTakeScore and from the hand,
		// lays out, waits 0.5 s and runs checkGui. For another player, each meld card reuses that
		// seat's taken-card object when one matches and otherwise is created face up; it is then
		// placed at the anchor and laid out, and their timer restarts if their cast row has four
		// or more cards. An empty listHa only sets Actionfinish.
		LockScene.Instance.gameObject.SetActive(false);
		Actionfinish = false;	// dang no hien Action han xong ms hien Action nay hihi
		if(listHa.Count > 0){	
			if(id == Config.user.tid.id){
				for(int i = 0; i < listCardGameCast.Count; i ++){
					listCardGameCast[i].ShowShadow();
				}
				for(int i = 0; i < listHa.Count; i ++){
					List<CardGame> phom = new List<CardGame>();
					for(int j = 0; j < listHa[i].cards.Count; j ++){
						for(int x = 0; x < listCardGameInMyHand.Count; x ++){
							if(listCardGameInMyHand[x].card.rank == listHa[i].cards[j].rank && listCardGameInMyHand[x].card.suit == listHa[i].cards[j].suit){
								phom.Add(listCardGameInMyHand[x]);
								listCardGameInMyHand[x].gameObject.transform.parent = this.listCardGameOnTableTransform;
								listCardGameInMyHand[x].state = CardGame.IN_TABLE;
							}
						}
						// Walks backwards because matched entries are removed from the list as it
						// is scanned.
						for(int x = listCardTakeScore.Count - 1; x >= 0; x --){
							if(listCardTakeScore[x].card.rank == listHa[i].cards[j].rank && listCardTakeScore[x].card.suit == listHa[i].cards[j].suit){
								listCardTakeScore.Remove(listCardTakeScore[x]);
							}
						}
					}
					listPhom.Add(phom);
				}
				for(int i = 0; i < listPhom.Count; i ++){
					for(int j = 0; j < listPhom[i].Count; j ++){
						if(listCardGameInMyHand.Contains(listPhom[i][j])){
							listCardGameInMyHand.Remove(listPhom[i][j]);
						}
					}
				}
				resetPosHaBai();
				ResetPosListCardOnMyHand();
				yield return new WaitForSeconds(0.5f);
				Actionfinish = true;
				checkGui();
			}else{
				CardGame cb = null;
				for(int i = 0; i < listPlayer.Length; i ++){
					if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == id){
						for(int x = 0 ; x < listPlayer[i].listCardGameCast.Count; x ++){
							listPlayer[i].listCardGameCast[x].ShowShadow();
						}
						for(int j = 0; j < listHa.Count; j ++){
							List<CardGame> phom = new List<CardGame>();
							for(int x = 0; x < listHa[j].cards.Count; x ++){
								bool isScored = false;
								// The break stops the scan at the first matching taken card, so
								// only that object is reused.
								for(int k = 0; k < listPlayer[i].listCardTakeScore.Count; k ++){
									if(listPlayer[i].listCardTakeScore[k].card.rank == listHa[j].cards[x].rank && listPlayer[i].listCardTakeScore[k].card.suit == listHa[j].cards[x].suit){
										cb = listPlayer[i].listCardTakeScore[k];
										isScored = true;
									}
									if(isScored){
										break;
									}
								}
								if(!isScored){
									cb = Instantiate(cardPrefab) as CardGame;
									cb.SetCardGame_NAM_NGUA(listHa[j].cards[x]);
								}
								cb.collider.enabled = false;
								cb.transform.localScale = new Vector3(0.75f, .75f,1);
								cb.transform.parent = listCardGameOnTableTransform;
								cb.transform.localPosition = new Vector3(listPosChiaBai[i].x, listPosChiaBai[i].y, 100);
								phom.Add(cb);
							}
							// A copy of the meld list is stored, so each seat meld is its own
							// list.
							listPlayer[i].listPhom.Add(new List<CardGame>(phom));
						}
					}
				}
				resetPosHaBai();
				Actionfinish = true;
				for(int i = 0; i < listPlayer.Length; i ++){
					if(listPlayer[i].user != null && listPlayer[i].user.id == id){
						if(checkHa(listPlayer[i].listCardGameCast)){
							StopCoroutine("CountDown");
							for(int k = 0; k < listPlayer.Length; k ++){
								if(listPlayer[k].user != null && listPlayer[k].player.state != -1){
									if(this.listPlayer[k].user.vip > 0){
										this.listPlayer[k].vipIcon1.SetActive(true);
									}
									this.listPlayer[k].countDownSprite.ValueF = 0;
									this.listPlayer[k].countDownSprite1.ValueF = 0;
								}
							}
							StartCoroutine("CountDown", id);
						}
					}
				}
			}
		}
		Actionfinish = true;
	}

	/// <summary>
	/// Validates the selection with checkCanHa, then builds melds from it, rank groups first and
	/// suit groups second. The loops only end because each find call takes its cards out of
	/// inChoice. If that pass yields fewer melds (dadu) than countAllPhom reports, it rebuilds from
	/// a fresh selection with suit groups first. The result is sent and the lock overlay stays up.
	/// </summary>
	void HaBaiClick(){
		Actionfinish = false;
		if(checkCanHa(getAllInChoiceCard(), listCardTakeScore)){
			List<HandPhom> hand = new List<HandPhom>();
			List<CardGame> phom;
			List<CardGame> inChoice = getAllInChoiceCard();
			int allHand = ConfigCardGameManager.countAllPhom(inChoice);
			int dadu = 0;
			// setHand copies the Card values into a new HandPhom, so clearing phom afterwards does
			// not affect what is sent.
			while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(inChoice, null, true)) != null){
				HandPhom handphom = setHand(phom);
				hand.Add(handphom);
				dadu ++;
				phom.Clear();
			}
			while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(inChoice, null, true)) != null){
				HandPhom handphom = setHand(phom);
				hand.Add(handphom);
				dadu ++;
				phom.Clear();
			}
			if(dadu < allHand){
				hand = new List<HandPhom>();
				inChoice = getAllInChoiceCard();
				while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(inChoice, null, true)) != null){
					HandPhom handphom = setHand(phom);
					hand.Add(handphom);
					phom.Clear();
				}
				while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(inChoice, null, true)) != null){
					HandPhom handphom = setHand(phom);
					hand.Add(handphom);
					phom.Clear();
				}
			}
			ClientRequest.sendHa (hand.ToArray());
			LockScene.Instance.gameObject.SetActive(true);
		}else{
			Toat.Instance.ShowToat("Hạ bài không hợp lệ");
			SoundManager.Instance.alert();
			return;
		}
	}

	/// <summary>
	/// Sends every selected card, but only if checkCanGui finds that each one fits some laid meld.
	/// Otherwise it warns and sends nothing.
	/// </summary>
	void guiButtonClick(){
		if(checkCanGui(getAllInChoiceCard())){
			List<CardGame> guiByInChoice = getAllInChoiceCard();
			List<Card> card = new List<Card>();
			for(int i = 0; i < guiByInChoice.Count; i ++){
				card.Add (guiByInChoice[i].card);
			}
			ClientRequest.sendGui(card.ToArray());
			LockScene.Instance.gameObject.SetActive(true);

		}else{
			Toat.Instance.ShowToat("Gửi bài không hợp lệ");
			SoundManager.Instance.alert();
			return;
		}
	}

	//gui bai
	public void GuiThanhCong(List<HandPhom> listhand, int fromid){
		// Stops the named timer and clears all rings on the main thread before the send animation
		// runs.
		ThreadControl.QueueOnMainThread(delegate{
			StopCoroutine("CountDown");
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
					if(this.listPlayer[i].user.vip > 0){
						this.listPlayer[i].vipIcon1.SetActive(true);
					}
					this.listPlayer[i].countDownSprite.ValueF = 0;
					this.listPlayer[i].countDownSprite1.ValueF = 0;
				}
			}
			StartCoroutine(guibaiAction(listhand, fromid));
		});
	}

	/// <summary>
	/// Each HandPhom names a receiving userID and some cards. A receiving meld qualifies when it
	/// shares any card with that entry. When the local player sent, matching hand cards move into
	/// listgui and then onto the qualifying melds of the receiver (the local listPhom or the
	/// receiver's seat). When someone else sent, a face-up card is created at the sender's anchor
	/// for each listed card not already in the qualifying meld. Both cases end with a relayout.
	/// </summary>
	IEnumerator guibaiAction(List<HandPhom>listhand, int fromid){
		LockScene.Instance.gameObject.SetActive(false);
		yield return null;
		if(listhand.Count > 0){
			
			List<CardGame> listgui = new List<CardGame>();
			MatchPlayerGame nguoinhan = null;
			int posgui = 0;
			if(fromid == Config.user.tid.id){
				for(int x = 0; x < listhand.Count; x ++){
					for(int i = 0; i < listCardGameInMyHand.Count; i ++){
						for(int j = 0; j < listhand[x].cards.Count; j ++){
							if(listCardGameInMyHand[i].card.rank == listhand[x].cards[j].rank && listCardGameInMyHand[i].card.suit == listhand[x].cards[j].suit){
								listgui.Add(listCardGameInMyHand[i]);
								listCardGameInMyHand[i].state = CardGame.IN_TABLE;
							}
						}
					}
					for(int i = 0; i < listgui.Count; i ++){
						if(listCardGameInMyHand.Contains(listgui[i])){
							listCardGameInMyHand.Remove(listgui[i]);
						}
					}
					// The receiver is matched on Config.user.id here, while the sender test above
					// uses tid.id.
					if(listhand[x].userID == Config.user.id){
						bool ishere = false;
						for(int i = 0; i < listPhom.Count; i ++){
							
							for(int j = 0; j < listPhom[i].Count; j ++){
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									if(listPhom[i][j].card.rank == listhand[x].cards[handnum].rank && listPhom[i][j].card.suit == listhand[x].cards[handnum].suit){
										ishere = true;
									}
								}
							}
							if(ishere){
								ishere = false;
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									for(int g = listgui.Count - 1; g >= 0 ; g --){
										if(listgui[g].card.rank == listhand[x].cards[handnum].rank && listgui[g].card.suit == listhand[x].cards[handnum].suit){
											listPhom[i].Add(listgui[g]);
											listgui.Remove(listgui[g]);
										}
									}
								}
							}
						}
					}
					else{
						for(int i = 1; i < listPlayer.Length; i ++){
							if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == listhand[x].userID){
								nguoinhan = listPlayer[i];
							}
						}
						bool isHere = false;
						for(int i = 0; i < nguoinhan.listPhom.Count; i ++){
							
							for(int j = 0; j < nguoinhan.listPhom[i].Count; j ++){
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									if(nguoinhan.listPhom[i][j].card.rank == listhand[x].cards[handnum].rank && nguoinhan.listPhom[i][j].card.suit == listhand[x].cards[handnum].suit){
										isHere = true;
									}
								}
							}
							if(isHere){
								isHere = false;
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									for(int g = listgui.Count - 1; g >= 0 ; g --){
										if(listgui[g].card.rank == listhand[x].cards[handnum].rank && listgui[g].card.suit == listhand[x].cards[handnum].suit){
											nguoinhan.listPhom[i].Add(listgui[g]);
											listgui.Remove(listgui[g]);
										}
									}
								}
							}
						}
					}
				}
			}else{
				for(int i = 1; i < listPlayer.Length; i ++){
					if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == fromid){
						posgui = i;
					}
				}
				for(int x = 0; x < listhand.Count; x ++){
					
					if(listhand[x].userID == Config.user.id){
						bool ishere = false;
						for(int i = 0; i < listPhom.Count; i ++){
							for(int j = 0; j < listhand[x].cards.Count; j ++){
								
								for(int g = 0; g < listPhom[i].Count; g ++){
									if(listPhom[i][g].card.rank == listhand[x].cards[j].rank && listPhom[i][g].card.suit == listhand[x].cards[j].suit){
										ishere = true;
									}
								}
							}
							
							if(ishere){
								ishere = false;
								// A card is new to the meld when it differs from all of its cards.
								// Example: with a 3-card meld, a new card counts 3 differences and
								// is created; a card already in the meld counts 2 and is skipped.
								int differentCount = 0;
								for(int j = 0; j < listhand[x].cards.Count; j ++){
									
									for(int g = 0; g < listPhom[i].Count; g ++){
										if(listPhom[i][g].card.rank != listhand[x].cards[j].rank || listPhom[i][g].card.suit != listhand[x].cards[j].suit){
											differentCount ++;
										}
									}
									if(differentCount == listPhom[i].Count){
										CardGame card = Instantiate(cardPrefab) as CardGame;
										card.transform.parent = listCardGameOnTableTransform;
										card.SetCardGame_NAM_NGUA (listhand[x].cards[j]);
										card.state = CardGame.IN_TABLE;
										card.collider.enabled = false;
										card.transform.localScale = new Vector3(0.75f, .75f,1);
										card.transform.localPosition = (Vector3)listPosChiaBai[posgui];
										listPhom[i].Add (card);
										differentCount = 0;
									}
									else{
										differentCount = 0;
									}
								}
							}
						}
					}
					else{
						for(int i = 1; i < listPlayer.Length; i ++){
							if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id == listhand[x].userID){
								nguoinhan = listPlayer[i];
							}
						}
						bool isHere = false;
						for(int i = 0; i < nguoinhan.listPhom.Count; i ++){
							
							for(int j = 0; j < nguoinhan.listPhom[i].Count; j ++){
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									if(nguoinhan.listPhom[i][j].card.rank == listhand[x].cards[handnum].rank && nguoinhan.listPhom[i][j].card.suit == listhand[x].cards[handnum].suit){
										isHere = true;
									}
								}
							}
							if(isHere){
								isHere = false;
								for(int handnum = 0; handnum < listhand[x].cards.Count; handnum ++){
									int differentCount = 0;
									for(int j = 0; j < nguoinhan.listPhom[i].Count; j ++){
										if(nguoinhan.listPhom[i][j].card.rank != listhand[x].cards[handnum].rank || nguoinhan.listPhom[i][j].card.suit != listhand[x].cards[handnum].suit){
											differentCount ++;
										}
									}
									if(differentCount == nguoinhan.listPhom[i].Count){
										CardGame card = Instantiate(cardPrefab) as CardGame;
										card.transform.parent = listCardGameOnTableTransform;
										card.SetCardGame_NAM_NGUA (listhand[x].cards[handnum]);
										card.state = CardGame.IN_TABLE;
										card.collider.enabled = false;
										card.transform.localScale = new Vector3(0.75f, .75f,1);
										card.transform.localPosition = (Vector3)listPosChiaBai[posgui];
										nguoinhan.listPhom[i].Add (card);
									}
								}
							}
						}
					}
				}
			}

			resetPosHaBai();
			ResetPosListCardOnMyHand();
		}
		yield return new WaitForSeconds(0.25f);
		Actionfinish = true;
	}
	
	//sap xep vi tri bai gui
	private void resetPosHaBai(){
		// Lays out melds in rows. Local row i sits at y = -40 - 50i - (3 - rows)*25 and card j at
		// x = -75 + 45j, which centres the block: one meld sits at y -90; two sit at -65 and -115.
		// Seats 1 to 3 use x bases 250, -100 and -375 and y bases 125, 225 and 125 with the same
		// steps. All meld colliders are turned off.
		for(int i = 0 ; i < listPhom.Count; i ++){
			for(int j = 0; j < listPhom[i].Count; j ++){
				listPhom[i][j].collider.enabled = false;
				StartCoroutine(listPhom[i][j].SetScale(.7f, 0.4f));
				iTween.MoveTo (listPhom[i][j].gameObject, iTween.Hash ("x", -75 + 45*j, "y",  -40 - 50*i - (3 - listPhom.Count)*25, "z", 320-20*i - 2*j, "time", 0.4f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
			}
		}
		
		for(int i = 1 ; i < listPlayer.Length; i++){
			if(listPlayer[i] != null && listPlayer[i].user != null){
				for(int j = 0; j < listPlayer[i].listPhom.Count; j ++){
					for(int k = 0; k < listPlayer[i].listPhom[j].Count; k ++){
						listPlayer[i].listPhom[j][k].collider.enabled = false;
						StartCoroutine(listPlayer[i].listPhom[j][k].SetScale(.7f, 0.4f));
						if(i == 1){
						iTween.MoveTo (listPlayer[i].listPhom[j][k].gameObject, iTween.Hash ("x", 250 + 45*k, "y",  125 - 50*j - (3 - listPlayer[i].listPhom.Count)*25, "z", 320-2*k - 20*j, "time", 0.4f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
						}else if(i == 2)
						iTween.MoveTo (listPlayer[i].listPhom[j][k].gameObject, iTween.Hash ("x", -100 + 45*k, "y",  225 - 50*j - (3 - listPlayer[i].listPhom.Count)*25, "z", 320-2*k - 20*j, "time", 0.4f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
						else if(i == 3)
						iTween.MoveTo (listPlayer[i].listPhom[j][k].gameObject, iTween.Hash ("x", -375 + 45*k, "y",  125 - 50*j - (3 - listPlayer[i].listPhom.Count)*25, "z", 320-2*k - 20*j, "time", 0.4f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));
					}
				}
			}
		}
			SoundManager.Instance.danhNhieuCay();
	}

	//sap xep vi tri bai tren tay theo combo
	public void sortByCombo(){
		// Each call flips between two sort modes through count % 2, so pressing the sort button
		// twice returns to the first ordering.
		count ++;
		listCardGameInMyHand = ConfigCardGameManager.sortByCombo(listCardGameInMyHand, listCardTakeScore, count % 2);
		ResetPosListCardOnMyHand ();
	}

	//sx bai tren tay
	private void ResetPosListCardOnMyHand(){
			// Every hand card is reset to IN_HAND, which drops any selection. y is snapped to -275
			// in world space, then x and z are tweened over 0.5 s without islocal, with slot i at
			// x = -250 + i*d.
			for(int i = 0; i < listCardGameInMyHand.Count; i ++){
				listCardGameInMyHand[i].state = CardGame.IN_HAND;
				listCardGameInMyHand[i].collider.enabled = true;
				Vector3 pos = listCardGameInMyHand[i].transform.position;
				pos.y = -275;
				listCardGameInMyHand[i].transform.position = pos;
				iTween.MoveTo (listCardGameInMyHand[i].gameObject, iTween.Hash ("x", -250 + i*d, "z", 320 - i*2, "time", 0.5f, "easeType", iTween.EaseType.linear));
			}
	}

	public void resetAllCard(){
		ResetPosListCardOnMyHand();
	}

	// be ti co boc dc bai thi se an lai
	public void CheckCanTakeScore(List<CardGame> listCardGameCast){
		// Only the newest card of the given row is tested against the hand and taken cards, then
		// highlighted or cleared.
		CardGame card = listCardGameCast[listCardGameCast.Count - 1];
		bool check = ConfigCardGameManager.CheckCardCanScore(listCardGameInMyHand, listCardTakeScore, card);
		if(check){
			card.activeCanScore(true);
		}else
			card.activeCanScore(false);
	}
	/// <summary>
	/// Four or more cards in a cast row is the threshold every caller uses to decide whether the
	/// lay-down step has been reached.
	/// </summary>
	public bool checkHa(List<CardGame> listCardGameCast){
		if(listCardGameCast.Count >= 4){
			return true;
		}
		return false;
	}

	// tra ve 1 hand bai
	public HandPhom setHand(List<CardGame> cardgame){
		
		// Copies the Card values in order into a new HandPhom. userID is left unset.
		HandPhom hand = new HandPhom();
		hand.cards = new List<Card>();
		for(int i = 0; i < cardgame.Count; i ++){
			hand.cards.Add (cardgame[i].card);
		}
		return hand;
	}

	//lay tat ca cac la bai dang chon trong tay ra thanh 1 list
	public List<CardGame> getAllInChoiceCard(){
		// Returns null instead of an empty list when nothing is selected. checkCanGui and
		// checkCanHa both return false on null.
		List<CardGame> ts = new List<CardGame>();
		for(int i = 0 ; i < listCardGameInMyHand.Count; i ++){
			if(listCardGameInMyHand[i].state == CardGame.IN_CHOICE){
				ts.Add(listCardGameInMyHand[i]);
			}
		}
		return ts.Count == 0 ? null : ts;
	}
	/// <summary>
	/// Builds the set of selected cards that fit any opponent's meld or any local meld. Returns
	/// true only if every selected card is in that set; for example, two selected with only one
	/// fitting returns false.
	/// </summary>
	public bool checkCanGui(List<CardGame> listInchoice){
		if(listInchoice == null)return false;
		List<CardGame> canSend = new List<CardGame>();
		List<CardGame> chosen = new List<CardGame>(listInchoice);
		for(int i = 1; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id != Config.user.tid.id){
				for(int j = 0 ; j < listPlayer[i].listPhom.Count; j ++){
					List<CardGame> ts;
					if((ts = ConfigCardGameManager.checkCanSendCardToOp(chosen, listPlayer[i].listPhom[j], false)) != null){
						for(int x = 0; x < ts.Count; x ++){
							if(!canSend.Contains(ts[x])){
								canSend.Add(ts[x]);
							}
						}
					}
				}
			}
		}
		for(int i = 0 ; i < listPhom.Count; i ++){
			List<CardGame> ts;
			if((ts = ConfigCardGameManager.checkCanSendCardToOp(chosen, listPhom[i], false)) != null){
				for(int j = 0; j < ts.Count; j ++){
					if(!canSend.Contains(ts[j])){
						canSend.Add(ts[j]);
					}
				}
			}
		}
		for(int i = 0; i < chosen.Count; i ++){
			if(!canSend.Contains(chosen[i])){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Works on copies, so the player's selection is untouched. It tries rank groups first, and if
	/// cards remain, suit groups first from a fresh copy; the selection is valid when either order
	/// uses up every card.
	/// </summary>
	public bool checkCanHa(List<CardGame> listInchoice, List<CardGame>listScored){
		if(listInchoice == null)return false;
		List<CardGame> rest = new List<CardGame>(listInchoice);
		// The find helpers appear to remove matches from rest. Anything left after both orders
		// means the selection is not made up entirely of melds.
		while(ConfigCardGameManager.findOnePhomHaveSameRank(rest, null, true) != null){
		}
		while(ConfigCardGameManager.findOnePhomHaveSameSuit(rest, null, true) != null){
		}
		if(rest.Count > 0){
			rest = new List<CardGame>(listInchoice);
			while(ConfigCardGameManager.findOnePhomHaveSameSuit(rest, null, true) != null){
			}
			while(ConfigCardGameManager.findOnePhomHaveSameRank(rest, null, true) != null){
			}
		}
		return rest.Count > 0 ? false : true ;
	}


	IEnumerator wait(float time){
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// Runs after the local lay-down. If any hand card fits a local or opponent meld, the timer
	/// restarts, the send button appears, those cards are preselected and Actionfinish stays false
	/// until the send result arrives. Otherwise an empty send goes out and the lock overlay is
	/// raised.
	/// </summary>
	void checkGui(){
		haButton.SetActive(false);
		bool ishave = false;
		for(int i = 0 ; i < listPhom.Count; i ++){
			if(ConfigCardGameManager.checkCanSendCardToOp(listCardGameInMyHand, listPhom[i], false) != null){
				ishave = true;
			}
		}
		for(int i = 1; i < listPlayer.Length; i ++){
			if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id != Config.user.tid.id){
				for(int j = 0 ; j < listPlayer[i].listPhom.Count; j ++){
					if(ConfigCardGameManager.checkCanSendCardToOp(listCardGameInMyHand, listPlayer[i].listPhom[j], false) != null){
						ishave = true;
					}
				}
			}
		}
		if(ishave){
		StopCoroutine("CountDown");
			for(int i = 0; i < listPlayer.Length; i ++){
				if(listPlayer[i].user != null && listPlayer[i].player.state != -1){
					if(this.listPlayer[i].user.vip > 0){
						this.listPlayer[i].vipIcon1.SetActive(true);
					}
					this.listPlayer[i].countDownSprite.ValueF = 0;
					this.listPlayer[i].countDownSprite1.ValueF = 0;
				}
			}
			StartCoroutine("CountDown", Config.user.tid.id);
			Actionfinish = false;
			List<CardGame> gui = new List<CardGame>();
			guiButton.SetActive(true);
			List<CardGame> x;
			for(int i = 1; i < listPlayer.Length; i ++){
				if(listPlayer[i] != null && listPlayer[i].user != null && listPlayer[i].user.id != Config.user.tid.id){
					for(int j = 0 ; j < listPlayer[i].listPhom.Count; j ++){
						if((x = ConfigCardGameManager.checkCanSendCardToOp(listCardGameInMyHand, listPlayer[i].listPhom[j], false)) != null){
							for(int h = 0; h < x.Count; h ++){
								if(!gui.Contains(x[h])){
									gui.Add(x[h]);
								}
							}
						}
					}
				}
			}
			for(int i = 0 ; i < listPhom.Count; i ++){
					if((x = ConfigCardGameManager.checkCanSendCardToOp(listCardGameInMyHand, listPhom[i], false)) != null){
						for(int j = 0; j < x.Count; j ++){
							if(!gui.Contains(x[j])){
								gui.Add(x[j]);
							}
						}
					}
			}
			for(int i = 0; i < gui.Count; i ++){
				gui[i].InChoiceTaLa();
			}
		}
		else{
			haButton.SetActive(false);
			guiButton.SetActive(false);
			danhButton.SetActive(false);
			List<Card> card = new List<Card> ();
			ClientRequest.sendGui(card.ToArray());
			LockScene.Instance.gameObject.SetActive(true);
		}
	}
	
	
	//het van
	public bool U = false;
	/// <summary>
	/// Hides all action buttons and hands off to SetTableEnd, which waits for any running animation
	/// before showing results.
	/// </summary>
	public void TableEnd(MatchPlayerResult[] listResult, List<Hand> listHand)
	{
		LockScene.Instance.gameObject.SetActive(false);
		danhButton.SetActive(false);
		guiButton.SetActive(false);
		haButton.SetActive(false);
		bocbaiButton.SetActive(false);
		StartCoroutine(SetTableEnd(listResult, listHand));
	}
	/// <summary>
	/// Sets the table end.
	/// ket thuc van
	/// </summary>
	/// <returns>The table end.</returns>
	/// <param name="listResult">List result.</param>
	/// <param name="listHand">List hand.</param>
	public IEnumerator SetTableEnd(MatchPlayerResult[] listResult, List<Hand> listHand)
	{
		// U is set first so a late ShowMatchSteal uses its end-of-round form. Results wait until
		// the deal has finished, the current action has settled and any steal animation is done;
		// then the timer stops and every seat is set to waiting (state 1).
		U = true;
		while(!chiaXong)
		{
			yield return null;
		}
		while(!Actionfinish){
			yield return null;
		}
		while (showMS && !isShowMatchStealFinish)
		{
			yield return null;
		}
		StopCoroutine("CountDown");

		List<MatchPlayerGame> listplayergame = new List<MatchPlayerGame>();
		danhButton.SetActive(false);
		guiButton.SetActive(false);
		haButton.SetActive(false);
		bocbaiButton.SetActive(false);
		List<int> listPlayerWaitID = new List<int>();
		// Players in state -1 were not in this round. When any exist, results are applied only to
		// the other seats.
		for(int i = 0; i < this.listPlayer.Length; i ++)
		{
			if(listPlayer[i].player != null)
			{
				if(listPlayer[i].player.state == -1)
				{
					listPlayerWaitID.Add(listPlayer[i].user.id);
				}
			}
		}
		
		int UID = -1;
				
		// With waiting players, results are applied to everyone else.
		if(listPlayerWaitID.Count > 0)
		{
			xepBaiButton.SetActive(false);
			table.state = Table.ENDING;	// shut for random card
			SetStateForAllPlayer(1);	// set waiting
			for(int i = 0; i < listPlayer.Length; i ++)
			{
				for(int j = 0; j < listResult.Length; j ++)
				{
						if(listPlayer[i].user != null && listResult[j] != null && listPlayer[i].user.id == listResult[j].userId && !listPlayerWaitID.Contains(listPlayer[i].user.id))
						{
							// Result types 1 and 2 record UID, whose hand is then arranged by
							// showU. Seats with a positive totalGold become the targets of the
							// coin animation.
							listPlayer[i].SetMatchEndTL(listResult[j].rank, listResult[j].totalGold, listResult[j].type);
							
							if(listResult[j].type == 1 || listResult[j].type == 2)
							{
								// U or SP
								UID = listPlayer[i].user.id;
							}
							if(listResult[j].totalGold > 0)listplayergame.Add (listPlayer[i]);
						}
				}
			}
		}
		else
		{
			xepBaiButton.SetActive(false);
			
			table.state = Table.ENDING;	// shut for random card
			SetStateForAllPlayer(1);	// set waiting
			for(int i = 0; i < listPlayer.Length; i ++)
			{
				for(int j = 0; j < listResult.Length; j ++)
				{
					if(listPlayer[i].user != null && listResult[j] != null && listPlayer[i].user.id == listResult[j].userId)
					{
						listPlayer[i].SetMatchEndTL(listResult[j].rank, listResult[j].totalGold, listResult[j].type);
						if(listResult[j].type == 1 || listResult[j].type == 2)
						{
							// U or SP
							UID = listPlayer[i].user.id;
						}
						if(listResult[j].totalGold > 0)listplayergame.Add (listPlayer[i]);
					}
				}
			}
		}

		// Coins fly from every losing seat to every winning seat.
		StartCoroutine(showCollectGold(listResult, listplayergame));

		for(int i = 0; i < listPlayer.Length; i ++){
			for(int j = 0; j < listHand.Count; j ++){
				if(listPlayer[i].user != null && listHand[j] != null && listPlayer[i].user.id == listHand[j].userID)
				{
					// In solo mode only seat 1 is revealed. A normal reveal for seat 1 is drawn at
					// seat 2's position, since showAllCard is passed 2.
					if(Config.currentTable.info.solo == 1){
						if(i == 1){
							if(UID == listPlayer[i].user.id){
								StartCoroutine(showU(listHand[j], i));
							}
							else{
								showAllCard(listHand[j], 2);
							}
						}
					}else{
						if(UID == listPlayer[i].user.id){
							StartCoroutine(showU(listHand[j], i));
						}
						else{
							showAllCard(listHand[j], i);
						}
					}
				}
			}
		}
		danhButton.SetActive(false);
		guiButton.SetActive(false);
		haButton.SetActive(false);
		bocbaiButton.SetActive(false);
		
		// After 0.4 s, any pending event message is shown and the 10-second wait for the next
		// round begins.
		yield return new WaitForSeconds(0.4f);
		
		showEventReceiveBatChu();
		StartCoroutine(WaitForNextMatch(10f));
	}

	/// <summary>
	/// Arranges the hand of the player whose result is type 1 or 2 into melds. countU == 1 picks
	/// rank groups first; otherwise suit groups first. For the local player, melds go to listPhom
	/// and any leftover hand cards are added to the cast row. For another seat, the hand is rebuilt
	/// from listhand, reusing that seat's taken-card objects, then grouped the same way into its
	/// listPhom and cast row. Both layouts are redrawn at the end.
	/// </summary>
	IEnumerator showU(Hand listhand, int pos){
		yield return null;
		bocbaiButton.SetActive(false);
		danhButton.SetActive(false);
		haButton.SetActive(false);
		guiButton.SetActive(false);
		List<CardGame> phom;
		if(pos == 0 || listhand.userID == Config.user.tid.id){
			if(ConfigCardGameManager.countU(listCardGameInMyHand, listCardTakeScore) == 1){
				while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(listCardGameInMyHand, null, true)) != null){
					listPhom.Add(phom);
				}
				while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(listCardGameInMyHand, null, true)) != null){
					listPhom.Add(phom);
				}
			}else{
				while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(listCardGameInMyHand, null, true)) != null){
					listPhom.Add(phom);
				}
				while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(listCardGameInMyHand, null, true)) != null){
					listPhom.Add(phom);
				}
			}
			if(listCardGameInMyHand.Count > 0){
				listCardGameCast.AddRange(listCardGameInMyHand);
			}
			resetPosCast();
		}else{
			CardGame card = null;
			bool isHave = false;
			
			//tao phom tren tay dua vao hai bai bit vai giay
			for(int i = 0 ; i < listhand.cards.Count; i ++){
				isHave = false;
				for(int j = 0; j < listPlayer[pos].listCardTakeScore.Count; j ++){
					if(listhand.cards[i].rank == listPlayer[pos].listCardTakeScore[j].card.rank && listhand.cards[i].suit == listPlayer[pos].listCardTakeScore[j].card.suit){
						card = listPlayer[pos].listCardTakeScore[j];
						isHave = true;
					}
				}
				if(!isHave){
					card = Instantiate(cardPrefab) as CardGame;
					card.SetCardGame_NAM_NGUA(listhand.cards[i]);
				}
				card.collider.enabled = false;
				card.transform.localScale = new Vector3(0.75f, .75f,1);
				card.transform.parent = listCardGameOnTableTransform;
				listPlayer[pos].listCardGameInMyHand.Add(card);
			}
			if(ConfigCardGameManager.countU(listPlayer[pos].listCardGameInMyHand, listPlayer[pos].listCardTakeScore) == 1){
				while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(listPlayer[pos].listCardGameInMyHand, null, true)) != null){
					listPlayer[pos].listPhom.Add(phom);
				}
				while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(listPlayer[pos].listCardGameInMyHand, null, true)) != null){
					listPlayer[pos].listPhom.Add(phom);
				}
			}else{
				while((phom = ConfigCardGameManager.findOnePhomHaveSameSuit(listPlayer[pos].listCardGameInMyHand, null, true)) != null){
					listPlayer[pos].listPhom.Add(phom);
				}
				while((phom = ConfigCardGameManager.findOnePhomHaveSameRank(listPlayer[pos].listCardGameInMyHand, null, true)) != null){
					listPlayer[pos].listPhom.Add(phom);
				}
			}
			if(listPlayer[pos].listCardGameInMyHand.Count > 0){
				listPlayer[pos].listCardGameCast.AddRange (listPlayer[pos].listCardGameInMyHand);
			}
		}
		bocbaiButton.SetActive(false);
		danhButton.SetActive(false);
		haButton.SetActive(false);
		guiButton.SetActive(false);
		resetPosCast();
		resetPosHaBai();
	}
	
	/// <summary>
	/// Shows the pending event message once, then empties it so it is not shown again.
	/// </summary>
	public void showEventReceiveBatChu(){
		if(!Config.eventReceiveBatChu.Equals (string.Empty)){
			Toat2.Instance.ShowToat(Config.eventReceiveBatChu);
			Config.eventReceiveBatChu = string.Empty;
		}
	}
	
	/// <summary>
	/// The coin count is a random integer from 50 to 69, since the integer Random.Range excludes
	/// its maximum. One stream starts for each winner and losing seat pair; for example, two
	/// winners and one loser give two streams. Nothing is spawned when goldSprite is null.
	/// </summary>
	IEnumerator showCollectGold(MatchPlayerResult[] listResult, List<MatchPlayerGame> listDuong)
	{
		int coinCount = Random.Range(50,70); 
		SoundManager.Instance.nhanchip();
		if(goldSprite != null)
		{
			for(int r = 0; r < listDuong.Count; r++){
				for(int i = 0; i < listPlayer.Length; i ++)
				{
					for(int j = 0; j < listResult.Length; j ++)
					{
						if(listPlayer[i].user != null && listResult[j] != null && listPlayer[i].user.id == listResult[j].userId && listResult[j].totalGold < 0)
						{
							StartCoroutine (collectGold (listDuong[r],i, coinCount));
						}
					}
				}
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Template coin object cloned by collectGold. showCollectGold checks it for null before
	/// spawning.
	/// </summary>
	public GameObject goldSprite;
	public Transform listCoin;

	/// <summary>
	/// Spawns num coins 0.01 s apart within 50 units of the losing seat, 20 units nearer in z. Each
	/// tweens over 1.5 s to within 15 units of the winner, with a staggered delay of 0.01 + 0.01*i,
	/// and DestroyCoin removes it on arrival.
	/// </summary>
	IEnumerator collectGold (MatchPlayerGame duong, int curPos, int num){
		for(int i = 0; i < num; i ++){
			yield return new WaitForSeconds(0.01f);
			GameObject clone = Instantiate(goldSprite) as GameObject;
			clone.SetActive(true);
			clone.transform.parent = listCoin;
			Vector3 pos = listPlayer[curPos].gameObject.transform.position;
			clone.transform.position = new Vector3(Random.Range(pos.x - 50, pos.x + 50),Random.Range(pos.y - 50, pos.y + 50), pos.z - 20);
			
			Vector3 posTemp = duong.gameObject.transform.position;
			posTemp += new Vector3(Random.Range(-15,15),Random.Range(-15,15), 0);
			Hashtable param = new Hashtable();
			param.Add("GameObject", clone);
			iTween.MoveTo (clone, iTween.Hash ("position", posTemp, "time", 1.5f, "delay", 0.01 + 0.01 *i, "easeType", iTween.EaseType.easeInSine, "oncomplete", "DestroyCoin", "oncompletetarget", gameObject, "oncompleteparams", param));
		}
	}

	/// <summary>
	/// Receives the Hashtable passed as oncompleteparams and destroys the coin stored under
	/// "GameObject".
	/// </summary>
	public void DestroyCoin(object ht){
		Hashtable param = (Hashtable)ht;
		Destroy((GameObject)param["GameObject"]);
	}
	
	// hien thi bo bai
	private int MAX_CARD = 9;
	/// <summary>
	/// The local hand is never drawn here. Seats 1 and 3 get a vertical column at x = ±448, centred
	/// with integer division: 6 cards give (9 - 6)/2*46 = 46, so the first card is at y 257. Seat 2
	/// gets a row starting at x = 50 - n*35 and stepping 40.
	/// </summary>
	void showAllCard(Hand hand, int pos)
	{
		if(hand.userID == Config.user.id || pos == 0)
		{
			return;
		}
		for(int i = 0; i < hand.cards.Count; i ++)
		{
			CardGame card = Instantiate(cardPrefab) as CardGame;
			card.SetCardGame_NAM_NGUA(hand.cards[i]);
			card.ShowShadow();
			card.collider.enabled = false;
			card.transform.localScale = new Vector3(0.52f, 0.525f,1);
			card.transform.parent = listCardGameOnTableTransform;
			if(pos == 1){
				card.transform.position = new Vector3(448,303 - (MAX_CARD - hand.cards.Count)/2*46 - i*46 , 375 - i);
			}else if(pos == 2){
				card.transform.position = new Vector3(50-hand.cards.Count*35 + i*40,270, 375 - i);
			}else if(pos == 3){
				card.transform.position = new Vector3(-448,303 - (MAX_CARD - hand.cards.Count)/2*46 - i*46, 375 - i);
			}
		}
	}
	
	//wait for next match
	IEnumerator WaitForNextMatch(float time)
	{
		// After the wait, the round is wound down. A pending leave request loads the lobby.
		// Registered leavers are cleared from the views and the table, and if the local player is
		// among them the lobby loads. The table goes back to FREE and is reset, the payment flow
		// runs if a shortage was reported, and NextMatch prepares the start controls.
		yield return new WaitForSeconds(time);
		
		if(quit)
		{
			LockScene.Instance.LoadLevel("ManageTableScreen");
			yield break;
		}
		
		// check for wait player
		for(int z = 0; z < quiterId.Count; z ++)
		{
			// The local player being in the leaver list ends the screen at once, before any other
			// leaver is processed.
			if(quiterId[z] == Config.user.tid.id)
			{
				LockScene.Instance.LoadLevel("ManageTableScreen");
				yield break;
			}
			for(int i = 0; i < listPlayer.Length; i ++)
			{
				if(listPlayer[i].user != null && listPlayer[i].user.tid.id == quiterId[z])
				{
					listPlayer[i].Reset();
				}
			}
			
			for(int i = 0; i < table.players.Length; i ++)
			{
				if(table.players[i] != null && table.players[i].user != null && table.players[i].user.tid.id == quiterId[z])
				{
					table.players[i].user = null;
					table.players[i] = null;
				}
			}
		}
		// send match next
		
		table.state = Table.FREE;
		// reset also re-maps seats, so the leavers cleared above are gone from the views before
		// NextMatch counts seats.
		reset();
		if(isNotEnoughMoney){
			endEffect.SetActive(false);
			// With the payment button available, this coroutine waits on callQuickShop, which may
			// hold for 14 s. Without it, the local player's quick shop is cancelled and the lock
			// overlay raised.
			if(quickPaymentButton.activeSelf){
				yield return StartCoroutine(callQuickShop(notnenoughID));
			}else{
				for(int i = 0; i < listPlayer.Length ; i ++){
					for(int j = 0 ; j < notnenoughID.Count; j ++){
						if(listPlayer[i].user != null && listPlayer[i].user.id == notnenoughID[j]){
							if(listPlayer[i].user.id == Config.user.id){
								LockScene.Instance.gameObject.SetActive(true);
								ClientRequest.cancelQuickShop();
								break;
							}
						}
					}
				}
			}
		}
		// set all player to waiting if all player pass the match
		if(table.state == Table.PLAYING)
		{
			// State is PLAYING here only if a callback such as TableStart changed it during the
			// payment wait; all seats are then put in state 0.
			SetStateForAllPlayer(0);
		}
		else if(table.state == Table.FREE)
		{
			// On a FREE table, every seat is set to state -1.
			SetStateForAllPlayer(-1);
		}
		NextMatch();
	}
	
	// reset variables the next match
    void reset()
	{
		// Clears the per-round flags, hides the action and start controls, and stops the named
		// countdown coroutines. It then destroys every table and deal card and every coin, empties
		// the local card lists, resets four seat views and re-maps seats, which recomputes count.
		showMS = false;
		isShowMatchStealFinish = false;
		taiHa = false;
		U = false;
		Actionfinish = false;
		// close button
		startButton.SetActive(false);
		startAuto.SetActive(false);
		xepBaiButton.SetActive(false);
		
		numcardText.gameObject.SetActive(false);
		danhButton.SetActive(false);
		haButton.SetActive(false);
		guiButton.SetActive(false);
		
		// count is zeroed here, but SetPlayerPos at the end of reset recounts the seats.
		count = 0;
		chiaXong = false;
		lastIdCast = -1;
		lastIdTurn = -1;
		countCardDown = 0;
		
		StopCoroutine("WaitToStart");
		StopCoroutine("CountDown");
		
		// clean up
		foreach(Transform card in listCardGameOnTableTransform)
		{
			// Destroy takes effect at the end of the frame, so the children being looped over
			// still exist during this loop.
			Destroy(card.gameObject);
		}		
		
		foreach(Transform card in listCardGameChiaBaiOnTableTransform)
		{	
			Destroy(card.gameObject);
		}
		this.listCardGameOnTable.Clear();
		this.listCardGameInMyHand.Clear();
		this.listCardGameCanTakeOnTable.Clear();
		this.listCardGameCast.Clear();
		this.listCardTakeScore.Clear();
		this.listPhom.Clear();

		if(listCoin != null)
		foreach(Transform card in listCoin)
		{
			Destroy(card.gameObject);
		}
		
		for(int i = 0; i < 4; i ++)
		{
			this.listPlayer[i].Reset();
		}

		SetPlayerPos();
	}
	
	// call when start next match
	void NextMatch()
	{
		// Clears the leave and payment bookkeeping for the new round, then shows the start
		// controls for a FREE table using the count left by reset.
		endEffect.SetActive(false);
		
		quiterId.Clear();
		for(int i = 0; i < 4; i ++){
			listPlayer[i].resetWaitStatus();
		}

		listWait.Clear();
		notnenoughID.Clear();
		isNotEnoughMoney = false;
		if(table.state == Table.FREE)
		{
			StopCoroutine("WaitToStart");
			if(count == 1)
			{
				startButton.SetActive(false);
				startAuto.SetActive(false);
			}
			else if(count == 2){
				if(table.master.user.tid.id == Config.user.tid.id){
					startButton.SetActive(true);
					startAuto.SetActive(false);
				}
				else{
					startButton.SetActive(false);
					startAuto.SetActive(false);
				}
			}
			else if(count >= 3){
				startButton.SetActive(false);
				startAuto.SetActive(true);
				// set start auto button
				if(table.master.user.tid.id == Config.user.tid.id){
					startButtonAuto.SetActive(true);
				}
				else{
					startButtonAuto.SetActive(false);
				}
				secondLabel.text = "10";
				StartCoroutine("WaitToStart");
			}
		}
	}
	
	// set player orientation arround the table
	// the main player (Config.user) is always sit on the front of the table
	// and other player is ajusted afterward
	void SetPlayerPos()
	{
		// Rotates seats so the local player maps to view 0. Example: local at table index 2 with 4
		// seats gives view 0 from seat 2, view 1 from 3, view 2 from 0 and view 3 from 1. count
		// counts occupied seats, and the master's view gets the home icon.
		count = 0;
		int index = -1;
		// reorder the list
		// keep the local player (config.user.id) at the begin of list
		for(int i = 0; i < table.players.Length; i ++)
		{
			if(table.players[i] != null && table.players[i].user.id == Config.user.id)
			{
				index = i;
				break;
			}
		}
		
		// If the local player is not seated, no rotation is applied and view i shows seat i.
		if(index == -1) index = 0;
		for(int i = 0; i < table.players.Length; i ++)
		{
			int seat = (i + index)%table.info.maxNumberOfPlayer;
			if(table.players[seat] != null)
			{
				count ++;
				if(table.master.user.tid.id == table.players[seat].user.tid.id){
					listPlayer[i].homeIcon.SetActive(true);
				}
				else{
					listPlayer[i].homeIcon.SetActive(false);
				}

			}
			listPlayer[i].SetUserGame(table.players[seat]);
		}
	}
	/// <summary>
	/// Writes the same state to every seat view's player and to every table seat. The values used
	/// are 0 at round start, 1 at round end and -1 when the table is FREE.
	/// </summary>
	private void SetStateForAllPlayer(int state)
	{
		for(int i = 0; i < listPlayer.Length; i ++)
		{
			if(listPlayer[i].player != null)
			{
				listPlayer[i].player.state = state;
			}
		}
		for(int i = 0; i < table.players.Length; i ++)
		{
			if(table.players[i] != null)
			{
				table.players[i].state = state;
			}
		}
	}
	/// <summary>
	/// Restores a round in progress from a table snapshot. A missing table or one not in PLAYING
	/// state quits to the lobby. Otherwise it stops all coroutines, resets, rebuilds the hand, the
	/// pile of table.currentCard cards, the cast rows and (after 0.4 s) the taken cards, then
	/// raises chiaXong and Actionfinish. It lays out the rows, starts the turn for
	/// currentTurnPlayerID and sets the multiplier badge.
	/// </summary>
	public IEnumerator showReconnect(Table _table, List<Card> listCard, int currentTurnPlayerID)
	{
		table = _table;
		if(table == null || table.state != Table.PLAYING){	// ban ko dk ko con ton tai hoac bat dau va cuoi van con tg doi cho 
			Quit();
			LockScene.Instance.LoadLevel("ManageTableScreen");
			yield break;
		}
		StopAllCoroutines();
		reset();
		if(table.state == Table.PLAYING){
			startButton.SetActive(false);
			startAuto.SetActive(false);
			xepBaiButton.SetActive(false);
			for(int i = 0; i < table.players.Length; i ++){
				// The sort button is shown only if the local player is seated with state 0,
				// meaning still in this round.
				if(table.players[i] != null && table.players[i].user.id == Config.user.id && table.players[i].state == 0){
					xepBaiButton.SetActive(true);
					break;
				}
			}
			for(int i = 0; i < 4; i ++){
				listPlayer[i].Reset();
			}
		}
		
		
		SetPlayerPos();
		//nhan la bai trong tay ve
		for(int i = 0 ; i < listCard.Count; i ++){
			CardGame card = Instantiate(cardPrefab) as CardGame;
			card.SetCardGame_NAM_NGUA(listCard[i]);
			card.transform.parent = listCardGameOnTableTransform;
			listCardGameInMyHand.Add(card);
			// Hand cards are placed by world position at slot x = -250 + i*d, with z falling by 1
			// per card.
			card.transform.position = new Vector3(-250 + i*d, -275, 225 - i);
		}

		float sca = .6f;
		
		for(int i = 0 ; i < table.currentCard; i ++){
			CardGame card = Instantiate(cardPrefab) as CardGame;
			card.transform.parent = listCardGameOnTableTransform;
			card.Show_NAM_XAP();
			card.state = CardGame.IN_TABLE;
			card.collider.enabled = false;
			card.transform.localScale = new Vector3(sca, sca, 1f);
			card.transform.localPosition = new Vector3(0, 70 + i * 0.4f, 200-i);
			
			listCardGameCanTakeOnTable.Add (card);
		}
		numcardText.gameObject.SetActive(true);
		numCard = table.currentCard;
		numcardText.text = string.Empty + numCard;
		for(int i = 0; i < table.listCardCast.Count; i ++){
			for(int j = 0; j < listPlayer.Length; j ++){
				if(listPlayer[j].user != null && listPlayer[j].user.id == table.listCardCast[i].userID){
					for(int x = 0; x < table.listCardCast[i].cards.Count; x ++){
						CardGame card = Instantiate(cardPrefab) as CardGame;
						card.transform.parent = listCardGameOnTableTransform;
						card.SetCardGame_NAM_NGUA(table.listCardCast[i].cards[x]);
						card.state = CardGame.IN_TABLE;
						card.collider.enabled = false;
						
						card.transform.localScale = new Vector3(0.75f, .75f,1);
						card.transform.localPosition = new Vector3(listPosChiaBai[j].x, listPosChiaBai[j].y, 200 - x);
						listCardGameOnTable.Add(card);
						// A card goes into the local cast row when it is on view 0 or its owner id
						// matches the local tid.
						if(j == 0 || table.listCardCast[i].userID == Config.user.tid.id){
							listCardGameCast.Add (card);
						}else{
							listPlayer[j].listCardGameCast.Add (card);
						}
						
					}
				}
			}
		}
		yield return new WaitForSeconds(0.4f);
		for(int i = 0; i < table.listCardScore.Count; i ++){
			for(int j = 0; j < listPlayer.Length; j ++){
				if(listPlayer[j].user != null && listPlayer[j].user.id == table.listCardScore[i].userID){
					for(int x = 0; x < table.listCardScore[i].cards.Count; x ++){
						CardGame card = Instantiate(cardPrefab) as CardGame;
						card.transform.parent = listCardGameOnTableTransform;
						card.SetCardGame_NAM_NGUA(table.listCardScore[i].cards[x]);
						card.anim.gameObject.SetActive(true);
						card.state = CardGame.IN_TABLE;
						card.collider.enabled = false;
						
						card.transform.localScale = new Vector3(0.6f, .6f,1);
						card.transform.localPosition = new Vector3(listPosChiaBai[j].x, listPosChiaBai[j].y, 200 - x);
						listCardGameOnTable.Add(card);
						if(j == 0){
							listCardTakeScore.Add (card);
						}else{
							listPlayer[j].listCardTakeScore.Add (card);
						}
					}
				}
			}
		}
		chiaXong = true;
		Actionfinish = true;
		resetPosCast();
		resetListAn();
		// Started by name so later StopCoroutine calls by name can find it. Like ShowTurn, it
		// waits for chiaXong, which is already true here.
		StartCoroutine("turn", currentTurnPlayerID);
		// The badge is shown only when the multiplier is above 1.
		if(Config.currentTable.cuoclon > 1){
			cuoclon.SetActive(true);
			cuoclontext.text = string.Empty + Config.currentTable.cuoclon;
		}
		else{
			cuoclon.SetActive(false);
		}
		LockScene.Instance.gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Joins the table while playing.
	/// tham gia vào bàn chơi trong khi chơi
	/// </summary>
	/// <returns>The table while playing.</returns>
	IEnumerator JoinTableWhilePlaying()
	{
		// Rebuilds the board for someone joining mid-round. It follows the same steps as
		// showReconnect but creates no hand, shows no sort button and starts no turn, so the
		// joiner sees the pile, the cast rows and the taken cards only.
		startButton.SetActive(false);
		startAuto.SetActive(false);
		xepBaiButton.SetActive(false);
		for(int i = 0; i < 4; i ++){
			listPlayer[i].Reset();
		}
		
		SetPlayerPos();

		float sca = .6f;
	
		for(int i = 0 ; i < table.currentCard; i ++){
			CardGame card = Instantiate(cardPrefab) as CardGame;
			card.transform.parent = listCardGameOnTableTransform;
			card.Show_NAM_XAP();
			card.state = CardGame.IN_TABLE;
			card.collider.enabled = false;
			
			card.transform.localScale = new Vector3(sca, sca, 1f);
			card.transform.localPosition = new Vector3(0, 70 + i * 0.4f, 200-i);
			
			listCardGameCanTakeOnTable.Add (card);
		}
		numcardText.gameObject.SetActive(true);
		numCard = table.currentCard;
		numcardText.text = string.Empty + numCard;
		if(Config.currentTable.cuoclon > 1){
			cuoclon.SetActive(true);
			cuoclontext.text = string.Empty + Config.currentTable.cuoclon;
		}
		else{
			cuoclon.SetActive(false);
		}
		for(int i = 0; i < table.listCardCast.Count; i ++){
			for(int j = 0; j < listPlayer.Length; j ++){
				if(listPlayer[j].user != null && listPlayer[j].user.id == table.listCardCast[i].userID){
					for(int x = 0; x < table.listCardCast[i].cards.Count; x ++){
						CardGame card = Instantiate(cardPrefab) as CardGame;
						card.transform.parent = listCardGameOnTableTransform;
						card.SetCardGame_NAM_NGUA(table.listCardCast[i].cards[x]);
						card.state = CardGame.IN_TABLE;
						card.collider.enabled = false;
						
						card.transform.localScale = new Vector3(0.75f, .75f,1);
						card.transform.localPosition = new Vector3(listPosChiaBai[j].x, listPosChiaBai[j].y, 200 - x);
						listCardGameOnTable.Add(card);
						if(j == 0 || table.listCardCast[i].userID == Config.user.tid.id){
							listCardGameCast.Add (card);
						}else{
							listPlayer[j].listCardGameCast.Add (card);
						}
						
					}
				}
			}
		}
		yield return new WaitForSeconds(0.4f);
		for(int i = 0; i < table.listCardScore.Count; i ++){
			for(int j = 0; j < listPlayer.Length; j ++){
				if(listPlayer[j].user != null && listPlayer[j].user.id == table.listCardScore[i].userID){
					for(int x = 0; x < table.listCardScore[i].cards.Count; x ++){
						CardGame card = Instantiate(cardPrefab) as CardGame;
						card.transform.parent = listCardGameOnTableTransform;
						card.SetCardGame_NAM_NGUA(table.listCardScore[i].cards[x]);
						card.anim.gameObject.SetActive(true);
						card.state = CardGame.IN_TABLE;
						card.collider.enabled = false;
						
						card.transform.localScale = new Vector3(0.6f, .6f,1);
						card.transform.localPosition = new Vector3(listPosChiaBai[j].x, listPosChiaBai[j].y, 200 - x);
						listCardGameOnTable.Add(card);
						if(j == 0){
							listCardTakeScore.Add (card);
						}else{
							listPlayer[j].listCardTakeScore.Add (card);
						}
					}
				}
			}
		}
		chiaXong = true;
		Actionfinish = true;
		resetPosCast();
		resetListAn();
		LockScene.Instance.gameObject.SetActive(false);
	}
}
