using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TCP;
using tofu.god.model;

/// <summary>
/// The persistent session manager: the start after the key handshake (version, setup config,
/// sign-in), the ping and the reconnect, the payment effect, and the table events handed on to
/// the loaded table screen. PacketListener calls most of these on the network thread, so each
/// queues its work on the main thread.
/// </summary>
public class EnergyCount : MonoBehaviour {

	private bool forceUpdate = false;
	private DateTime lastPing;

	private static EnergyCount instance;
	public static EnergyCount Instance { get { return instance; } }

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// The session key is held: check the version, ask for the setup config and start the ping.
	public void ConnectServerSuccess () {
		ThreadControl.QueueOnMainThread(delegate {
			string[] info = Config.ClientInfo.Split('@');
			int version = int.Parse(info[2]);
			ClientRequest.sendClientVersion();
			ClientRequest.GetVersion(version);
			ClientRequest.sendSetupConfig(info[0], version, PlayerPrefs.GetInt("versionConfig"));
			lastPing = DateTime.Now;
			CancelInvoke("Ping");
			InvokeRepeating("Ping", 1f, 1f);
		});
	}

	// Every 5 seconds of wall-clock time (frames may run faster than the network answers). The
	// server echoes the counter in the session id; PacketListener case 3 checks the echo. A lost
	// connection, or pings gone unanswered, connects again.
	void Ping () {
		if (!ClientConnection.runningGame || Config.pingCount > 3) {
			StartCoroutine(DoReconnect());
			return;
		}
		if ((DateTime.Now - lastPing).TotalSeconds < 5) {
			return;
		}
		lastPing = DateTime.Now;
		Config.pingCount++;
		ClientRequest.Ping2(Config.pingCount);
	}

	public void receiveClientVersion (int status, int serverVersion, string link, string changeLog, string message) {
		showForceUpdate(status, serverVersion, link, changeLog, message);
	}

	// Status 1: this version may no longer play; the update popup stays and sign-in stops.
	public void showForceUpdate (int status, int serverVersion, string link, string changeLog, string message) {
		Config.linkUpdateUrl = link;
		if (status == 1 && !forceUpdate) {
			forceUpdate = true;
			LockScene.Instance.gameObject.SetActive(false);
			ForceUpdateVersion popup = Instantiate(Resources.Load("ForceUpdateVersion", typeof(ForceUpdateVersion))) as ForceUpdateVersion;
			popup.showUpdate(message);
		}
	}

	public void receiveSetupConfig (int versionConfig, List<ConfigInfo> listConfigs) {
		Config.listConfigInfos.Clear();
		Config.listConfigInfos.AddRange(listConfigs);
		PlayerPrefs.SetInt("versionConfig", versionConfig);
		string setupConfig = string.Empty;
		for (int i = 0; i < listConfigs.Count; i++) {
			setupConfig += (i > 0 ? "%" : string.Empty) + listConfigs[i].k + "$" + listConfigs[i].v;
		}
		ConfigPlatform.WriteAllText(ConfigSQL.htap + "/setupconfig.bytes", setupConfig);
		Config.hotline = ConfigKeyInfo.getHotLineInfo();
		PlayerPrefs.SetString("hotline", Config.hotline);
		PlayerPrefs.Save();
		if (forceUpdate) {
			return;
		}
		// Signed in before (a reconnect): sign the same user in again.
		if (Config.user != null) {
			App360Plugin.Instance.login();
		} else if (LockScene.currentScreen.Equals("MSplash")) {
			int oldType = PlayerPrefs.GetInt(App360Plugin.OLD_AUTHEN_TYPE);
			if (oldType == App360Plugin.AUTHENTICATE_TYPE_MEGAWIN || oldType == App360Plugin.AUTHENTICATE_TYPE_FACEBOOK || oldType == App360Plugin.AUTHENTICATE_TYPE_GOOGLE) {
				App360Plugin.Instance.authenticate();
			} else {
				MSplash.Instance.onAutoLoginFailure();
			}
		} else {
			// Signed out (a reconnect on a login screen): nothing more to wait for.
			LockScene.Instance.gameObject.SetActive(false);
		}
	}

	// A stale ping or a keep-alive failure: a new connection, a new key, then the same sign-in.
	public void Reconnect () {
		ThreadControl.QueueOnMainThread(delegate {
			StartCoroutine(DoReconnect());
		});
	}

	IEnumerator DoReconnect () {
		Debug.Log("Reconnect " + LockScene.reconnectCount);
		LockScene.reconnectCount++;
		LockScene.Instance.gameObject.SetActive(true);
		CancelInvoke("Ping");
		Config.pingCount = 0;
		Config.sessionKey = null;
		Config.connectCount = 0;
		// The reading thread lets go of the old socket (runningGame false) before the new one.
		ClientConnection.client.Close();
		while (ClientConnection.runningGame) yield return null;
		ClientConnection.reConnectSV();
		// No server yet: try again every few seconds under the overlay.
		while (!ClientConnection.getInstance().connect) {
			yield return new WaitForSeconds(3f);
			ClientConnection.reConnectSV();
		}
	}

