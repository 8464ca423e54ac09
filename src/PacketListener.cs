/*
 * Decodes server packets and routes their contents into client state and onto screens.
 * packetListened switches on the numeric packet type and reads the body with a BinaryReader
 * through SerializationUtil, in a field order fixed for that type. Results are stored in static
 * Config fields or passed to singleton screens and popups such as EnergyCount, ThongBao,
 * ListGameScreen or the game table screens, and the scene name in LockScene.currentScreen often
 * picks the receiver. Many handlers decode first and then queue their UI calls with
 * ThreadControl.QueueOnMainThread; others call screens directly on the invoking thread. Whatever
 * stream and reader a case opened are closed once, after the switch.
 */
using System;
using UnityEngine;
using tofu.god.serialization;
using tofu.god.model;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Static dispatcher with no state of its own; everything it keeps is written to Config, LockScene
/// or screen singletons.
/// </summary>
public class PacketListener
{
	/// <summary>
	/// Handling received packages and sent action to appropriate screen.
	/// </summary>
	/// <param name="pack">Received package.</param>
	public static void packetListened (Packet pack)
	{
        // A null packet is logged and dropped before any stream is created, so the cleanup at the
        // end has nothing to close.
        if (pack == null)
        {
            Debug.Log("Packet null");
            return;
        }
		// Declared once for the whole switch so that the common cleanup after it can close
		// whichever stream a case opened. Cases that never read a body leave both null.
		MemoryStream ms = null;
		BinaryReader br = null;

		// Every incoming type except 10000 and 3 is logged.
		if (pack.type != 10000 && pack.type != 3)
        {
            Debug.Log("Read <<<<<<< " + pack.type);
        }

        // All switch sections share one declaration scope, so locals declared in one case, such as
        // updateStatus or listTables, can be assigned again in a later case. Only one case runs
        // per call, so their values never mix.
        int packType = pack.type;
		switch (packType) {

		// When Config.connectCount is 0, this only resets LockScene.reconnectCount and starts
		// ClientRequest.Connect. Any other count takes the body as key material.
		case 10: // GET_SESSOION_KEY
                if(Config.connectCount == 0){
                    Debug.Log("server connected 1");
                    LockScene.reconnectCount = 0;
                    ClientRequest.Connect();
                } else {
                    // The body must hold at least six bytes; fewer makes the indexing below throw
                    // before the key is complete.
                    Config.sessionKey = new byte[6];
                    byte[] hashTable = pack.getBody();
                    // The raw body is saved to a file under ConfigSQL.htap before the key is built
                    // from it.
                    string domHashtable = ConfigSQL.htap + "/doBietLaGi.bytes";
                    ConfigPlatform.WriteAllBytes(domHashtable, hashTable);
                    // Body bytes 0 to 5 go into key slots 0, 3, 4, 1, 5, 2 in that order. For
                    // example, a body starting 10,11,12,13,14,15 gives sessionKey
                    // 10,13,15,11,12,14.
                    Config.sessionKey[0] = hashTable[0];
                    Config.sessionKey[3] = hashTable[1];
                    Config.sessionKey[4] = hashTable[2];
                    Config.sessionKey[1] = hashTable[3];
                    Config.sessionKey[5] = hashTable[4];
                    Config.sessionKey[2] = hashTable[5];
                                        
                    Debug.Log("server connected 2");

                    EnergyCount.Instance.ConnectServerSuccess();
                } 
                break;

		// Authentication result: the body holds one serialized User, and the session id comes from
		// the packet header, not from the body.
		case 30: // AUTHEN_RESULT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			// Config.user is replaced here before any screen is told, so DataConfig and later
			// handlers already see the new user.
			tofu.god.model.User user = (tofu.god.model.User)SerializationUtil.deserialize (br, typeof(tofu.god.model.User));
			Config.sessionId = pack.sessionId;
			Config.user = user;
			Debug.Log ("userId = " + Config.user.id + ", username = " + Config.user.name + ", sessionId = " + Config.sessionId);
			// The login-type screens get the user id as a string via user.id + string.Empty and
			// are called directly, not through the main-thread queue.
			if (LockScene.currentScreen.Equals ("LoginScreen")) {
				LoginScreen.Instance.DataConfig (user.id + string.Empty);
			} 
            else if (LockScene.currentScreen.Equals("MMainLoginScreen"))
            {
                MMainLoginScreen.Instance.DataConfig(user.id + string.Empty);
            }
            else if (LockScene.currentScreen.Equals("MSplash"))
            {
                MSplash.instance.DataConfig(user.id + string.Empty);
            }
            else if (LockScene.currentScreen.Equals("MLoginScreen"))
            {
                MLoginScreen.instance.DataConfig(user.id + string.Empty);
            }
            else if (LockScene.currentScreen.Equals("MRegisterScreen"))
            {
                MRegisterScreen.instance.DataConfig(user.id + string.Empty);
            }
            else if (LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("MauBinhScreen") || LockScene.currentScreen.Equals("TaLaScreen") || LockScene.currentScreen.Equals("XocDiaScreen"))
            {
                // A table screen that is open when authentication arrives is replaced by the table
                // list. This load is queued on the main thread.
                ThreadControl.QueueOnMainThread(()=>LockScene.Instance.LoadLevel("ManageTableScreen"));
            } 
			else {
                // Any screen not named above is simply reloaded.
                LockScene.Instance.ReloadLevel();
            }
			break;

        // The balance is decoded here, but both the Config update and the screen refresh run
        // inside one queued delegate, so they happen together on the main thread.
        case 50: // UPDATE_BALANCE
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			tofu.god.model.Balance userBalance = (tofu.god.model.Balance) SerializationUtil.deserialize(br, typeof(tofu.god.model.Balance));
            // The delegate captures userBalance; the reader is not used inside it, so closing it
            // at the end of this method does not affect it.
            ThreadControl.QueueOnMainThread(()=>
            {
    			// Config.balance is replaced only when no user is known yet or when the balance
    			// belongs to the current user. The screen refresh below runs either way, so
    			// another player's balance can still reach a table screen.
    			if (Config.user == null || (Config.user != null && userBalance.userId == Config.user.id)) {
                    // Both deltas are reset to 0 first, so they stay 0 unless this update raises
                    // gold or gem.
                    Config.lastAddGold = 0;
                    Config.lastAddGem = 0;
                    if(Config.balance != null) {
                        // If either currency rose, both deltas are taken as new minus old. For
                        // example, gold 1000 to 1500 with gem 20 to 15 gives lastAddGold 500 and
                        // lastAddGem -5.
                        if(userBalance.gold > Config.balance.gold || userBalance.gem > Config.balance.gem) {
                            Config.lastAddGold = userBalance.gold - Config.balance.gold;
                            Config.lastAddGem = userBalance.gem - Config.balance.gem;
                        }
                    }
    				Config.balance = userBalance;
    			}
    			// The four Tien Len style scenes share TienLenBaseScreen, so one branch covers
    			// them all.
    			if(LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen")){
                    TienLenBaseScreen.Instance.ShowBalancePlayer(userBalance);
                }else if(LockScene.currentScreen.Equals("MauBinhScreen")){
                    MauBinhScreen.Instance.ShowBalancePlayer(userBalance);
                }else if(LockScene.currentScreen.Equals("XocDiaScreen")){
                    XocDiaScreen.Instance.UpdateUserBalance(userBalance);
                }else if(LockScene.currentScreen.Equals("ListGameScreen")){      
                    // On the game list the gold display is refreshed only while no LuckyPopup is
                    // open.
                    if(LuckyPopup.Instance == null) {
                        ListGameScreen.Instance.UpdateGold();
                    }
                }else if(LockScene.currentScreen.Equals("ManageTableScreen")){      
                    ManageTableScreen.Instance.UpdateGold();
                }else if(LockScene.currentScreen.Equals("TaLaScreen")){
                    TaLaScreen.Instance.ShowBalancePlayer(userBalance);
                }
                // UserInfo is refreshed whenever its instance exists, whatever the current screen.
                if(UserInfo.Instance != null){
    				UserInfo.Instance.setBalance();  
    			}
            });         
			break;

        // Reconnect payload, read in this order: User, Table, Card array, current-turn player id,
        // then extra fields that depend on the table domain. Config is updated on this thread;
        // scene loading and state restore are queued.
        case 26: // RECONNECT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			//#user
			tofu.god.model.User userReconnect = (tofu.god.model.User)SerializationUtil.deserialize (br, typeof(tofu.god.model.User));
            // A null user is only logged; the handler carries on and stores it in Config.user.
            if (userReconnect == null)
            {
                Debug.LogError("reconnect user null");
            }
            Config.sessionId = pack.sessionId;
			Config.user = userReconnect;
			//#table
			Config.currentTable = (tofu.god.model.Table)SerializationUtil.deserialize (br, typeof(tofu.god.model.Table));
			//#list_cards
            TofuSerializable[] arrReconnect = null;
            // If the card array cannot be decoded, the player sees an exit dialog tagged with code
            // C-151, and the break leaves the switch so the normal stream cleanup still runs.
            try
            {
                arrReconnect = SerializationUtil.deserializeArray(br, typeof(tofu.god.model.Card));
            }
            catch (Exception)
            {
                ThreadControl.QueueOnMainThread(()=>ThongBao.Instance.ShowExit("Lỗi hệ thống : C-" + 151));
                break;
            }
            List<tofu.god.model.Card> listCardReconnect = new List<tofu.god.model.Card> ();
			for (int i = 0; i < arrReconnect.Length; i++) {
				listCardReconnect.Add ((tofu.god.model.Card)arrReconnect [i]);
			}
			//#current_player_turn
			int currentTurnPlayerID = SerializationUtil.ReadInt (br);
			// These defaults of 0 and null are what ShowReconnect receives for any domain that
			// sends none of the extras.
			int currentSecond = 0;
			int[] playerIds = null;
			int[] statePlayer = null;
			//binh session timer
			if (Config.currentTable.info.tid.domain.Equals ("binh")) {
				// Only "binh" tables send a remaining-second counter followed by two int arrays,
				// player ids and player states.
				currentSecond = SerializationUtil.ReadInt(br);
				playerIds = SerializationUtil.deserializeIntArray(br);
				statePlayer = SerializationUtil.deserializeIntArray(br);
			}
			//xd my bet
			long[] listMyBets = null;
			// Only "xocdia" tables send a long array of this player's bets. The checks on binh and
			// xocdia read nothing for other domains, so the reader must not be used past this
			// point for them.
			if (Config.currentTable.info.tid.domain.Equals ("xocdia")) {
				listMyBets = SerializationUtil.deserializeLongArray(br);
			}

			//#game_domain
            Debug.Log(Config.currentTable.info.tid.domain);

            // Everything below runs on the main thread and uses only values already decoded above.
            ThreadControl.QueueOnMainThread(delegate () {
				// If a cached setupconfig file exists, Config.listConfigInfos is rebuilt from it
				// before the game scene loads.
				string domSetupconfig = ConfigSQL.htap + "/setupconfig.bytes";
				if (ConfigPlatform.Exists (domSetupconfig)) {
					string setupConfigString = ConfigPlatform.ReadAllText (domSetupconfig);
					List<ConfigInfo> lConfigInfos = new List<ConfigInfo> ();
					// The file holds key$value pairs joined by '%'. For example, "a$1%b$2" yields
					// two entries: k "a", v "1" and k "b", v "2". An element without '$' makes
					// configDetails[1] throw and stops the rebuild.
					string[] configElements = setupConfigString.Split ('%');
					for (int i = 0; i < configElements.Length; i++) {
						ConfigInfo configInfo = new ConfigInfo ();
						string[] configDetails = configElements [i].Split ('$');
						configInfo.k = configDetails [0];
						configInfo.v = configDetails [1];
						lConfigInfos.Add (configInfo);
					}

					// The list is cleared and refilled in place only after parsing finished, so a
					// parse exception leaves the old entries untouched.
					Config.listConfigInfos.Clear();
					Config.listConfigInfos.AddRange (lConfigInfos);
					// The hotline is taken from the refreshed config and also kept in PlayerPrefs.
					Config.hotline = ConfigKeyInfo.getHotLineInfo ();
					PlayerPrefs.SetString("hotline", Config.hotline);
				}

    			// Runs on every reconnect, before any scene change below.
    			LoadAssetFromAssetBundle.Instance.checkVersionBundle();
    			// A table scene is loaded only when the player is not already on one of the seven
    			// game scenes. In that case Config.gameTID is set to the table's domain with the
    			// fixed values 0 and 3, and the matching scene is loaded.
    			if(!LockScene.currentScreen.Equals("TienLenMienNamScreen") && !LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") && !LockScene.currentScreen.Equals("XamScreen") && !LockScene.currentScreen.Equals("TienLenMienBacScreen") && !LockScene.currentScreen.Equals("MauBinhScreen") && !LockScene.currentScreen.Equals("XocDiaScreen") && !LockScene.currentScreen.Equals("TaLaScreen")){
    				// A domain not listed here loads no scene, but ShowReconnect below is still
    				// called.
    				if (Config.currentTable.info.tid.domain.Equals("tlmn")) {
    					Config.gameTID = new TID(0, 3, "tlmn");
    					LockScene.Instance.LoadLevel("TienLenMienNamScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("tldl")) {
    					Config.gameTID = new TID(0, 3, "tldl");
    					LockScene.Instance.LoadLevel("TienLenMienNamDemLaScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("xam")) {
    					Config.gameTID = new TID(0, 3, "xam");
    					LockScene.Instance.LoadLevel("XamScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("tlmb")) {
    					Config.gameTID = new TID(0, 3, "tlmb");
    					LockScene.Instance.LoadLevel("TienLenMienBacScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("binh")) {
    					Config.gameTID = new TID(0, 3, "binh");
    					// MauBinhScreen.reconnectType is 1 when the binh scene is freshly loaded
    					// for the reconnect.
    					MauBinhScreen.reconnectType = 1;
    					LockScene.Instance.LoadLevel("MauBinhScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("xocdia")) {
    					Config.gameTID = new TID(0, 3, "xocdia");
    					LockScene.Instance.LoadLevel("XocDiaScreen");
    				} else if (Config.currentTable.info.tid.domain.Equals("phom")) {
    					Config.gameTID = new TID(0, 3, "phom");
    					LockScene.Instance.LoadLevel("TaLaScreen");
    				}
    			}else if (Config.currentTable.info.tid.domain.Equals("binh")) {
    				// It is -1 when the player is already on a game scene and the table domain is
    				// binh.
    				MauBinhScreen.reconnectType = -1;
    			}
    			// Restores table state with every decoded value. For non-binh, non-xocdia tables
    			// the optional arguments are 0 or null.
    			EnergyCount.Instance.ShowReconnect (Config.currentTable, listCardReconnect, 
					currentTurnPlayerID, currentSecond, playerIds, statePlayer, listMyBets);
            });
			break;

		// Server alert: an int code and a text. The code decides how the text is shown; the alert
		// sound plays first in every case.
		case 0: // SHOW_ALERT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int errorCode = SerializationUtil.ReadInt (br);
			string log = SerializationUtil.ReadString (br);
			Debug.LogError ("error code = " + errorCode + " log: " + log);
			ThreadControl.QueueOnMainThread(delegate(){
				SoundManager.Instance.alert();
                // Code 0 is a plain info dialog; code 100 shows a toast and also resets the table
                // list if ManageTableScreen exists.
                if (errorCode == 0) {
					ThongBao.Instance.ShowInfo(log);
				} 
				else if(errorCode == 100 )
				{
					Toat.Instance.ShowToat(log);
					if(ManageTableScreen.Instance!=null)
					{
						ManageTableScreen.Instance.Reset();
					}
				}else if(errorCode == 19 )
				{
					// Code 19 uses the exit dialog instead of the info dialog.
					ThongBao.Instance.ShowExit(log);
				}
				else if(errorCode == 30 )
				{
					// Code 30 is acted on only on the splash scene; on any other scene nothing is
					// shown for it.
					if(LockScene.currentScreen.Equals("MSplash"))
					{
						MSplash.Instance.setServerMaintain(log);
					}
				} else if(errorCode == 5)
				{
					// Code 5 always shows the info dialog; on SwitchGemScreen it first hides the
					// LockScene object.
					if(LockScene.currentScreen.Equals("SwitchGemScreen")){
						LockScene.Instance.gameObject.SetActive(false);
						ThongBao.Instance.ShowInfo(log);
					}
					else{
						ThongBao.Instance.ShowInfo(log);
					}
				} else if(errorCode == 60)
				{
					LockScene.Instance.gameObject.SetActive(false);
					ThongBao.Instance.ShowInfo(log);
				}else if(errorCode == 63)
				{
					Toat.Instance.ShowToat(log);
				}
				else if(errorCode == 40)
				{	
					// Code 40 uses Toat2 on the five card-table scenes listed and Toat everywhere
					// else.
					if(LockScene.currentScreen.Equals("MauBinhScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("XamScreen")) {
						Toat2.Instance.ShowToat (log);
					} else {
						Toat.Instance.ShowToat(log);
					}
				} 
				else if(errorCode == 51)
				{
					ThongBao.Instance.ShowInfoBuyVip(log);
				}
				else if(errorCode == 101)
				{
					// Codes 101 and 102 do not display the text; they start automatic table
					// creation and the table-kick wait instead.
					ManageTableScreen.Instance.AutoCreatTable();
				}
				else if(errorCode == 102)
				{
					// EnergyCount.waitForTableKick receives the server text.
					EnergyCount.Instance.waitForTableKick(log);
				} else if (errorCode == 103) {
					LockScene.Instance.gameObject.SetActive(false);
					Toat.Instance.ShowToat(log);
				} else if (errorCode == 104) {
					LockScene.Instance.gameObject.SetActive(false);
					Toat2.Instance.ShowToat(log);
				}
				// This exact-text check runs after and independently of the errorCode branches, so
				// it can add a ShowInfoBuyVip call to whatever the code already showed.
				if(log.Equals("Bạn không đủ chip"))
				{
					ThongBao.Instance.ShowInfoBuyVip(log);
				}

			});
			break;

		// Payment result flag: 1 shows the success text, any other value shows the error text,
		// both in dialogs that close on their own.
		case -200: // PAYMENT_RESULT
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			int paymentresult = SerializationUtil.ReadInt(br);
            ThreadControl.QueueOnMainThread(()=>{ 
                if(paymentresult == 1)ThongBao.Instance.ShowInfoAutoClose("Payment success");
				else ThongBao.Instance.ShowInfoAutoClose("Payment error");
            });
			break;

		// Ping: the header sessionId carries a counter that is compared with Config.pingCount.
		case 3: // PING
			// A gap of 0 or 1 resets the local counter. For example, sessionId 5 with pingCount 4
			// resets it, while pingCount 7 gives a gap of 2 and triggers EnergyCount.Reconnect.
			if (Mathf.Abs(pack.sessionId - Config.pingCount) < 2) { 
                Config.pingCount = 0;
            } else {
                // reconnect client
                EnergyCount.Instance.Reconnect();
            }
            // A sessionId of 0 resets the counter as well, even after a reconnect was just
            // triggered above.
            if(pack.sessionId == 0) {
                Config.pingCount = 0;
            }
			break;

		// Types -400 and -700 are accepted and ignored.
		case -400: // RESPONSE_MATCH_UPDATE_PLAYER
			break;

		// The body is opened but nothing is read from it; the cleanup after the switch closes it.
		case -600: // REQUEST_CONFIRM_ABANDON
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			break;

		case -700: // RESPONSE_MATCH_UPDATE_TABLE
			break;

		// Join response: when the sender is the current user, the body is the joined Table; for
		// anyone else it is the MatchPlayer who joined.
		case 1010: // RESPOND_JOIN_MATCH
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			// Needs Config.user to be set, since its tid is read here.
			if (pack.from.id == Config.user.tid.id) {
				Config.currentTable = (tofu.god.model.Table)SerializationUtil.deserialize (br, typeof(tofu.god.model.Table));
                // A null table stops the handler without loading any scene.
                if(Config.currentTable == null)
                {
                    break;
                }
				// The scene comes from Config.gameTID.domain, which the client set earlier, not
				// from the table just received. An unlisted domain loads nothing.
				if (Config.gameTID.domain.Equals ("tlmn")) {
					ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("TienLenMienNamScreen");
					});
				} else if (Config.gameTID.domain.Equals ("tldl")) {
                    ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("TienLenMienNamDemLaScreen");
					});
				} else if (Config.gameTID.domain.Equals ("xam")) {
					ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("XamScreen");
					});
				} else if (Config.gameTID.domain.Equals ("tlmb")) {
                    ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("TienLenMienBacScreen");
					});
				} else if (Config.gameTID.domain.Equals ("binh")) {
                    ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("MauBinhScreen");
					});
				} else if (Config.gameTID.domain.Equals ("bacay")) {
                    ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("BaCayScreen");
					});
				} else if (Config.gameTID.domain.Equals ("phom")) {
                    ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("TaLaScreen");
					});
				} else if (Config.gameTID.domain.Equals ("xocdia")) {
					ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.LoadLevel ("XocDiaScreen");
					});
				}
			} else {
				// Another player's join is passed straight to EnergyCount without queueing.
				MatchPlayer matchPlayer = (MatchPlayer)SerializationUtil.deserialize (br, typeof(MatchPlayer));
				EnergyCount.Instance.Joining (matchPlayer);
			}
			break;

		// Start of a round: dealer or first player id, the dealt cards, then extras by table
		// domain.
		case 1020: // TIENLEN_FIRST_CARDS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);

			// These stay at their defaults if any read below fails, so TableStart can receive 0 or
			// null cards.
			int pidBocBai = 0;
			tofu.god.model.Card[] cardBoc = null;
			int[] numStatePlayer = null;

            try {
                pidBocBai = SerializationUtil.ReadInt (br);
                TofuSerializable[] arrBoc = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.Card));
                cardBoc = new tofu.god.model.Card[arrBoc.Length];
                for (int i = 0; i < arrBoc.Length; i++) {
                    cardBoc [i] = (tofu.god.model.Card)arrBoc [i];
                }
				// binh tables add an int array of player states; phom tables add an int that is
				// passed to EnergyCount.ActiveCuocLon before the round starts.
				if(Config.currentTable.info.tid.domain.Equals("binh")){
					numStatePlayer = SerializationUtil.deserializeIntArray (br);
				}
				if(Config.currentTable.info.tid.domain.Equals("phom")){
					int cuocLon = SerializationUtil.ReadInt (br);
					EnergyCount.Instance.ActiveCuocLon (cuocLon);
				}
			} catch (Exception ex) {Debug.LogError(ex.StackTrace);}
			// Called even after a read failure, with whatever was decoded up to that point.
			EnergyCount.Instance.TableStart (pidBocBai, cardBoc, numStatePlayer);
			break;

		// One int body: the player id passed to ShowBaoXam.
		case 1030:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int pidBaoXam = SerializationUtil.ReadInt (br);
			EnergyCount.Instance.ShowBaoXam (pidBaoXam);
			break;

		// No body is read; the player id comes from the packet header's sender.
		case 1029:
			int pidMatchXam = pack.@from.id;
			EnergyCount.Instance.ShowMatchXam (pidMatchXam);
			break;

        // Turn change: the player whose turn it is comes from the header sender, and the body is
        // unused.
        case 1023: // TURN
			int turnId = pack.@from.id;
			EnergyCount.Instance.ShowTurn (turnId);
			break;

		// The body layout depends on the scene: on the phom table it carries the drawn card,
		// elsewhere it is opened but not read.
		case 1024: // PASS
			//phom
			if(LockScene.currentScreen.Equals("TaLaScreen"))
			{
				// The card and the sender id go to TaLaScreen.bocBai.
				ms = new MemoryStream(pack.getBody());
				br = new BinaryReader(ms);
				tofu.god.model.Card bocCard = (tofu.god.model.Card) SerializationUtil.deserialize(br, typeof(tofu.god.model.Card));
				int pidBoc=pack.from.id;
				TaLaScreen.Instance.bocBai(bocCard,pidBoc);
			}
			else
			{
				ms = new MemoryStream(pack.getBody());
				br = new BinaryReader(ms);

				// Outside the phom table, only the sender id matters.
				EnergyCount.Instance.ShowPass(pack.@from.id);
			}

			break;

		// A played move has three layouts chosen by the current scene. On a scene not listed, the
		// packet is dropped.
		case 1025: // RESPONSE_MATCH_CAST
			//maubinh
			if(LockScene.currentScreen.Equals("MauBinhScreen"))
			{
				// On the binh table, only the sender id is used and the body is not read.
				EnergyCount.Instance.ReceiveMatchCast (pack.@from.id);
			}
			//tlmn,dl,xam,tlmb
			else if(LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("TienLenMienBacScreen"))
			{
				// Tien Len style scenes read a card array followed by an int move type.
				ms = new MemoryStream(pack.getBody());
				br = new BinaryReader(ms);
				TofuSerializable[] arrMatchCast = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.Card));
				List<tofu.god.model.Card> listCards = new List<tofu.god.model.Card>();
				for (int i=0;i< arrMatchCast.Length;i++)
				{
					listCards.Add((tofu.god.model.Card)arrMatchCast[i]);
				}
				int turnTypeCast = SerializationUtil.ReadInt(br);
				Debug.Log ("typeCast " + turnTypeCast);
				EnergyCount.Instance.ShowAction (pack.@from.id, listCards, turnTypeCast);
			} 
			//phom
			else if(LockScene.currentScreen.Equals("TaLaScreen"))
			{
				// The phom table reads a single card.
				ms = new MemoryStream(pack.getBody());
				br = new BinaryReader(ms);
				tofu.god.model.Card MatchCast = (tofu.god.model.Card) SerializationUtil.deserialize(br, typeof(tofu.god.model.Card));
				TaLaScreen.Instance.ShowAction (pack.@from.id, MatchCast);
			}
			break;
		// Phom take: one card, with the taker and the other player taken from the header's from
		// and to ids.
		case 1060:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			tofu.god.model.Card anCard = (tofu.god.model.Card)SerializationUtil.deserialize (br, typeof(tofu.god.model.Card));
			TaLaScreen.Instance.An(anCard,pack.from.id,pack.to.id);
			break;
		// Card followed by two player ids, in that order, for TaLaScreen.SwitchCard.
		case 1063:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			tofu.god.model.Card switchCard1 = (tofu.god.model.Card)SerializationUtil.deserialize (br, typeof(tofu.god.model.Card));
			int pid1SwitchCard = SerializationUtil.ReadInt (br);
			int pid2SwitchCard = SerializationUtil.ReadInt (br);
			TaLaScreen.Instance.SwitchCard(switchCard1,pid1SwitchCard,pid2SwitchCard);
			break;

		// Three ints in order: the player taking, the player taken from, and the card value.
		case 1028:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int pidStiler = SerializationUtil.ReadInt (br);
			int pidStealed = SerializationUtil.ReadInt (br);
			int cardStealed = SerializationUtil.ReadInt (br);
			EnergyCount.Instance.ShowMatchSteal (pidStiler, pidStealed, cardStealed);
			break;

		// Array of HandPhom laid down by the sender.
		case 1064:
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			TofuSerializable[] arrHa = SerializationUtil.deserializeArray(br, typeof(tofu.god.model.HandPhom));
			List<tofu.god.model.HandPhom> listHas = new List<tofu.god.model.HandPhom>();
			for (int i=0;i< arrHa.Length;i++)
			{
				listHas.Add((tofu.god.model.HandPhom)arrHa[i]);
			}
			int pidHa=pack.from.id;
			TaLaScreen.Instance.showHaBai(listHas,pidHa);
			break;

		// Same HandPhom array layout as 1064, but passed to GuiThanhCong instead.
		case 1061:
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			TofuSerializable[] arrThanhToan = SerializationUtil.deserializeArray(br, typeof(tofu.god.model.HandPhom));
			List<tofu.god.model.HandPhom> listThanhToans = new List<tofu.god.model.HandPhom>();
			for (int i=0;i< arrThanhToan.Length;i++)
			{
				listThanhToans.Add((tofu.god.model.HandPhom)arrThanhToan[i]);
			}
			int pidThanhToan=pack.from.id;
			TaLaScreen.Instance.GuiThanhCong(listThanhToans,pidThanhToan);
			break;

		// Two ints: winner id and win type.
		case 1026: // WIN
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int pid = SerializationUtil.ReadInt (br);
			int type = SerializationUtil.ReadInt (br);

			EnergyCount.Instance.ShowMatchWin (pid, type);
			break;

		// Match end. The result layout depends on the current scene: a BinhResult, xocdia totals,
		// phom results with hands, or Tien Len results with hands.
		case 1021: // RESPONSE_MATCH_END
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
            if(LockScene.currentScreen.Equals("MauBinhScreen")){
				BinhResult result = (BinhResult) SerializationUtil.deserialize(br, typeof(BinhResult));
				EnergyCount.Instance.GetMatchResult (result);
			} else if(LockScene.currentScreen.Equals("XocDiaScreen")){
				// Xocdia sends a session id, an int array of winning slots and a long array of
				// this player's payouts.
				int sessionMatchID = SerializationUtil.ReadInt(br);
				int[] arrMatchWin = SerializationUtil.deserializeIntArray(br);
				long[] myPays = SerializationUtil.deserializeLongArray(br);
				Debug.Log("MATCH_END XocDiaScreenXocDiaScreenXocDiaScreen");
				XocDiaScreen.Instance.ReceiveMatchEnd(sessionMatchID, arrMatchWin, myPays);
			} else if(LockScene.currentScreen.Equals("TaLaScreen"))
			{
                // Phom sends two arrays in sequence; arrResultTL is reused for the second array,
                // the hands, after the first has been copied out.
                TofuSerializable[] arrResultTL = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.MatchPlayerResult));
				MatchPlayerResult[] resultTL = new MatchPlayerResult[arrResultTL.Length];
				for (int i = 0; i < arrResultTL.Length; i++) {
					resultTL[i] = (tofu.god.model.MatchPlayerResult)arrResultTL[i];
				}

                arrResultTL = SerializationUtil.deserializeArray (br, typeof(Hand));
				List<Hand> handPhom = new List<Hand>();
				for(int i=0;i<arrResultTL.Length;i++)
				{
					handPhom.Add((Hand)arrResultTL[i]);
				}
				EnergyCount.Instance.tableEndTL(resultTL,handPhom);
			}else {
				// Any other scene, including the Tien Len tables, is read as TienLenPlayerResult
				// entries followed by Hand entries.
				TofuSerializable[] arrResult = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.TienLenPlayerResult));
				TienLenPlayerResult[] results = new TienLenPlayerResult[arrResult.Length];
				for (int i = 0; i < arrResult.Length; i++) {
					results [i] = (tofu.god.model.TienLenPlayerResult)arrResult [i];
				}

				arrResult = SerializationUtil.deserializeArray (br, typeof(Hand));
				List<tofu.god.model.Hand> handRs = new List<tofu.god.model.Hand>();
				for (int i = 0; i < arrResult.Length; i++) {
					handRs.Add ((tofu.god.model.Hand)arrResult [i]);
				}
				EnergyCount.Instance.TableEnd (results, handRs);
			}
			break;

		// A single int passed to ShowDKQuit.
		case 1012: // RESPONSE_MATCH_CONFIRM_QUIT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int confirmQuit = SerializationUtil.ReadInt (br);
			EnergyCount.Instance.ShowDKQuit (confirmQuit);
			break;

		// Normal quit and forced quit both name the player only through the header sender id.
		case 1018: // RESPONSE_MATCH_QUIT
			int idQuit = pack.from.id;
			EnergyCount.Instance.ShowQuit (idQuit);
			break;

		case 51018: // NOTIFY_MATCH_FORCE_QUIT
			int idForceQuit = pack.from.id;
			EnergyCount.Instance.ShowForceQuit (idForceQuit); 
            break;
        // The new table master is the header sender.
        case 1006: // RESPONSE_GAME_MASTER
			int idGameMaster = pack.from.id;
			EnergyCount.Instance.Master (idGameMaster); 
            break;

		// Table list: shown only when the table management scene is current, otherwise decoded and
		// dropped.
		case 1001: // LIST_TABLE_MAUBINH_SUCCESS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrListTable = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.TableInfo));
			List<TableInfo> listTables = new List<TableInfo> ();
			for (int i=0;i< arrListTable.Length;i++)
			{
				listTables.Add((tofu.god.model.TableInfo)arrListTable[i]);
			}
			if(LockScene.currentScreen.Equals("ManageTableScreen")) ManageTableScreen.Instance.ShowListTable(listTables);
            break;

		// Type 1005 carries nothing that is used.
		case 1005: // RESPONSE_NEW_TABLE
			break;

		case 1008: // MATCH_CREATE_SUCCESS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			// The single TableInfo is wrapped in a list, reusing the listTables local from case
			// 1001, so ShowListTable always receives a list; a null table gives an empty one.
			TableInfo tableInfoQuick = (TableInfo)SerializationUtil.deserialize (br, typeof(TableInfo));
			listTables = new List<TableInfo>();
			if(tableInfoQuick!=null) listTables.Add(tableInfoQuick);
			if(LockScene.currentScreen.Equals("ManageTableScreen")) ManageTableScreen.Instance.ShowListTable(listTables);
			break;

		// No body; the profile screen is notified only if it exists.
		case 42:
			ThreadControl.QueueOnMainThread (delegate () {
				if (UserInfo.Instance != null) {
					UserInfo.Instance.changeInfoSuccess ();
				}
			});
			break;

		// Level-up: level and percent ints. The dialog is shown directly, not through the
		// main-thread queue.
		case 47:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int levelUp = SerializationUtil.ReadInt (br);
			int levelPercent = SerializationUtil.ReadInt (br);
			ThongBao.Instance.ShowInfo ("Chúc mừng bạn đạt level " + levelUp + " %" + levelPercent);
			break;

		// Stores the joined Table, then loads the scene for Config.gameTID.domain. Only five
		// domains are mapped here; others store the table without changing scenes.
		case 1000: // JOIN_MATCH_SUCCESS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			Config.currentTable = (Table)SerializationUtil.deserialize (br, typeof(Table));
			if (Config.gameTID.domain.Equals ("tlmn")) {
				ThreadControl.QueueOnMainThread (delegate () {
					LockScene.Instance.LoadLevel ("TienLenMienNamScreen");
				});
			} else if (Config.gameTID.domain.Equals ("tldl")) {
				ThreadControl.QueueOnMainThread (delegate () {
					LockScene.Instance.LoadLevel ("TienLenMienNamDemLaScreen");
				});
			} else if (Config.gameTID.domain.Equals ("xam")) {
				ThreadControl.QueueOnMainThread (delegate () {
					LockScene.Instance.LoadLevel ("XamScreen");
				});
			} else if (Config.gameTID.domain.Equals ("tlmb")) {
				ThreadControl.QueueOnMainThread (delegate () {
					LockScene.Instance.LoadLevel ("TienLenMienBacScreen");
				});
			} else if (Config.gameTID.domain.Equals ("binh")) {
				ThreadControl.QueueOnMainThread (delegate () {
					LockScene.Instance.LoadLevel ("MauBinhScreen");
				});
			}
			break;

		// A string and a TableInfo, passed to whichever of the two list scenes is current.
		case 1007: // RESPONSE_QUICKMATCH_WITH_GOLD
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string failedBet = SerializationUtil.ReadString (br);
			TableInfo tableInfoQuickBet = (TableInfo) SerializationUtil.deserialize(br, typeof(TableInfo));
			if(LockScene.currentScreen.Equals("ListGameScreen")) {
				ListGameScreen.Instance.ShowQuickJoin(failedBet, tableInfoQuickBet);
			} else if(LockScene.currentScreen.Equals("ManageTableScreen")) {
				ManageTableScreen.Instance.ShowQuickJoin(failedBet, tableInfoQuickBet);
			}
            break;
            
		// Game statistics list for the profile screen, delivered only if that screen exists.
		case 46: // USER_GAMESTAT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrUserGameStat = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.UserGameStat));
			List<UserGameStat> listUserGameStat = new List<UserGameStat> ();
			for (int i=0;i< arrUserGameStat.Length;i++)
			{
				listUserGameStat.Add((tofu.god.model.UserGameStat)arrUserGameStat[i]);
			}
            ThreadControl.QueueOnMainThread(delegate () {
				if (UserInfo.Instance != null) {
					UserInfo.Instance.getListUserGameStat (listUserGameStat);
				}
			});
			break;

		// Chat packet with text and emotion id from the header sender.
		case 60: // MATCH_CHAT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string messageChat = SerializationUtil.ReadString (br);
			int emoIcon = SerializationUtil.ReadInt (br);
			// Empty text skips the chat bubble, and an emotion id of -1 skips the icon, so one
			// packet can carry either or both.
			if(!messageChat.Equals (string.Empty)) EnergyCount.Instance.Chat (messageChat, pack.from.id);
			if (emoIcon != -1) EnergyCount.Instance.EmotionIcon (emoIcon, pack.from.id);
            break;

		// Two arrays in sequence, mails then friend requests; both must be read even when no mail
		// popup is open.
		case 45: // USER_MAIL
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);

			TofuSerializable[] arrMails = SerializationUtil.deserializeArray (br, typeof(Mail));
			List<Mail> listUserMail = new List<Mail> ();
			for (int i=0;i< arrMails.Length;i++)
				listUserMail.Add((Mail)arrMails[i]);

            TofuSerializable[] arrFriends = SerializationUtil.deserializeArray (br, typeof(Friend));
			List<Friend> listFriendRequests = new List<Friend> ();
			for (int i=0;i< arrFriends.Length;i++)
				listFriendRequests.Add((Friend)arrFriends[i]);

            ThreadControl.QueueOnMainThread (delegate () {
				if(MailPopup.Instance != null) {
					MailPopup.Instance.ReceiveMail(listUserMail, listFriendRequests);
				}
			});
            break;

		// The unread count is read, but the queued delegate is empty, so nothing is shown.
		case 49: // USER_UNREAD_MAIL
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int unreadMail = SerializationUtil.ReadInt (br);
			if(LockScene.currentScreen.Equals("ListGameScreen")){
				ThreadControl.QueueOnMainThread (delegate () {
				});
			}
			break;

		// A gift type int and a content string; only type 3 shows a confirmation, and the content
		// is not displayed.
		case 48: // RECEIVED_GIFT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int specialType = SerializationUtil.ReadInt (br);
			string giftContent = SerializationUtil.ReadString (br);
			if (specialType == 3) {
				ThreadControl.QueueOnMainThread (delegate () {
					ThongBao.Instance.ShowInfo ("Nhận quà thành công.");
				});
			}
            break;

		// Announcements are appended to Config.listAnnounecements, which grows with each packet,
		// and the ticker is started if it exists.
		case 10000: // SERVER_ANNOUNCEMENT_MEGAS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string[] announcementMegas = SerializationUtil.deserializeStringArray(br);
			for(int i = 0; i < announcementMegas.Length; i++) {
				Debug.Log("announcementMegas:" + announcementMegas[i]);
			}
			Config.listAnnounecements.AddRange(announcementMegas);
            ThreadControl.QueueOnMainThread (delegate () {
				if(Announecement.Instance != null) {
					Announecement.Instance.StartAnnounecement();
				}
			});
            break;

		// The Gift is decoded but only a fixed confirmation text is shown.
		case 51: // AFTER_REGISTER_CHARGER
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			Gift vipGift = (Gift) SerializationUtil.deserialize(br, typeof(Gift));
            ThreadControl.QueueOnMainThread(delegate ()
            {
				ThongBao.Instance.ShowInfo("Đổi Gem thành công");
			});
			break;

		// Replaces Config.user with the body's User before the Gift is read. The VIP screen is
		// notified only if it is current.
		case 53: // AFTER_REGISTER_VIP
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			Config.user = (tofu.god.model.User) SerializationUtil.deserialize(br, typeof(tofu.god.model.User));
			Gift vipGiftUserVip = (Gift) SerializationUtil.deserialize(br, typeof(Gift));
			if(LockScene.currentScreen.Equals("VipScreen")) {
				ThreadControl.QueueOnMainThread (delegate () {
					VipScreen.Instance.VipRegiterSuccess ();
				});
			}
			break;

		// Daily gift list passed to ThongBao.
		case 6: // DAILY_GOLD_GIFT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrGifts = SerializationUtil.deserializeArray (br, typeof(Gift));
			List<Gift> listGifts = new List<Gift> ();
			for (int i=0;i< arrGifts.Length;i++)
			{
				listGifts.Add((tofu.god.model.Gift)arrGifts[i]);
			}
            ThreadControl.QueueOnMainThread (delegate () {
				ThongBao.Instance.ReceiveDailyGold (listGifts);
			});
            break;

		// The chip bonus is shown only when positive, formatted with vi-VN group separators; for
		// example, 1234567 is shown as 1.234.567.
		case 56: // CHIP_BONUS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int chipBonus = SerializationUtil.ReadInt (br);
			ThreadControl.QueueOnMainThread (delegate () {
                if(chipBonus > 0){
                    ThongBao.Instance.ShowInfoChipBonus("Chúc mừng bạn nhận được " + chipBonus.ToString ("N0", new CultureInfo("vi-VN")) + " Chip.");
                }
			});
			break;

		// Version info: status, server version, then three strings for link, change log and
		// message. The same layout is read by case 72.
		case 70: // VERSION_INFO
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int updateStatus = SerializationUtil.ReadInt (br);
			int verCurServer = SerializationUtil.ReadInt (br);
			string linkVersion = SerializationUtil.ReadString (br);
			string infoChangeLog = SerializationUtil.ReadString (br);
			string messageVersion = SerializationUtil.ReadString (br);
            ThreadControl.QueueOnMainThread (delegate () {
				EnergyCount.Instance.receiveClientVersion (updateStatus, verCurServer, linkVersion, infoChangeLog, messageVersion);
			});
            break;

        // Authentication request: registration type, linked id, a token string and a flag int.
        case 10004: // REQUEST_AUTHEN
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int regisType = SerializationUtil.ReadInt(br);
			int megaIdLinked = SerializationUtil.ReadInt(br);
			string tokenGuess = SerializationUtil.ReadString (br);
			int guessIsMegaId = SerializationUtil.ReadInt (br);

            // The user counts as a new guest only when both the linked id and the flag are 0.
            MMainLoginScreen.isNewGuess = megaIdLinked == 0 && guessIsMegaId == 0;

			// The token string is read only to advance the reader; getAuthenInfo receives the two
			// ints.
			App360Plugin.Instance.getAuthenInfo (regisType, megaIdLinked);
			break;
		// Name creation result code for the main login screen.
		case 10014:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int creatNameResult = SerializationUtil.ReadInt (br);
			ThreadControl.QueueOnMainThread (delegate () {
				MMainLoginScreen.instance.createNameSuccess(creatNameResult);
			});
			break;
		// Authentication failure text, sent directly to whichever of the four login-type scenes is
		// current.
		case 10005:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string failLog = SerializationUtil.ReadString (br);
			Debug.Log ("authen fail = " + failLog);
            if(LockScene.currentScreen.Equals("MSplash")){
    			MSplash.instance.authenFail (failLog);
            }else if(LockScene.currentScreen.Equals("MMainLoginScreen")){
                MMainLoginScreen.instance.authenFail(failLog);
            }else if(LockScene.currentScreen.Equals("MLoginScreen")){
                MLoginScreen.instance.authenFail(failLog);
            }
            else if(LockScene.currentScreen.Equals("MRegisterScreen"))
            {
                MRegisterScreen.instance.authenFail(failLog);
            }
			break;
		// Registration result and uid. On the register scene the call is direct; elsewhere it is
		// queued to the profile screen if that screen exists.
		case 10006:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int regisResult = SerializationUtil.ReadInt (br);
			string uid = SerializationUtil.ReadString (br);
			if (LockScene.currentScreen.Equals ("MRegisterScreen")) {
				MRegisterScreen.Instance.regisSuccess (regisResult, uid);
			} else {
                ThreadControl.QueueOnMainThread (delegate () {
                    if (UserInfo.Instance != null){
                        UserInfo.Instance.regisMegaIdSuccess(regisResult, uid);
                    }
                });
			}
            
			break;
        // Config version plus ConfigInfo entries, handed to EnergyCount.receiveSetupConfig.
        case 71: // RESPONSE_VERSION_CONFIG
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int versionConfig = SerializationUtil.ReadInt (br);
			TofuSerializable[] arrConfigInfo = SerializationUtil.deserializeArray (br, typeof(ConfigInfo));
			List<ConfigInfo> listConfigs = new List<ConfigInfo> ();
			for (int i=0;i< arrConfigInfo.Length;i++)
			{
				listConfigs.Add((ConfigInfo)arrConfigInfo[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				EnergyCount.Instance.receiveSetupConfig (versionConfig, listConfigs);
			});
			break;
		// Payment notice: amount, type and value, then a Payment object and an info string. Only
		// the last two are used, but all must be read in this order.
		case 57:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);

			long moneyAmount = SerializationUtil.ReadLong (br);
			int moneyType = SerializationUtil.ReadInt (br);
			long moneyValue = SerializationUtil.ReadLong (br);
			tofu.god.model.Payment payment = (tofu.god.model.Payment)SerializationUtil.deserialize(br ,typeof(tofu.god.model.Payment));
			string infoPayment = SerializationUtil.ReadString (br);
            // The effect is shown before tracking, so a tracking failure cannot stop it.
            ThreadControl.QueueOnMainThread (delegate () {
                EnergyCount.Instance.ShowEffectPayment(infoPayment);
				//track
				try {
					PluginAPI.Instance.TrackPayment(payment);
				} catch(Exception ex) {
					Debug.LogException(ex);
				}
			});
			break;
		// Types 85, 86 and 88 are ShopItem arrays for the gem, gold and VIP tabs. The VIP list is
		// applied only while SwitchGemScreen is current.
		case 85:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrGem = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.ShopItem));
			List<tofu.god.model.ShopItem> shopGem = new List<tofu.god.model.ShopItem> ();
			for (int i=0;i< arrGem.Length;i++)
			{
				shopGem.Add((tofu.god.model.ShopItem)arrGem[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				SwitchGemScreen.Instance.InitShopGem (shopGem);
			});
			break;
        case 86://SHOP_GOLD
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
            TofuSerializable[] arrGold = SerializationUtil.deserializeArray(br, typeof(tofu.god.model.ShopItem));
            List<tofu.god.model.ShopItem> shopGold = new List<tofu.god.model.ShopItem>();
            for (int i = 0; i < arrGold.Length; i++)
            {
                shopGold.Add((tofu.god.model.ShopItem)arrGold[i]);
            }
            ThreadControl.QueueOnMainThread(delegate () {
                SwitchGemScreen.Instance.InitShopGold(shopGold);
            });
            break;
		// Content and shortcode strings, passed to the message composer after hiding the lock
		// overlay.
		case 55: //REQUEST_SMS_BY_SHOP
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string content = SerializationUtil.ReadString (br);
			string Shortcode = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				LockScene.Instance.gameObject.SetActive(false);
				PluginAPI.Instance.MessageComposer(Shortcode, content);
			});
			break;
		case 54: //REQUEST_URL_BY_SHOP
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string url = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				LockScene.Instance.gameObject.SetActive(false);
				PluginAPI.Instance.OpenURL(url);
			});
			break;
		// No body is read. Closes any open quick-payment popup and slides the special-offer popup
		// out.
		case 81: // RESPONSE_QUICKMATCH_PAYMENT_SUCCESS
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			ThreadControl.QueueOnMainThread (delegate () {
				EnergyCount.Instance.ShowEffectPayment();
				if(QuickPaymentPopUp.Instance!=null)
				{
					QuickPaymentPopUp.Instance.isNotEnoughMoney = false;
					QuickPaymentPopUp.Instance.Close();
				}
				if(SpecialOfferPopup.Instance!=null)
				{
					SoundManager.Instance.close();
					// Tweens the popup to y 1000 over 0.3 seconds and calls its CloseEnd method
					// once the tween completes.
					iTween.MoveTo(SpecialOfferPopup.Instance.gameObject, iTween.Hash("y",1000,"time",0.3f,"easeType",iTween.EaseType.easeInQuad,"onCompletetarget",SpecialOfferPopup.Instance.gameObject,"onComplete","CloseEnd"));
				}
			});
			break;
		case 88:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrVip = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.ShopItem));
			List<tofu.god.model.ShopItem> shopVip = new List<tofu.god.model.ShopItem> ();
			for (int i=0;i< arrVip.Length;i++)
			{
				shopVip.Add((tofu.god.model.ShopItem)arrVip[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if(LockScene.currentScreen.Equals("SwitchGemScreen")){
					SwitchGemScreen.Instance.InitShopVip (shopVip);
				}
			});
			break;
		// An int and a title, then ShopItems, passed to InitShopTaiPhu only while SwitchGemScreen
		// is current.
		case 84:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int needVND = SerializationUtil.ReadInt (br);
			string title = SerializationUtil.ReadString (br);
			TofuSerializable[] arrTaiPhu = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.ShopItem));
			List<tofu.god.model.ShopItem> shopTaiPhu = new List<tofu.god.model.ShopItem> ();
			for (int i=0;i< arrTaiPhu.Length;i++)
			{
				shopTaiPhu.Add((tofu.god.model.ShopItem)arrTaiPhu[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if(LockScene.currentScreen.Equals("SwitchGemScreen")){
					SwitchGemScreen.Instance.InitShopTaiPhu (needVND, title, shopTaiPhu);
				}
			});
			break;
		// VIP end time as a long of seconds.
		case 83:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			long timeEnd = SerializationUtil.ReadLong (br);
			// Seconds count from the Unix epoch shifted by seven hours, so the day, month and year
			// shown follow UTC+7. For example, timeEnd 86400 lands exactly one day after
			// dateTimeStart.
			DateTime dateTimeStart = new DateTime (1970, 1, 1, 7, 0, 0, DateTimeKind.Utc);
			DateTime dateTimeEnd = dateTimeStart.AddSeconds (timeEnd);
			ThreadControl.QueueOnMainThread (delegate () {
				// Config.user.vipDay keeps the raw seconds, and the shop is marked for update.
				Config.user.vipDay = timeEnd;
				ThongBao.Instance.ShowInfo ("Chúc mừng bạn đã đăng ký thành công tài khoản VIP. Bạn sẽ nhận được quyền lợi của VIP đến " + dateTimeEnd.Day + "/" + dateTimeEnd.Month + "/" + dateTimeEnd.Year + ". Chúc may mắn.");
				if(SwitchGemScreen.Instance != null){
					SwitchGemScreen.Instance.isUpdated = false;
				}
			});
			break;
		// A possibly null Offer is passed on to ListGameScreen.
		case 90:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			tofu.god.model.Offer offer = (tofu.god.model.Offer)SerializationUtil.deserialize (br, typeof(tofu.god.model.Offer));
			if (offer != null) {
				Debug.Log ("sfretfbew r");
			}
			ThreadControl.QueueOnMainThread (delegate () {
				ListGameScreen.Instance.receiveSpecialOfferInfo (offer);
			});
			break;
		// Special-offer ShopItems for ListGameScreen.
		case 89:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrSpecialOffer = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.ShopItem));
			List<tofu.god.model.ShopItem> shopSpecialOffer = new List<tofu.god.model.ShopItem> ();
			for (int i=0;i< arrSpecialOffer.Length;i++)
			{
				shopSpecialOffer.Add((tofu.god.model.ShopItem)arrSpecialOffer[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				ListGameScreen.Instance.callSpecialOfferType1 (shopSpecialOffer);
			});
			break;
		// Quick-payment items go to the open quick-payment popup only if it exists and the list is
		// non-empty; otherwise they go to the current game scene, even when the list is empty.
		case 91: // RESPOND_SHOP_QUICK_PAYMENT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrQuickItem = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.ShopItem));
			List<tofu.god.model.ShopItem> shopQuickItem = new List<tofu.god.model.ShopItem> ();
			for (int i=0;i< arrQuickItem.Length;i++)
			{
				shopQuickItem.Add((tofu.god.model.ShopItem)arrQuickItem[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				Debug.Log("num item="+shopQuickItem.Count);
				if(QuickPaymentPopUp.Instance != null && shopQuickItem.Count>0){
					QuickPaymentPopUp.Instance.info.gameObject.SetActive(false);
					QuickPaymentPopUp.Instance.Init (shopQuickItem);
				}
				else if(LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("XamScreen")){
					TienLenBaseScreen.Instance.SetQuickPayment(shopQuickItem);
				}else if(LockScene.currentScreen.Equals("MauBinhScreen")){
					MauBinhScreen.Instance.SetQuickPayment(shopQuickItem);
				}else if(LockScene.currentScreen.Equals("TaLaScreen")){
					TaLaScreen.Instance.SetQuickPayment(shopQuickItem);
				}else if(LockScene.currentScreen.Equals("XocDiaScreen")){
					XocDiaScreen.Instance.SetQuickPayment(shopQuickItem);
				}
			});
			break;

        // Main lobby info, read in order: User, gold, mail count, favourite-game string, notify
        // count, support count.
        case 10200: // RESPONSE_CASIMAIN_INFO
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			tofu.god.model.User userMainInfo = (tofu.god.model.User)SerializationUtil.deserialize(br, typeof(tofu.god.model.User));
			long balaceGoldMainInfo = SerializationUtil.ReadLong(br);
			int countMailInfo = SerializationUtil.ReadInt(br);
			string favotireGameMainInfo = SerializationUtil.ReadString(br);
			int countNofifyInfo = SerializationUtil.ReadInt(br);
			int countSupportInfo = SerializationUtil.ReadInt(br);
            // Gold is written into Config.balance on this thread, before the queue, so
            // Config.balance must already exist.
            Config.balance.gold = balaceGoldMainInfo;
            ThreadControl.QueueOnMainThread(delegate () {
                ListGameScreen.Instance.receiveCasinoMainInfo(countMailInfo, countNofifyInfo, countSupportInfo, favotireGameMainInfo, balaceGoldMainInfo);
			});           
            break;

        // Types 10203 and 10204 each carry one counter for the lobby, delivered only if
        // ListGameScreen exists.
        case 10203: // RESPONSE_REFRESH_MAIL_NOTIFY
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
			int mailNotify = SerializationUtil.ReadInt(br);
			ThreadControl.QueueOnMainThread(delegate () {
				if (ListGameScreen.Instance != null){
					ListGameScreen.Instance.ReceiveCasinoMailNotify(mailNotify);
				}
			});
            break;

        case 10204: // RESPONSE_REFRESH_SUPPORT_NOTIFY
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
            int supportNotify = SerializationUtil.ReadInt(br);
			ThreadControl.QueueOnMainThread(delegate () {
				if (ListGameScreen.Instance != null){
					ListGameScreen.Instance.ReceiveCasinoSupportNotify(supportNotify);
				}
			});
            break;

        // Notification list, delivered only if the Notifications panel exists.
        case 2: // RESPONSE_NEW_NOTIFY
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
            TofuSerializable[] arrNotifi = SerializationUtil.deserializeArray(br, typeof(Notification));
			List<Notification> listNotifi = new List<Notification>();
			for (int i = 0; i < arrNotifi.Length; i++)
			{
				listNotifi.Add((Notification)arrNotifi[i]);
			}
			ThreadControl.QueueOnMainThread(delegate () {
				if(Notifications.Instance != null){
					Notifications.Instance.getNotifications(listNotifi);
				}
			});
            break;

        // User stats. Config.userStat is replaced only when the stats belong to the current user.
        // The three main screens read Config.userStat, while ShortInfoPopup gets the decoded stats
        // of any user.
        case 35: // RESPONSE_USER_STAT
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
            UserStat us = (UserStat) SerializationUtil.deserialize(br, typeof(UserStat));
			ThreadControl.QueueOnMainThread(delegate () {
				// Each screen present repeats the same id check, so the update happens once any of
				// them exists.
				if (UserInfo.Instance != null) {
					if(us.id == Config.user.id){
						Config.userStat = us;
					}
					UserInfo.Instance.getUserStat (Config.userStat);
				}
				if (ListGameScreen.Instance != null) {
					if(us.id == Config.user.id){
						Config.userStat = us;
					}
					ListGameScreen.Instance.UpdateUserStat ();
				}
				if (ManageTableScreen.Instance != null) {
					if(us.id == Config.user.id){
						Config.userStat = us;
					}
					ManageTableScreen.Instance.UpdateUserStat ();
				}
				if (ShortInfoPopup.Instance != null) {
					ShortInfoPopup.Instance.getUserStat (us);
				}
			});
            break;

        // If the User cannot be decoded, the exception is swallowed and linkUser stays null. The
        // profile screen then asks to confirm the link instead of reporting success.
        case 10007: // CONNECT_ACCOUNT
            ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			tofu.god.model.User linkUser = null;
			try {
				linkUser = (tofu.god.model.User) SerializationUtil.deserialize(br, typeof(tofu.god.model.User));
			} catch (System.Exception) {
			}
			ThreadControl.QueueOnMainThread(delegate () {
				if(UserInfo.Instance != null){
					if(linkUser == null){
						UserInfo.Instance.showComfirmLink();
					} else {
						UserInfo.Instance.connectAccountSuccess(linkUser);
					}
				}
			});
            break;

        // A conflicting account, passed to the profile screen so the player can choose.
        case 10008: // REQUEST_CONFIRM_CONNECT_ACCOUNT
            ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			tofu.god.model.User conflictLinkUser = (tofu.god.model.User) SerializationUtil.deserialize(br, typeof(tofu.god.model.User));
			ThreadControl.QueueOnMainThread(delegate () {
				if(UserInfo.Instance != null){
					UserInfo.Instance.choseAccountLink(conflictLinkUser);
				}
			});
            break;
        // Link failure text shown as a toast after hiding the lock overlay.
        case 10011: // RESPONSE_FAIL_LINK
            ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			string msgFail = SerializationUtil.ReadString(br);
			ThreadControl.QueueOnMainThread(delegate () {
                LockScene.Instance.gameObject.SetActive(false);
				Toat.Instance.ShowToat(msgFail);
			});
            break;
		// Mission list for the mission popup, if it is open.
		case 10100: // RESPONSE_USER_MISSION
			ms = new MemoryStream(pack.getBody());
			br = new BinaryReader(ms);
			TofuSerializable[] arrMissions = SerializationUtil.deserializeArray(br, typeof(UserMission));
			List<UserMission> listMission = new List<UserMission>();
			for (int i = 0; i < arrMissions.Length; i++)
			{
				listMission.Add((UserMission)arrMissions[i]);
			}
			ThreadControl.QueueOnMainThread(delegate () {
				if(PopupMission.Instance != null){
					PopupMission.Instance.getListMission(listMission);
				}
			});
			break;
		// Same layout as case 70, decoded into the locals declared there, but routed to
		// showForceUpdate.
		case 72: // RESPONSE_CLIENT_VERSION
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			 updateStatus = SerializationUtil.ReadInt (br);
			 verCurServer = SerializationUtil.ReadInt (br);
			 linkVersion = SerializationUtil.ReadString (br);
			 infoChangeLog = SerializationUtil.ReadString (br);
			 messageVersion = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				EnergyCount.Instance.showForceUpdate (updateStatus, verCurServer, linkVersion, infoChangeLog, messageVersion);
			});
			break;
		// Own rank int and a long time, then a ranked UserInfoModel list for ListGameScreen.
		case 73: // RESPONSE_MY_RANK
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int myRank = SerializationUtil.ReadInt (br);
			long timeRank = SerializationUtil.ReadLong (br);
			TofuSerializable[] arrUserRanks = SerializationUtil.deserializeArray (br, typeof(UserInfoModel));
			List<UserInfoModel> lUserRanks = new List<UserInfoModel> ();
			for (int i=0;i< arrUserRanks.Length;i++)
			{
				lUserRanks.Add((UserInfoModel) arrUserRanks[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				ListGameScreen.Instance.receiveUserRank (myRank, timeRank, lUserRanks);
			});
			break;
		// Event ranking entries for ListGameScreen.
		case 200: // RESPONSE_EVENT_RANK_TABLE
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrEventRanks = SerializationUtil.deserializeArray (br, typeof(EventRank));
			List<EventRank> listEventRanks = new List<EventRank> ();
			for (int i=0;i< arrEventRanks.Length;i++)
			{
				listEventRanks.Add((EventRank) arrEventRanks[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				ListGameScreen.Instance.receiveEventRankTable (listEventRanks);
			});
			break;
		// Friend list; FriendPopup.Instance is used without a null check.
		case 63: // RESPONSE_USER_FRIEND
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrFriend = SerializationUtil.deserializeArray (br, typeof(UserInfoModel));
			List<UserInfoModel> friends = new List<UserInfoModel> ();
			for (int i=0;i< arrFriend.Length;i++)
			{
				friends.Add((UserInfoModel) arrFriend[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				FriendPopup.Instance.ShowListFriend(friends);
			});
			break;
		// Asset bundle file list passed to LoadAssetFromAssetBundle.
		case 75: // CONFIG_ASSET
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrConfigFile = SerializationUtil.deserializeArray (br, typeof(BundleFile));
			List<BundleFile> listFile = new List<BundleFile> ();
			for (int i=0;i< arrConfigFile.Length;i++)
			{
				listFile.Add((BundleFile) arrConfigFile[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				LoadAssetFromAssetBundle.Instance.receiveBundleInfo(listFile);
			});
			break;
		// The raw body bytes go to the bundle loader undecoded, on the invoking thread.
		case 76: // CONFIG_ASSET_EVENT
			LoadAssetFromAssetBundle.Instance.getCheckBundleEvent (pack.getBody ());
			break;
		// Support ticket list for SupportPopup.
		case 10400: // RESPONSE_USER_NOIDUNG
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrSupports = SerializationUtil.deserializeArray (br, typeof(Support));
			List<Support> listSupports = new List<Support> ();
			for (int i=0;i< arrSupports.Length;i++)
			{
				listSupports.Add((Support) arrSupports[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				SupportPopup.Instance.ReceiveSupportList(listSupports);
			});
			break;
		// Success flag; the new ticket id follows only when the flag is 1. Any other flag shows a
		// fixed rejection toast.
		case 10401: // RESPONE_SUPPORT_CREATE
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int isSuccessSupport = SerializationUtil.ReadInt (br);
			int idSupportCreate = -1;
			if (isSuccessSupport == 1) {
				idSupportCreate = SerializationUtil.ReadInt (br);
				ThreadControl.QueueOnMainThread (delegate () {

					SupportPopup.Instance.ReceiveSupportCreate (idSupportCreate);
				});
			} else {
				ThreadControl.QueueOnMainThread (delegate () {
					Toat.Instance.ShowToat("Bạn không được gửi 2 hỗ trợ liên tiếp trong vòng 5 phút.");
				});
			}
			break;
		// When the flag is 1, a string array of messages follows for the support detail view;
		// otherwise nothing more is read.
		case 10403: // RESPONSE_CHAT_LIEN_TUC
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int isSuccessView = SerializationUtil.ReadInt (br);
			if (isSuccessView == 1) {
				string[] arrMessageView = SerializationUtil.deserializeStringArray (br);
				ThreadControl.QueueOnMainThread (delegate () {
					if(SupportDetail.Instance!=null){
						SupportDetail.Instance.ReceiveSupportView(arrMessageView);
					}
				});
			}
			break;
		// A flag of 1 tells the support detail view that the message was accepted.
		case 10402: // RESPONSE_MESSAGE_ID
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int isSuccessMessageId = SerializationUtil.ReadInt (br);
			if (isSuccessMessageId == 1) {
				ThreadControl.QueueOnMainThread (delegate () {
					if(SupportDetail.Instance!=null){
						SupportDetail.Instance.ReceiveSupportMessage();
					}
				});
			}
			break;
		// A message id and its text, for the support detail view.
		case 10404: // RESPONSE_DRIECT_MESSAGE
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int idDriectMessage = SerializationUtil.ReadInt (br);
			string driectMessage = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				if(SupportDetail.Instance!=null){
					SupportDetail.Instance.ReceiveSupportDriectMessage(idDriectMessage, driectMessage);
				}
			});
			break;
		// Guide list for GuidePopup, if it is open.
		case 64: // RESPONSE_USER_HUONGDAN
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrGuides = SerializationUtil.deserializeArray (br, typeof(Guide));
			List<Guide> listGuides = new List<Guide> ();
			for (int i=0;i< arrGuides.Length;i++)
			{
				listGuides.Add((Guide) arrGuides[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if(GuidePopup.Instance!=null){
					GuidePopup.Instance.ReceiveListGuide(listGuides);
				}
			});
			break;
		// No body. Clears the friend list if the popup exists, then shows the mail popup's accept
		// dialog, whose instance is not null-checked.
		case 62: // SEND_USER_FRIEND
			ThreadControl.QueueOnMainThread (delegate () {
				if(FriendPopup.Instance!=null){
					FriendPopup.Instance.ResetListFriend();
				}
				MailPopup.Instance.showAcceptPopUp ();
			});
			break;
		// Rank reward config list for RankRewardPopup, if open.
		case 65: // RESPONSE_RANK_REWARD
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			TofuSerializable[] arrRankRewards = SerializationUtil.deserializeArray (br, typeof(ConfigRankReward));
			List<ConfigRankReward> listRankRewards = new List<ConfigRankReward> ();
			for (int i=0;i< arrRankRewards.Length;i++)
			{
				listRankRewards.Add((ConfigRankReward) arrRankRewards[i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if(RankRewardPopup.Instance!=null){
					RankRewardPopup.Instance.ReceiveConfigRankReward(listRankRewards);
				}
			});
			break;
		// Password change result code for the profile screen.
		case 10012: // RESPONSE_CHANGE_PASSWORD
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int changePassResult = SerializationUtil.ReadInt (br);
			ThreadControl.QueueOnMainThread (delegate () {
				if(UserInfo.Instance!=null){
					UserInfo.Instance.changePassSuccess(changePassResult);
				}
			});
			break;
		// Link error text for the profile screen.
		case 10013: // RESPONSE_FAIL_LINK_ACCOUNT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string msgErrorLink = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				if(UserInfo.Instance!=null){
					UserInfo.Instance.LinkUserError(msgErrorLink);
				}
			});
			break;
		// Success flag; the mission id follows only when it is 1. The lock overlay is hidden
		// either way.
		case 10101: // RESPONSE_GET_COIN_VP_MISSION
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int getMissionReward = SerializationUtil.ReadInt (br);
			int missionIdGerReward = 0;
			if (getMissionReward == 1) {
				missionIdGerReward = SerializationUtil.ReadInt (br);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				LockScene.Instance.gameObject.SetActive(false);
				if (getMissionReward == 1 && PopupMission.Instance != null) {
					PopupMission.Instance.getMissionRewardSuccess (missionIdGerReward);
				}
			});
			break;
		// No body is read. The toast goes to Toat2 on the five listed card tables and to Toat
		// elsewhere.
		case 61: // RESPONSE_REMIND_ADD_FRIEND
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);

			ThreadControl.QueueOnMainThread (delegate () {
				if (LockScene.currentScreen.Equals("TienLenMienBacScreen") || LockScene.currentScreen.Equals("TienLenMienNamScreen") || LockScene.currentScreen.Equals("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals("XamScreen") || LockScene.currentScreen.Equals("MauBinhScreen")) {
					Toat2.Instance.ShowToat ("Gửi lời mời kết bạn thành công");
				} else
					Toat.Instance.ShowToat ("Gửi lời mời kết bạn thành công");
			});
			break;
		// Gift-code result code passed to SwitchGemScreen.
		case 10201: // RESPONSE_INPUT_CODE
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int resutl = SerializationUtil.ReadInt (br);
			Debug.Log ("inputcoderesult = " + resutl);
			ThreadControl.QueueOnMainThread (delegate () {
				SwitchGemScreen.Instance.receiveResult (resutl);
			});
			break;
		// The header sender id is passed to the quick shop of the current game scene.
		case 1009: // RESPONSE_JOIN_MATCH_BY_INVITE
			int fromIds = pack.from.id;
			ThreadControl.QueueOnMainThread (delegate () {
				if (LockScene.currentScreen.Equals ("TienLenMienBacScreen") || LockScene.currentScreen.Equals ("TienLenMienNamScreen") || LockScene.currentScreen.Equals ("TienLenMienNamDemLaScreen") || LockScene.currentScreen.Equals ("XamScreen")) {
					TienLenBaseScreen.Instance.showQuickShop (fromIds);
				} else if(LockScene.currentScreen.Equals("MauBinhScreen")){
					MauBinhScreen.Instance.showQuickShop(fromIds);
				}else if(LockScene.currentScreen.Equals("XocDiaScreen")){
					XocDiaScreen.Instance.showQuickShop(fromIds);
				}else if(LockScene.currentScreen.Equals("TaLaScreen")){
					TaLaScreen.Instance.showQuickShop(fromIds);
				}
			});
			break;
		// The player's own gift code string, for SwitchGemScreen.
		case 10202: // RESPONSE_INPUT_CODE_RESULT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string mygiftcode = SerializationUtil.ReadString (br);
			Debug.Log ("mygiftcode = " + mygiftcode);
			ThreadControl.QueueOnMainThread (delegate () {
				SwitchGemScreen.Instance.InitGiftCodeTab (mygiftcode);
			});
			break;
		// Payment type names replace Config.listPaymentType on the main thread.
		case 96:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string[] paymentTypes = SerializationUtil.deserializeStringArray (br);
			ThreadControl.QueueOnMainThread (delegate () {
				Config.listPaymentType = paymentTypes.ToList();
				Debug.Log(paymentTypes.Length);
			});
			break;
		// Free spin count for LuckyPopup.
		case 10500:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int freeLuckySpinList = SerializationUtil.ReadInt (br);
			ThreadControl.QueueOnMainThread (delegate () {
				if (LuckyPopup.Instance != null) {
					LuckyPopup.Instance.ReceiveLuckySpinList (freeLuckySpinList);
				}
			});
			break;
		// Success flag; the spin result index follows only on success and stays -1 otherwise.
		case 10501:
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int isSuccess = SerializationUtil.ReadInt (br);
			int indexLuckySpin = -1;
			if (isSuccess == 1) {
				indexLuckySpin = SerializationUtil.ReadInt (br);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if (LuckyPopup.Instance != null) {
					LuckyPopup.Instance.ReceiveLuckySpin (isSuccess, indexLuckySpin);
				}
			});
			break;
		// A game domain string followed by MatchLog entries for the profile history view.
		case 1050: // RESPONSE_MATCH_LOG
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string currentGameDomain = SerializationUtil.ReadString (br);
			TofuSerializable[] arrGameMatchLog = SerializationUtil.deserializeArray (br, typeof(MatchLog));
			List<MatchLog> listGameMatchLog = new List<MatchLog> ();
			for (int i = 0; i < arrGameMatchLog.Length; i++) {
				listGameMatchLog.Add ((MatchLog)arrGameMatchLog [i]);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if (UserInfo.Instance != null) {
					LockScene.Instance.gameObject.SetActive(false);
					UserInfo.Instance.getGameHistory (currentGameDomain, listGameMatchLog);
				}
			});
			break;
		// A long amount and an info string, passed to ThongBao.TraNo.
		case 93: // RES_VAYTRANO
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			long chip = SerializationUtil.ReadLong (br);
			string info = SerializationUtil.ReadString (br);
			ThreadControl.QueueOnMainThread (delegate () {
				ThongBao.Instance.TraNo (chip, info);
			});
			break;
		// No body is read; closes the quick-payment popup if it is open.
		case 92://RESPONSE_QUICKMATCH_NO_PAYMENT
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			ThreadControl.QueueOnMainThread (delegate () {
				if(QuickPaymentPopUp.Instance!=null)
				{
					QuickPaymentPopUp.Instance.isNotEnoughMoney=false;
					QuickPaymentPopUp.Instance.Close();
				}

			});
			break;
		// No body is read. Closes the mission offer and slides the special-offer popup out, like
		// case 81.
		case 94://RESPOND_CLOSE_OFFER_MISSION
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			ThreadControl.QueueOnMainThread (delegate () {
				if(SpecialOfferTypeMission.Instance!=null)
				{
					SpecialOfferTypeMission.Instance.Close();
				}
				if(SpecialOfferPopup.Instance!=null)
				{
					SoundManager.Instance.close();
					iTween.MoveTo(SpecialOfferPopup.Instance.gameObject, iTween.Hash("y",1000,"time",0.3f,"easeType",iTween.EaseType.easeInQuad,"onCompletetarget",SpecialOfferPopup.Instance.gameObject,"onComplete","CloseEnd"));
				}
			});
			break;
		// Writes tai phu, its title and VIP level straight into Config.user on this thread, so
		// Config.user must be set.
		case 33: // RESPONSE_TAIPHU
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			Config.user.taiphu = SerializationUtil.ReadInt (br);
			Config.user.taiphuTitle = SerializationUtil.ReadString (br);
			Config.user.vip = SerializationUtil.ReadInt (br);
			// If reading the trailing VIP end time throws, the error is logged and vipDay keeps
			// its old value; the three fields above are already updated.
			try {
				Config.user.vipDay = SerializationUtil.ReadLong (br);
			} catch (Exception ex) {
				Debug.Log(ex.Message);
			}
			ThreadControl.QueueOnMainThread (delegate () {
				if(ListGameScreen.Instance != null){
					ListGameScreen.Instance.UpdateUserInfoVipTaiphu();
				}
				if(UserInfo.Instance != null){
					UserInfo.Instance.UpdateUserInfoVipTaiphu();
				}
				if(ManageTableScreen.Instance != null){
					ManageTableScreen.Instance.UpdateUserInfoVipTaiphu();
				}
			});
			break;

			//BEGIN event BatChu
	case 10600: // GET_INFO_EVENT_BATCHU
			// Event info: success flag, then two '#'-separated strings, a Gift and two ints, count
			// and rank. On failure only the lock overlay is hidden.
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			int isSuccessBatChuInfo = SerializationUtil.ReadInt (br);
			if (isSuccessBatChuInfo == 1) {
				string bcYeuCau = SerializationUtil.ReadString (br);
				Debug.Log ("bcYeuuCau:" + bcYeuCau);
				string bcHienCo = SerializationUtil.ReadString (br);
				Debug.Log ("bcHienCo:" + bcHienCo);
				List<string> lYeuCau = new List<string> ();
				List<string> lHienCo = new List<string> ();
				lYeuCau.Clear ();
				lHienCo.Clear ();
				// Both strings are split only when the first one contains '#'. For example,
				// "a#b#c" gives three entries, while a single value without '#' leaves both lists
				// empty.
				if (bcYeuCau.Contains ("#")) {
					string[] arrayYeuCau = bcYeuCau.Split ('#');
					lYeuCau.AddRange (arrayYeuCau);
					string[] arrayHienCo = bcHienCo.Split ('#');
					lHienCo.AddRange (arrayHienCo);
				}				
				// The Gift and ints are read after the strings whether or not they were split.
				tofu.god.model.Gift bcGift = (tofu.god.model.Gift) SerializationUtil.deserialize (br, typeof(tofu.god.model.Gift));
				int bcCount = SerializationUtil.ReadInt (br);
				int bcRank = SerializationUtil.ReadInt (br);				
					ThreadControl.QueueOnMainThread (delegate () {
						if(GhepChuPopup.Instance!=null)
						{
							GhepChuPopup.Instance.ReceiveEventBatChuInfo(lYeuCau, lHienCo, bcGift, bcCount, bcRank);
						}
						
					});				
			} else {
           ThreadControl.QueueOnMainThread (delegate () {
						LockScene.Instance.gameObject.SetActive(false);
					});
			}
			break;
		
			
		// Event ranking: success flag, then a UserInfoModel array and a Gift array, both read
		// before either is copied.
		case 10601: // RANK_EVENT_BATCHU
				ms = new MemoryStream (pack.getBody ());
				br = new BinaryReader (ms);
				int isSuccessBatChuRank = SerializationUtil.ReadInt (br);
				if (isSuccessBatChuRank == 1) {
				// The two arrays must be read in this order, ranks before rewards, to match the
				// body.
				TofuSerializable[] bcRankTable = SerializationUtil.deserializeArray (br, typeof(UserInfoModel));
				List<UserInfoModel> lBatChuRanks =  new List<UserInfoModel>();
				lBatChuRanks.Clear ();				
				TofuSerializable[] bcRewardTable = SerializationUtil.deserializeArray (br, typeof(tofu.god.model.Gift));
				List<tofu.god.model.Gift> lBatChuRewards =  new List<tofu.god.model.Gift>();
				lBatChuRewards.Clear ();
				for (int i = 0; i < bcRankTable.Length; i++) {
				  		lBatChuRanks.Add ((UserInfoModel)bcRankTable [i]);
				}
				     for (int i = 0; i < bcRewardTable.Length; i++) {
						lBatChuRewards.Add ((tofu.god.model.Gift)bcRewardTable [i]);
				}
					ThreadControl.QueueOnMainThread (delegate () {
						GhepChuPopup.Instance.ReceiveEventGhepChuXepHang(lBatChuRanks, lBatChuRewards);
					});
				} else {
							ThreadControl.QueueOnMainThread (delegate () {
								LockScene.Instance.gameObject.SetActive(false);
							});
				}
			
				break;
		// The text is stored in Config.eventReceiveBatChu first. While a MauBinh or Tien Len table
		// instance exists it is left stored; otherwise it is shown as a toast and cleared.
		case 10602: //THÔNG BAO event bat chu
			ms = new MemoryStream (pack.getBody ());
			br = new BinaryReader (ms);
			string contentBatChu = SerializationUtil.ReadString (br);
			Config.eventReceiveBatChu = contentBatChu;
			ThreadControl.QueueOnMainThread (delegate () {
				if (MauBinhScreen.Instance != null || TienLenBaseScreen.Instance!= null)
				{
				} 
				else {
					Toat2.Instance.ShowToat(Config.eventReceiveBatChu);
					Config.eventReceiveBatChu = string.Empty;
				}
			});
			break;			
			//END event BatChu
		case 11: // RESPONSE_MATCH_KEEP_ALIVE
			// Keep-alive response triggers EnergyCount.Reconnect directly.
			EnergyCount.Instance.Reconnect();
			break;
		// No body; asks the plugin API for its tracking info.
		case 10205://response nru tracking info
			ThreadControl.QueueOnMainThread (delegate () {
				PluginAPI.Instance.requestNruInfo();
			});
			break;
		// No body. Hides the lock overlay and refreshes the top-up mail popup if present.
		case 98: // RESPONSE_CONFIRM_PAYMENT
			ThreadControl.QueueOnMainThread (delegate () {
                LockScene.Instance.gameObject.SetActive(false);
				if(TopupMailPopup.Instance != null){
					TopupMailPopup.Instance.ReceiveShopTopupMail();
				}
			});
			break;
		// One int id for XocDiaScreen.ReceiveRegisterBoss, after hiding the lock overlay.
		case 3004: // RESPONSE_BONG_CA_REG_TOP
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
            int idXdregisBoss = SerializationUtil.ReadInt(br);
			ThreadControl.QueueOnMainThread(delegate () {
				LockScene.Instance.gameObject.SetActive(false);
				if (XocDiaScreen.Instance != null){
					XocDiaScreen.Instance.ReceiveRegisterBoss(idXdregisBoss);
				}
			});
            break;
		// No body is read; tells XocDiaScreen that betting has started.
		case 3000: // RESPONSE_XOCDIA_START
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
			ThreadControl.QueueOnMainThread(delegate () {
				if (XocDiaScreen.Instance != null){
					XocDiaScreen.Instance.ReceiveStartBet();
				}
			});
            break;
		// Bet update: bet id, then this player's bets and the bet totals as two long arrays. Types
		// 3003 and 3002 use the same layout for cancel and revert.
		case 3001: // RESPONSE_XOCDIA_BET
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
			int idBet = SerializationUtil.ReadInt (br);
			long[] myBets = SerializationUtil.deserializeLongArray(br);
			long[] countBets = SerializationUtil.deserializeLongArray(br);
			ThreadControl.QueueOnMainThread(delegate () {
				if (XocDiaScreen.Instance != null){
					Debug.Log("XOCDIA_BET:" + idBet);
					XocDiaScreen.Instance.ReceiveBet(idBet, myBets, countBets);
				}
			});
            break;
		case 3003: // RESPONSE_XOCDIA_CANCEL
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
			int cacelIdBet = SerializationUtil.ReadInt (br);
			long[] cancelMyBets = SerializationUtil.deserializeLongArray(br);
			long[] cancelcountBets = SerializationUtil.deserializeLongArray(br);
			ThreadControl.QueueOnMainThread(delegate () {
				if (XocDiaScreen.Instance != null){
					XocDiaScreen.Instance.ReceiveCancelBet(cacelIdBet, cancelMyBets, cancelcountBets);
				}
			});
            break;
		// No body; plays the alert sound and shows the AFK dialog.
		case 1051: // RESPONSE_NOTIFY_MALE_HUMAN
			ThreadControl.QueueOnMainThread (delegate() {
				SoundManager.Instance.alert();
				ThongBao.Instance.ShowAFK();
			});
			break;
		case 3002: // RESPONSE_XOCDIA_REVERT
            ms = new MemoryStream(pack.getBody());
            br = new BinaryReader(ms);
			int revertIdBet = SerializationUtil.ReadInt (br);
			long[] revertMyBets = SerializationUtil.deserializeLongArray(br);
			long[] revertcountBets = SerializationUtil.deserializeLongArray(br);
			ThreadControl.QueueOnMainThread(delegate () {
				if (XocDiaScreen.Instance != null){
					XocDiaScreen.Instance.ReceiveRevertBet(revertIdBet, revertMyBets, revertcountBets);
				}
			});
            break;
		// Unknown types are ignored.
		default:
			break;
		}
		// Shared cleanup for any case that opened a body. The reader is closed before the stream
		// it wraps, and both are null when no case created them.
		if (br != null)
			br.Close ();
		if (ms != null) {
			ms.Close ();
			ms.Dispose ();
		}
	}

}
