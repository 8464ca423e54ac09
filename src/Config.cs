using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tofu.god.model;

/// <summary>
/// The session's shared state and a few formatting helpers.
/// </summary>
public class Config
{
	// The server address comes from the shipped setting Resources/server.txt ("host:port").
	public static string serverHost = ServerSetting()[0];
	public static int serverPort = int.Parse(ServerSetting()[1]);

	// Platform@version@build@... : nine parts, part 2 numeric (ClientRequest.sendClientVersion).
	public static string ClientInfo = "standalone@1.0.0@1@vi@unity@0@0@0@0";

	public static int sessionId;
	public static byte[] sessionKey = null;
	public static int connectCount = 0;
	public static int pingCount;
	public static Language language = Language.Vietnamese;
	public static float sound = 1f;

	public static User user;
	public static Balance balance;
	public static long lastAddGold;
	public static long lastAddGem;
	public static UserStat userStat;
	public static bool isGuest;
	public static bool initApp360;
	public static string megaUserId = string.Empty;
	public static string app360ScopeId = string.Empty;
	public static string defaultAvatar = string.Empty;

	public static TID gameTID;
	public static Table currentTable;

	public static List<ConfigInfo> listConfigInfos = new List<ConfigInfo>();
	public static List<string> listAnnounecements = new List<string>();
	public static List<string> listPaymentType = new List<string>();
	public static string hotline = string.Empty;
	public static string linkUpdateUrl = string.Empty;
	public static string eventReceiveBatChu = string.Empty;
	public static Dictionary<int, string> itemDict = new Dictionary<int, string>() { { 1, "Ruby" }, { 2, "Chip" } };
	public static int shopType;
	public static string mcc = string.Empty;
	public static string mnc = string.Empty;

	static string[] ServerSetting()
	{
		TextAsset setting = (TextAsset)Resources.Load("server");
		return setting.text.Trim().Split(':');
	}

	/// <summary>
	/// 1234567 → "1.234.567".
	/// </summary>
	public static string FormatGold(long gold)
	{
		return gold.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.');
	}

	/// <summary>
	/// Seconds as hh:mm:ss.
	/// </summary>
	public static string formatTime(int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// 1500 → "1.5K", 2000000 → "2M", 3000000000 → "3B"; below 1000 the number itself.
	/// </summary>
	public static string ConvertAmountToShortText(long amount)
	{
		long abs = Math.Abs(amount);
		string sign = amount < 0 ? "-" : string.Empty;
		if (abs >= 1000000000) return sign + Short(abs, 1000000000) + "B";
		if (abs >= 1000000) return sign + Short(abs, 1000000) + "M";
		if (abs >= 1000) return sign + Short(abs, 1000) + "K";
		return sign + abs;
	}

	static string Short(long amount, long unit)
	{
		return (Math.Floor(amount * 100.0 / unit) / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The width the text takes, estimated per character (a chat bubble is sized from it).
	/// </summary>
	public static float GetWidthString(string text, tk2dTextMesh textMesh)
	{
		return text.Length * 12f;
	}

	/// <summary>
	/// Puts the picture at url on the avatar; when it can't be loaded the avatar keeps its picture.
	/// </summary>
	public static IEnumerator LoadAvatarURL(Renderer avatar, string url)
	{
		if (string.IsNullOrEmpty(url)) yield break;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			avatar.material.mainTexture = www.texture;
		}
	}
}