	public void ShowEffectPayment () {
		GameObject effect = GameObject.Find("effect coin");
		TestCoinEffect coinEffect;
		if (effect != null) {
			coinEffect = effect.GetComponent<TestCoinEffect>();
		} else {
			coinEffect = Instantiate(Resources.Load("effect coin", typeof(TestCoinEffect))) as TestCoinEffect;
			coinEffect.gameObject.name = "effect coin";
		}
		coinEffect.StartCoin();
	}

	public void ShowEffectPayment (string info) {
		ShowEffectPayment();
		ThongBao.Instance.ShowInfo(info);
	}

	public void waitForTableKick (string log) {
		Toat.Instance.ShowToat(log);
	}

	// Table events. Tá Lả and Xóc Đĩa screens take them; the other games' screens are not part
	// of this client, so their events are only logged.
	public void Joining (MatchPlayer matchPlayer) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.TableJoin(matchPlayer);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.TableJoin(matchPlayer);
			}
		});
	}

	public void ActiveCuocLon (int cuocLon) {
		ThreadControl.QueueOnMainThread(delegate {
			Config.currentTable.cuoclon = cuocLon;
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.cuoclon.SetActive(cuocLon > 1);
				TaLaScreen.Instance.cuoclontext.text = string.Empty + cuocLon;
			}
		});
	}

	public void TableStart (int pid, Card[] cards, int[] states) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.TableStart(pid, cards);
			} else {
				Debug.Log("TableStart " + pid);
			}
		});
	}

	public void ShowTurn (int fromId) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.ShowTurn(fromId);
			} else {
				Debug.Log("ShowTurn " + fromId);
			}
		});
	}

	public void ShowMatchSteal (int stealerId, int stolenId, int amount) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.ShowMatchSteal(amount, stealerId, stolenId);
			}
		});
	}

	public void tableEndTL (MatchPlayerResult[] results, List<Hand> hands) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.TableEnd(results, hands);
			}
		});
	}

	public void ShowDKQuit (int quit) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.ShowDKQuit(quit);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.ShowDKQuit(quit);
			}
		});
	}

	public void ShowQuit (int fromId) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.ShowQuit(fromId);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.ShowQuit(fromId);
			}
		});
	}

	public void ShowForceQuit (int fromId) {
		ShowQuit(fromId);
	}

	public void Master (int fromId) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.SetMaster(fromId);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.SetMaster(fromId);
			}
		});
	}

	public void Chat (string text, int fromId) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.setChat(text, fromId);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.setChat(text, fromId);
			}
		});
	}

	public void EmotionIcon (int emotionId, int fromId) {
		ThreadControl.QueueOnMainThread(delegate {
			if (TaLaScreen.Instance != null) {
				TaLaScreen.Instance.setEmotionIcon(emotionId, fromId);
			} else if (XocDiaScreen.Instance != null) {
				XocDiaScreen.Instance.setEmotionIcon(emotionId, fromId);
			}
		});
	}

	// PacketListener may have just loaded the table scene: wait for its screen, then restore it.
	public void ShowReconnect (Table table, List<Card> cards, int turnId, int seconds, int[] playerIds, int[] states, long[] myBets) {
		StartCoroutine(WaitShowReconnect(table, cards, turnId, myBets));
	}

	IEnumerator WaitShowReconnect (Table table, List<Card> cards, int turnId, long[] myBets) {
		if (table.info.tid.domain.Equals("phom")) {
			while (TaLaScreen.Instance == null) yield return null;
			StartCoroutine(TaLaScreen.Instance.showReconnect(table, cards, turnId));
		} else if (table.info.tid.domain.Equals("xocdia")) {
			while (XocDiaScreen.Instance == null) yield return null;
			StartCoroutine(XocDiaScreen.Instance.showReconnect(table, myBets));
		} else {
			Debug.Log("ShowReconnect " + table.info.tid.domain);
		}
	}

	// Tiến Lên, Xâm and Mậu Binh events.
	public void ShowBaoXam (int pid) {
		Debug.Log("ShowBaoXam " + pid);
	}

	public void ShowMatchXam (int pid) {
		Debug.Log("ShowMatchXam " + pid);
	}

	public void ShowPass (int pid) {
		Debug.Log("ShowPass " + pid);
	}

	public void ShowAction (int pid, List<Card> cards, int turnType) {
		Debug.Log("ShowAction " + pid);
	}

	public void ReceiveMatchCast (int pid) {
		Debug.Log("ReceiveMatchCast " + pid);
	}

	public void ShowMatchWin (int pid, int type) {
		Debug.Log("ShowMatchWin " + pid);
	}

	public void GetMatchResult (BinhResult result) {
		Debug.Log("GetMatchResult");
	}

	public void TableEnd (TienLenPlayerResult[] results, List<Hand> hands) {
		Debug.Log("TableEnd");
	}
}
