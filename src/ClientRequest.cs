/*
 * Builds the client's outgoing requests as binary messages. Most static methods follow the same
 * pattern. Each creates a fresh MemoryStream and writes its arguments in a fixed order, either
 * with SerializationUtil helpers or with serialized objects passed to the writer. It then hands
 * stream.ToArray() and a MsgId code to ClientConnection.writeMessage. The third and fourth
 * writeMessage arguments carry ids: in-session calls usually pass Config.user.tid, table and lobby
 * calls add a table tid or Config.gameTID, and the remaining calls pass null for both. Only
 * Connect writes shared state (Config.connectCount); the rest only read Config, so the fields each
 * method reads must be set before it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TCP;
using System.IO;
using tofu.god.serialization;
using tofu.god.model;
/// <summary>
/// A static-only class that groups the request builders, one method per operation. The byte layout
/// each method writes is what the receiving side reads, so fields must not be reordered, added or
/// removed on one side only.
/// </summary>
public class ClientRequest
{
    #region static clientrequest

    public static void Connect()
    {
        // The connect request has an empty body: ToArray on an untouched MemoryStream yields a
        // zero-length array.
        MemoryStream stream = new MemoryStream();
        // When no user is stored yet, the request goes out with no user tid. Otherwise the stored
        // user's tid is attached as the third argument.
        if (Config.user == null)
        {
            ClientConnection.writeMessage((int) MsgId.C_CONNECT, stream.ToArray(),null,null);
        }
        else
        {
            ClientConnection.writeMessage((int) MsgId.C_CONNECT,stream.ToArray(),Config.user.tid,null);
        }
        // Only logs the current session id; nothing here changes it.
        Debug.Log("Config.sessionId " + Config.sessionId);
        // Sets the connection counter to 1 after either branch, so every Connect call puts it back
        // to 1.
        Config.connectCount = 1;
    }

    // Đăng nhập
    public static void userLogin(string username, string password)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The body order is username, then password, then an optional language code.
        SerializationUtil.WriteString(writer, username);
        SerializationUtil.WriteString(writer, password);
        
        Debug.Log("name:" + username);

        // Only English and Vietnamese append a code ("en" or "vi"). For any other Config.language
        // value, the body ends after the password.
        if (Config.language == Language.English)
        {
            SerializationUtil.WriteString(writer, "en");
        }
        else if (Config.language == Language.Vietnamese)
        {
           SerializationUtil.WriteString(writer, "vi");
        }

        // Both tid arguments are null, so this call does not read Config.user.
        ClientConnection.writeMessage((int) MsgId.C_AUTHEN_USER, stream.ToArray(),null,null);
    }

    public static void RequestBundleLink(string version)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);

        //android
        if (Application.platform == RuntimePlatform.Android)
        {
            // A platform code precedes the version string: 1 for Android, 2 for iPhone and 0 for
            // every other runtime, including the editor. For example, an Android build asking for
            // "1.2" writes int 1, then the string "1.2".
            SerializationUtil.WriteInt(writer,1);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SerializationUtil.WriteInt(writer, 2);
        } else
        {
            SerializationUtil.WriteInt(writer, 0);
        }
        SerializationUtil.WriteString(writer, version);
        ClientConnection.writeMessage((int)MsgId.C_GET_BUNDLE, stream.ToArray(), null, null);
    }

	public static void Ping2(int count)
	{
		MemoryStream stream = new MemoryStream ();
		// The ping has no body. Its count travels as a fifth writeMessage argument, not inside the
		// payload.
		ClientConnection.writeMessage((int) MsgId.C_PING, stream.ToArray(),null,null, count);
	}

	public static void GetVersion(int version){
		MemoryStream stream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (stream);
		// The body is the single int version, with no tids attached.
		SerializationUtil.WriteInt (writer, version);
		ClientConnection.writeMessage((int)MsgId.C_GET_VERSION, stream.ToArray(),null,null);
	}

	public static void changeLanguage(string language){
		MemoryStream stream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (stream);
		// The language string is sent exactly as given. Unlike userLogin, nothing maps
		// Config.language to a code here.
		SerializationUtil.WriteString (writer, language);
		ClientConnection.writeMessage ((int)MsgId.C_CHANGE_LANGUAGE, stream.ToArray(), null, null);
	}
    // change account
    public static void GuestUesrLinkSuccess(string SGNUserId)
    {
        MemoryStream stream = new MemoryStream();
        // The body is empty and only Config.user.tid goes with the message, so Config.user must be
        // non-null or this throws NullReferenceException.
        ClientConnection.writeMessage((int)MsgId.C_UPDATE_GUEST_USER, stream.ToArray(), Config.user.tid, null);
    }

    // Ban khi dang choi
    public static void TableJoin(TableInfo table)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Only the numeric table id goes in the body. The table's tid travels as the fourth
        // writeMessage argument, next to the user's tid.
        SerializationUtil.WriteInt(writer, table.id);
        
        ClientConnection.writeMessage((int)MsgId.C_JOIN_TABLE, stream.ToArray(), Config.user.tid, table.tid);
    }

    public static void TableReset()
    {
        MemoryStream stream = new MemoryStream();


        // Empty body routed by the user's tid alone; like every call reading Config.user.tid, it
        // needs Config.user to be set.
        ClientConnection.writeMessage((int)MsgId.C_RESET_TABLE, stream.ToArray(), Config.user.tid, null);
    }

    public static void MatchXam()
    {
        MemoryStream stream = new MemoryStream();
        
        // M_XAM and M_CANCEL_XAM (below) are a pair of empty-body messages that differ only in
        // their id.
        ClientConnection.writeMessage((int)MsgId.M_XAM, stream.ToArray(), Config.user.tid, null);
    }

    public static void CancelXam()
    {
        MemoryStream stream = new MemoryStream();
        
        ClientConnection.writeMessage((int)MsgId.M_CANCEL_XAM, stream.ToArray(), Config.user.tid, null);
    }

    public static void MatchStart(TID tableTID) {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
        // The table's TID is serialized into the body. The routing argument is still the user's
        // tid, and the table slot is null.
        writer.Write(SerializationUtil.Serialize(tableTID));
		
		ClientConnection.writeMessage ((int)MsgId.M_START, stream.ToArray(), Config.user.tid, null);
	}

	public static void MatchSkip() {
		MemoryStream stream = new MemoryStream();
		
		// A skip carries no data; the user's tid is the only identifying field.
		ClientConnection.writeMessage ((int)MsgId.M_SKIP, stream.ToArray(), Config.user.tid, null);
	}

	public static void MatchCast(Card[] listCardCast) {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The whole set of cast cards is serialized as one array under M_CAST.
		writer.Write(SerializationUtil.SerializeArray(listCardCast));
		
		ClientConnection.writeMessage ((int)MsgId.M_CAST, stream.ToArray(), Config.user.tid, null);
	}

    // Tien Len
    public static void TLMatchCast(Card cardcast)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Shares M_CAST with MatchCast and BinhMatchCast. Here the body is a single serialized
        // card instead of an array, so the body layout, not the message id, is what differs
        // between these games.
        writer.Write(SerializationUtil.Serialize(cardcast));

        ClientConnection.writeMessage((int)MsgId.M_CAST, stream.ToArray(), Config.user.tid, null);
    }
        //binh
        public static void BinhMatchCast(BinhChi chi1, BinhChi chi2, BinhChi chi3, int type)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The three chi are serialized in the fixed order chi1, chi2, chi3, followed by the int
        // type. Swapping the arguments changes which chi is read first from the body.
        writer.Write(SerializationUtil.Serialize(chi1));
        writer.Write(SerializationUtil.Serialize(chi2));
        writer.Write(SerializationUtil.Serialize(chi3));
        SerializationUtil.WriteInt(writer, type);
        
        ClientConnection.writeMessage((int)MsgId.M_CAST, stream.ToArray(), Config.user.tid, null);
    }

	public static void TableQuit() {
		MemoryStream stream = new MemoryStream();
		
		// Leaving a table sends an empty body with the user's tid.
		ClientConnection.writeMessage ((int)MsgId.C_QUIT_TABLE, stream.ToArray(), Config.user.tid, null);
	}

	public static void PlayNow(TableFilter tableFilter){
		MemoryStream stream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (stream);
		// The filter goes in the body and Config.gameTID as the fourth argument, which scopes the
		// request to the current game. TableSearch uses the same layout under C_SEARCH_TABLE.
		writer.Write(SerializationUtil.Serialize(tableFilter));
		
		ClientConnection.writeMessage((int)MsgId.C_PLAY_NOW, stream.ToArray(), Config.user.tid, Config.gameTID);
	}

	public static void TableSearch(TableFilter tableFilter){
		MemoryStream stream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (stream);
		writer.Write(SerializationUtil.Serialize(tableFilter));
		
		ClientConnection.writeMessage((int)MsgId.C_SEARCH_TABLE, stream.ToArray(), Config.user.tid, Config.gameTID);
	}
   
	public static void TableFind(int tableId){
		MemoryStream stream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (stream);
		// Looks a table up by numeric id, within the game given by Config.gameTID.
		SerializationUtil.WriteInt(writer, tableId);
		
		ClientConnection.writeMessage((int)MsgId.C_FIND_TABLE, stream.ToArray(), Config.user.tid, Config.gameTID);
	}
 
	// THIET LAP BAN CHOI

	public static void TableTLBaseCreate(string name, int bet, int solo, int level, int vip)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// TableTLBaseCreate, TableMBCreate and TableTLCreate all send C_CREATE_TABLE. The first
		// two write the same five-field shape (name, bet, one int, level, vip); the only
		// difference is whether that third field is solo or chiAt.
		SerializationUtil.WriteString(writer, name);
		SerializationUtil.WriteInt(writer, bet);
        SerializationUtil.WriteInt(writer, solo);
        SerializationUtil.WriteInt(writer, level);
        SerializationUtil.WriteInt(writer, vip);
        

		ClientConnection.writeMessage((int)MsgId.C_CREATE_TABLE, stream.ToArray(), Config.user.tid, Config.gameTID);
	}

	public static void TableMBCreate(string name, int bet, int chiAt, int level, int vip)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		SerializationUtil.WriteString(writer, name);
		SerializationUtil.WriteInt(writer, bet);
		// chiAt takes the slot that solo holds in the other create methods, so the layout is
		// identical apart from what that int means.
		SerializationUtil.WriteInt(writer, chiAt);
        SerializationUtil.WriteInt(writer, level);
        SerializationUtil.WriteInt(writer, vip);
        

		ClientConnection.writeMessage((int)MsgId.C_CREATE_TABLE, stream.ToArray(), Config.user.tid, Config.gameTID);
	}

    public static void TableTLCreate(string name, int bet, int solo, int level, int vip, int cuoclon)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        SerializationUtil.WriteString(writer, name);
        SerializationUtil.WriteInt(writer, bet);
        SerializationUtil.WriteInt(writer, solo);
        SerializationUtil.WriteInt(writer, level);
        SerializationUtil.WriteInt(writer, vip);
        // TableTLCreate adds a sixth int, cuoclon, after vip. For name "A", bet 100, solo 1, level
        // 2, vip 0 and cuoclon 1, the body is the string "A" followed by the ints 100, 1, 2, 0, 1.
        SerializationUtil.WriteInt(writer, cuoclon);

        ClientConnection.writeMessage((int)MsgId.C_CREATE_TABLE, stream.ToArray(), Config.user.tid, Config.gameTID);
    }
    public static void SendMoiNhanh(TableInfo table)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The whole TableInfo is serialized as the invite body, and its tid is also passed as the
        // fourth argument.
        writer.Write(SerializationUtil.Serialize(table));

        ClientConnection.writeMessage((int)MsgId.C_INVITE_PLAYER, stream.ToArray(), Config.user.tid, table.tid);
    }


    public static void UpdateUserInfo(string status, int gender, string sdt)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
        // The fields are written in the order status, gender, phone string; gender goes as an int
        // between the two strings.
        SerializationUtil.WriteString (writer, status);
		SerializationUtil.WriteInt(writer, gender);
        SerializationUtil.WriteString (writer, sdt);
		
		
		ClientConnection.writeMessage((int)MsgId.C_UPDATE_USER_INFO, stream.ToArray(), Config.user.tid, null);
	}

	public static void requestUserGameStat(){
		
		MemoryStream stream = new MemoryStream();

		
		// An empty body; the stats requested are identified only by the user's tid.
		ClientConnection.writeMessage((int)MsgId.C_USER_GAME_STAT, stream.ToArray(), Config.user.tid, null);
	}

	public static void sendChat(string chat, int emotionID){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter (stream);
		SerializationUtil.WriteString (writer, chat);
        SerializationUtil.WriteInt(writer, emotionID);

		// The chat text comes before the emotion id. The message is addressed to
		// Config.currentTable.info.tid, so a current table must be set or this throws.
		ClientConnection.writeMessage((int)MsgId.C_CHAT, stream.ToArray(), Config.user.tid, Config.currentTable.info.tid);
	}

    public static void sendUserMail(){
        MemoryStream stream = new MemoryStream();
        
        // Asks for the mail list with an empty body.
        ClientConnection.writeMessage((int)MsgId.C_GET_MAIL, stream.ToArray(), Config.user.tid, null);
    }
    /**
     * kind = 1 read mail
     * kind = 2 remove mail
     * kind = 3 receive mail --> nhan tin
     */
    public static void sendUserReadMail(int mailId){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The body is the mail id followed by the kind code. The delete and receive methods below
        // reuse this two-int layout under the same C_UPDATE_MAIL id and change only the second
        // int.
        SerializationUtil.WriteInt(writer, mailId);
        SerializationUtil.WriteInt (writer, 1);

        ClientConnection.writeMessage((int)MsgId.C_UPDATE_MAIL, stream.ToArray(), Config.user.tid, null);
    }
    public static void sendUserUnReadMail(){
        MemoryStream stream = new MemoryStream();

        // An empty body under C_UNREAD_MAIL; no mail id is involved.
        ClientConnection.writeMessage((int)MsgId.C_UNREAD_MAIL, stream.ToArray(), Config.user.tid, null);
    }
    public static void sendUserDeleteMail(int mailId){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        SerializationUtil.WriteInt(writer, mailId);
        // Same layout as reading a mail, with kind 2.
        SerializationUtil.WriteInt (writer, 2);

        ClientConnection.writeMessage((int)MsgId.C_UPDATE_MAIL, stream.ToArray(), Config.user.tid, null);
    }

    public static void sendUserReceiveMail(int mailId){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        SerializationUtil.WriteInt(writer,mailId);
        // Same layout again, with kind 3.
        SerializationUtil.WriteInt (writer, 3);

        ClientConnection.writeMessage((int)MsgId.C_UPDATE_MAIL, stream.ToArray(), Config.user.tid, null);
    }
    
    public static void sendMoneyExChange(int id){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The only body field is the exchange option's int id.
        SerializationUtil.WriteInt(writer,id);
        
        ClientConnection.writeMessage((int)MsgId.C_EVENT_MONEYEARTH_EXCHANGE, stream.ToArray(), Config.user.tid, null);
    }

    public static void sendlistVipRegister(int indexVip){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Sends the chosen VIP index as the only int field.
        SerializationUtil.WriteInt(writer,indexVip);
        
        ClientConnection.writeMessage((int)MsgId.C_EVENT_GOLDEN_VIP, stream.ToArray(), Config.user.tid, null);
    }

    public static void sendChipBonus()
    {
        MemoryStream stream = new MemoryStream();
        
        // An empty body routed by the user's tid.
        ClientConnection.writeMessage((int)MsgId.C_EVENT_CHIP_BONUS, stream.ToArray(), Config.user.tid, null);
    }

    public static void sendClientVersion(){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);

        // Config.ClientInfo is split on '@' and the loop reads exactly indices 0 to 8. Fewer than
        // nine fields throws IndexOutOfRangeException; any fields after the ninth are never sent.
        string[] InfoList = Config.ClientInfo.Split('@');

        for(int i = 0; i< 9; i++ ){
            // Field 2 is sent as an int parsed with int.Parse, which throws FormatException on
            // non-numeric text. Every other field is trimmed and sent as a string. For example,
            // "a@ b@7@c@d@e@f@g@h" writes "a", "b", int 7, then "c" through "h".
            if (i == 2)
            {
                SerializationUtil.WriteInt(writer, int.Parse (InfoList[i]));
            }
            else
            {
                SerializationUtil.WriteString(writer, InfoList[i].Trim());
            }
        }


        // The client info goes out with both tids null, so it does not need Config.user.
        ClientConnection.writeMessage((int)MsgId.C_CLIENT_INFO, stream.ToArray(), null, null);

    }

    public static void AuthenticateMega(int type, string openId, string name,int userId, string username, string password, string avatarURL)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The field order is type, openId, name, userId, username, password, avatarURL. Ints and
        // strings are interleaved, so any change in order must be made on both sides together.
        SerializationUtil.WriteInt(writer, type);
        SerializationUtil.WriteString(writer, openId);
        SerializationUtil.WriteString(writer, name);
		SerializationUtil.WriteInt(writer, userId);
        SerializationUtil.WriteString(writer, username);
        SerializationUtil.WriteString(writer, password);
		SerializationUtil.WriteString(writer, avatarURL);
		ClientConnection.writeMessage((int)MsgId.C_AUTHENTICATE_MEGA, stream.ToArray(), null, null);
        return;
    }

	public static void Register(string username, string password)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// Registration writes the username, then the password, under C_AUTHEN_FORM with no tids.
		SerializationUtil.WriteString(writer, username);
		SerializationUtil.WriteString(writer, password);
		ClientConnection.writeMessage((int) MsgId.C_AUTHEN_FORM, stream.ToArray(),null,null);
		return;
	}

	public static void sendSetupConfig(string platform, int version, int versionConfig)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		SerializationUtil.WriteString(writer, platform);
		// The app version is sent as a string (105 becomes "105"), while versionConfig stays an
		// int, so the two numbers use different encodings.
		SerializationUtil.WriteString(writer, "" + version);
		SerializationUtil.WriteInt(writer, versionConfig);
		ClientConnection.writeMessage((int) MsgId.C_SETUP_CONFIG, stream.ToArray(),null,null);
		return;
	}

	public static void requestShopGem(string shop){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The shop name string is the only field.
		SerializationUtil.WriteString(writer, shop);
		ClientConnection.writeMessage((int) MsgId.C_SHOP_GEM, stream.ToArray(),null,null);
		return;
	}

	public static void requestShopVip(){
		MemoryStream stream = new MemoryStream();
		// An empty body; the id alone selects the VIP shop.
		ClientConnection.writeMessage((int) MsgId.C_SHOP_VIP, stream.ToArray(),null,null);
	}
    public static void requestShopTaiPhu()
    {
        MemoryStream stream = new MemoryStream();
        // An empty-body request under C_SHOP_TAI_PHU.
        ClientConnection.writeMessage((int) MsgId.C_SHOP_TAI_PHU, stream.ToArray(),null,null);
	}

	public static void requestQuickShop(){
		MemoryStream stream = new MemoryStream();
		// The quick shop is requested with an empty body; cancelQuickShop below sends the matching
		// cancel.
		ClientConnection.writeMessage((int) MsgId.C_SHOP_QUICK, stream.ToArray(),null,null);
		return;
	}

	public static void BuyVip(string method){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The chosen method string is the whole body.
		SerializationUtil.WriteString(writer, method);
		ClientConnection.writeMessage((int) MsgId.C_BUY_VIP, stream.ToArray(),null,null);
		return;
	}

	public static void requestShopChip(string shop){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// Same one-string layout as requestShopGem, under C_SHOP_CHIP.
		SerializationUtil.WriteString(writer, shop);
		ClientConnection.writeMessage((int) MsgId.C_SHOP_CHIP, stream.ToArray(),null,null);
		return;
	}

    public static void sendIAPPaymentInfo(string platform, string data, string signature, int shopid)
	{
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The fields are written in the order platform, data, signature, then shopid as an int,
        // with no tids.
        SerializationUtil.WriteString(writer, platform);
        SerializationUtil.WriteString(writer, data);
        SerializationUtil.WriteString(writer, signature);
        SerializationUtil.WriteInt(writer, shopid);
        ClientConnection.writeMessage((int) MsgId.C_IAP_PAYMENT_INFO, stream.ToArray(),null,null);
        return;
    }

    public static void sendCardPaymentInfo(string type, string pin, string serial, int shopid)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The fields are written in the order type, pin, serial as strings, then shopid as an int.
		SerializationUtil.WriteString(writer, type);
		SerializationUtil.WriteString(writer, pin);
		SerializationUtil.WriteString(writer, serial);
		SerializationUtil.WriteInt(writer, shopid);
		ClientConnection.writeMessage((int) MsgId.C_CARD_PAYMENT_INFO, stream.ToArray(),null,null);
		return;
    }

	public static void exchangeGem(int numGem, int shopId){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The gem count comes first, then the shop id.
		SerializationUtil.WriteInt(writer, numGem);
		SerializationUtil.WriteInt(writer, shopId);
		ClientConnection.writeMessage((int) MsgId.C_EXCHANGE_GEM, stream.ToArray(),null,null);
		return;
    }

	public static void requestSMSMethodCode(string nhamang, int price, int shopid){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The fields are the carrier string, then price and shopid as ints.
		SerializationUtil.WriteString(writer, nhamang);
		SerializationUtil.WriteInt(writer, price);
		SerializationUtil.WriteInt(writer, shopid);
		
		ClientConnection.writeMessage((int) MsgId.C_SMS_METHOD, stream.ToArray(),null,null);
		return;
	}
    public static void requestURLBank(int price, int shopid){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Same as the SMS request without the leading string: price, then shopid.
        SerializationUtil.WriteInt(writer, price);
        SerializationUtil.WriteInt(writer, shopid);
        
        ClientConnection.writeMessage((int) MsgId.C_URL_BANK, stream.ToArray(),null,null);
        return;
    }

    public static void requestSpecialOfferInfo()
    {
        MemoryStream stream = new MemoryStream();

        // An empty body under C_EVENT_SPECIAL_OFFER.
        ClientConnection.writeMessage((int) MsgId.C_EVENT_SPECIAL_OFFER, stream.ToArray(),null,null);
        return;
    }

    public static void requestShopOfferList()
    {
        MemoryStream stream = new MemoryStream();
        // The offer list is requested with an empty body.
        ClientConnection.writeMessage((int) MsgId.C_SHOP_OFFER, stream.ToArray(),null,null);
        return;
    }
    
    public static void creditQuestCollect()
    {
        MemoryStream stream = new MemoryStream();
        // Collecting a quest sends no data; the id alone identifies the action.
        ClientConnection.writeMessage((int) MsgId.C_QUEST_COLLECT, stream.ToArray(),null,null);
        return;
    }

    public static void sendMainRequestInfo()
    {
        MemoryStream stream = new MemoryStream();

        // An empty body under C_REQUEST_INFO_MAIN.
        ClientConnection.writeMessage((int) MsgId.C_REQUEST_INFO_MAIN, stream.ToArray(),null,null);
        return;
    }

    public static void requestNotification(){
        MemoryStream stream = new MemoryStream();
        
        // Notifications are requested with an empty body.
        ClientConnection.writeMessage((int) MsgId.C_NOTIFICATION, stream.ToArray(),null,null);
        return;
    }

    public static void requestUserStat(int userId){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The target user id is the only field, with no tids attached.
        SerializationUtil.WriteInt(writer, userId);
        
        ClientConnection.writeMessage((int) MsgId.C_GET_USER_STAT, stream.ToArray(),null,null);
        return;
    }

    public static void sendLinkInfo(int type, string openId, string openName, string openAvatar, string username,
        string pass)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The body is six fields: the int type, then five strings. choseLinkAccount below writes
        // the same sequence with a userId int in front.
        SerializationUtil.WriteInt(writer, type);
        SerializationUtil.WriteString(writer, openId);
        SerializationUtil.WriteString(writer, openName);
        SerializationUtil.WriteString(writer, openAvatar);
        SerializationUtil.WriteString(writer, username);
        SerializationUtil.WriteString(writer, pass);

        ClientConnection.writeMessage((int) MsgId.C_REQUEST_LINK, stream.ToArray(),null,null);
        return;
    }

    public static void choseLinkAccount(int userId, int type, string openId, string openName,
        string openAvatar, string username,
        string pass)
    {

        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The leading userId is the only field that sendLinkInfo lacks; the remaining six fields
        // keep its order.
        SerializationUtil.WriteInt(writer, userId);
        SerializationUtil.WriteInt(writer, type);
        SerializationUtil.WriteString(writer, openId);
        SerializationUtil.WriteString(writer, openName);
        SerializationUtil.WriteString(writer, openAvatar);
        SerializationUtil.WriteString(writer, username);
        SerializationUtil.WriteString(writer, pass);

        ClientConnection.writeMessage((int) MsgId.C_REQUEST_LINK_CHOSE, stream.ToArray(),null,null);
        return;
    }

    public static void sendGetListMission()
    {
        MemoryStream stream = new MemoryStream();

        // The mission list is requested with an empty body.
        ClientConnection.writeMessage((int) MsgId.C_GET_LIST_MISSION, stream.ToArray(),null,null);

        return;
    }

    public static void TickMission(int missionId)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        SerializationUtil.WriteInt(writer, missionId);
    }

    public static void GetMissionRewards(int missionId)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        SerializationUtil.WriteInt(writer, missionId);
    }
    public static void sendUserRank(string rankString, int isFriend) {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The rank string comes first, then the int isFriend flag.
		SerializationUtil.WriteString(writer, rankString);
		SerializationUtil.WriteInt(writer, isFriend);
		ClientConnection.writeMessage((int) MsgId.C_RANK, stream.ToArray(),null,null);
		return;
	}

	public static void sendUserRankTable(){
		MemoryStream stream = new MemoryStream();

		// An empty body under C_RANK_INFO_ALL.
		ClientConnection.writeMessage((int) MsgId.C_RANK_INFO_ALL, stream.ToArray(),null,null);
		return;
	}

	public static void sendFriendUpdate(int requestFrinedId, int isAccept){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The requester's id comes first, then the int isAccept answer.
		SerializationUtil.WriteInt(writer,requestFrinedId);
		SerializationUtil.WriteInt(writer, isAccept);
		ClientConnection.writeMessage((int) MsgId.C_FRIEND_UPDATE, stream.ToArray(),null,null);
		return;
	}

	public static void sendFriendRemove(int requestFriendId){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The friend id is the only field.
		SerializationUtil.WriteInt(writer, requestFriendId);
		ClientConnection.writeMessage((int) MsgId.C_REMOVE_FRIEND, stream.ToArray(),null,null);
		return;
	}

	public static void sendSupportList(){
		MemoryStream stream = new MemoryStream();

		// The support list is requested with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_SUPORT_LIST, stream.ToArray(),null,null);
		return;
	}

	public static void sendAddFriend(int UID){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The UID of the user to add is the single int field.
		SerializationUtil.WriteInt(writer, UID);
		ClientConnection.writeMessage((int) MsgId.C_ADD_FRIEND, stream.ToArray(),null,null);
		return;
	}

	public static void requestListFriend(){
		MemoryStream stream = new MemoryStream();
		// The friend list is requested with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_USER_FRIEND, stream.ToArray(),null,null);
		return;
	}


	/**
	 * download bundle
	 */
	public static void SendGetBundleInfo () {
		MemoryStream stream = new MemoryStream();
		// Bundle info is requested with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_GET_BUNDLE_INFO, stream.ToArray(),null,null);
		return;
	}

	public static void SendCheckVersionEventBundle (int versionEventBundle) {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The current event-bundle version is sent as the single int.
		SerializationUtil.WriteInt(writer, versionEventBundle);
		ClientConnection.writeMessage((int) MsgId.C_CHECK_VERSION_EVENT_BUNDLE, stream.ToArray(),null,null);
		return;
	}

	public static void sendCreateSupport(string title, string phone, string content){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The support ticket is three strings in the order title, phone, content.
		SerializationUtil.WriteString(writer, title);
		SerializationUtil.WriteString(writer, phone);
		SerializationUtil.WriteString(writer, content);
		ClientConnection.writeMessage((int) MsgId.C_CREATE_SUPORT, stream.ToArray(),null,null);
		return;
	}

	public static void sendSupportMessage(int id, string content){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The ticket id comes first, then the message text.
		SerializationUtil.WriteInt(writer, id);
		SerializationUtil.WriteString(writer, content);
		ClientConnection.writeMessage((int) MsgId.C_SUPORT_MESSAGE, stream.ToArray(),null,null);
		return;
	}

	public static void sendSupportMessageView(int id){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The ticket id alone selects which messages to view.
		SerializationUtil.WriteInt(writer, id);
		ClientConnection.writeMessage((int) MsgId.C_SUPORT_MESSAGE_VIEW, stream.ToArray(),null,null);
		return;
	}

	public static void sendGuide(){
		MemoryStream stream = new MemoryStream();
		// The guide is requested with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_GUIDE, stream.ToArray(),null,null);
		return;
	}

	public static void sendConfigRankReward(){
		MemoryStream stream = new MemoryStream();
		// The rank-reward config is requested with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_RANK_REWARD, stream.ToArray(),null,null);
		return;
	}

	public static void sendQuestInviteFriend(int count){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The invite count goes in the body as one int.
		SerializationUtil.WriteInt(writer, count);
		ClientConnection.writeMessage((int) MsgId.C_QUEST_INVITE_FRIEND, stream.ToArray(),null,null);
		return;
	}

	public static void changePassword(string oldPass, string newPass){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The old password is written before the new one; swapping them would send the new
		// password in the old-password slot.
		SerializationUtil.WriteString(writer, oldPass);
		SerializationUtil.WriteString(writer, newPass);
		ClientConnection.writeMessage((int) MsgId.C_CHANGE_PASS, stream.ToArray(),null,null);
		return;
	}

	public static void sendGetMissionReward(int missionId){
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The mission id is sent under C_GET_REWARD_MISSION.
		SerializationUtil.WriteInt(writer, missionId);
		ClientConnection.writeMessage((int) MsgId.C_GET_REWARD_MISSION, stream.ToArray(),null,null);
		return;
	}

	public static void requestMyGiftCode () {
		MemoryStream stream = new MemoryStream();
		// An empty body under C_MY_GIFT_CODE.
		ClientConnection.writeMessage((int) MsgId.C_MY_GIFT_CODE, stream.ToArray(),null,null);
		return;
	}

	public static void sendGiftCode (string code) {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The entered code string is the only field.
		SerializationUtil.WriteString(writer, code);
		ClientConnection.writeMessage((int) MsgId.C_ENTER_GIFT_CODE, stream.ToArray(),null,null);
		return;
	}

	public static void cancelQuickShop(){
		MemoryStream stream = new MemoryStream();
		// Cancels the quick shop with an empty body.
		ClientConnection.writeMessage((int) MsgId.C_SHOP_QUICK_CANCEL, stream.ToArray(),null,null);
		return;
	}

	public static void SendLuckySpinList () {
		MemoryStream stream = new MemoryStream();
		// The lucky-spin list and the spin itself use the C_EVENT_PIGGY_LIST and
		// C_EVENT_PIGGY_ROLL ids, and both bodies are empty.
		ClientConnection.writeMessage((int) MsgId.C_EVENT_PIGGY_LIST, stream.ToArray(),null,null);
	}

	public static void SendLuckySpin () {
		MemoryStream stream = new MemoryStream();
		ClientConnection.writeMessage((int) MsgId.C_EVENT_PIGGY_ROLL, stream.ToArray(),null,null);
		return;
	}

    public static void RequestGameHistory(string gameDomain)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The game domain string selects which history to return.
        SerializationUtil.WriteString(writer, gameDomain);

        ClientConnection.writeMessage((int) MsgId.C_HISTORY_GAME, stream.ToArray(),null,null);
        return;
    }

    public static void sendReditRequest()
    {
        MemoryStream stream = new MemoryStream();

        // An empty body under C_QUEST_LOGINFACEBOOK.
        ClientConnection.writeMessage((int) MsgId.C_QUEST_LOGINFACEBOOK, stream.ToArray(),null,null);
        return;
    }

    public static void sendTrano()
    {
        MemoryStream stream = new MemoryStream();
        // An empty body under C_QUEST_RETIRE.
        ClientConnection.writeMessage((int) MsgId.C_QUEST_RETIRE, stream.ToArray(),null,null);
        return;
    }

    public static void offerCancel()
    {
        MemoryStream stream = new MemoryStream();
        // Cancels an offer with an empty body.
        ClientConnection.writeMessage((int) MsgId.C_OFFER_CANCEL, stream.ToArray(),null,null);
        return;
    }

    public static void SendEventBatChuInfo()
    {
        MemoryStream stream = new MemoryStream();
        // The event info and its top-user list below are both empty-body requests.
        ClientConnection.writeMessage((int) MsgId.C_EVENT_BAT_CHU_INFO, stream.ToArray(),null,null);
        return;
    }

    public static void SendEventBatChuXepHang()
    {
        MemoryStream stream = new MemoryStream();
        ClientConnection.writeMessage((int) MsgId.C_EVENT_BAT_CHU_TOP_USER, stream.ToArray(),null,null);
        return;
    }

    public static void SendNruInfo(string platform, string id, string adsId, string imei)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Four strings are written in the order platform, id, adsId, imei.
        SerializationUtil.WriteString(writer, platform);
        SerializationUtil.WriteString(writer, id);
        SerializationUtil.WriteString(writer, adsId);
        SerializationUtil.WriteString(writer, imei);
        ClientConnection.writeMessage((int) MsgId.C_NRU_INFO, stream.ToArray(),null,null);
        return;
    }

    public static void SendNewName(string Id, string newName)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The Id string comes first, then the requested new name.
        SerializationUtil.WriteString(writer, Id);
        SerializationUtil.WriteString(writer, newName);
        ClientConnection.writeMessage((int) MsgId.C_NAME_CLASH, stream.ToArray(),null,null);
        return;
    }

    public static void sendPhom_an(Card card_an)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Sends one serialized card under M_SHOW_PHOM with both tid arguments null, unlike the
        // M_CAST methods, which pass the user's tid.
        writer.Write(SerializationUtil.Serialize(card_an));

        ClientConnection.writeMessage((int)MsgId.M_SHOW_PHOM, stream.ToArray(), null, null);
    }

    public static void SendShopTopupMail(int mailId, string type)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The mail id is written as an int, then the type string.
        SerializationUtil.WriteInt(writer, mailId);
        SerializationUtil.WriteString(writer, type);
        ClientConnection.writeMessage((int) MsgId.C_SHOP_TOPUP_MAIL, stream.ToArray(),null,null);
        return;
    }

    /*
     * Send Xoc dia command
     */
    /**
     * Dang ky lam boss
     */
    public static void SendXocDiaRegisterBoss()
    {
        MemoryStream stream = new MemoryStream();
        // Registering as boss sends only the X_BOSS_REGISTER id.
        ClientConnection.writeMessage((int) MsgId.X_BOSS_REGISTER, stream.ToArray(),null,null);
        return;
    }

    /**
     * Boss huy bo quyen lam boss
     */
    public static void SendXocDiaRemoveBoss()
    {
        MemoryStream stream = new MemoryStream();
        // The unregister counterpart, also with an empty body.
        ClientConnection.writeMessage((int) MsgId.X_BOSS_UNREGISTER, stream.ToArray(),null,null);
        return;
    }

    /**
     * Send cmd bat dau dat cuoc sau khi boss tra bai
     */
    public static void SendXocDiaStartBet()
    {
        MemoryStream stream = new MemoryStream();
        // Starting the betting phase carries no data.
        ClientConnection.writeMessage((int) MsgId.X_START_BET, stream.ToArray(),null,null);
        return;
    }

    /**
     * Send request Bet chips amount to boss
     */
    public static void SendXocDiaBet(long[] bets)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // The bets go as one serialized array of longs, so each amount may exceed the int range.
        writer.Write(SerializationUtil.SerializeLongArray(bets));
        ClientConnection.writeMessage((int) MsgId.X_BET, stream.ToArray(),null,null);
        return;
    }

    /**
     * Send cancel bet command
     */
    public static void SendXocDiaCancelBet()
    {
        MemoryStream stream = new MemoryStream();
        // Cancel, revert and double below each send an empty body; only the X_ message id differs.
        ClientConnection.writeMessage((int) MsgId.X_CANCEL, stream.ToArray(),null,null);
        return;
    }

    /**
     * Send revert bet command
     */
    public static void SendXocDiaRevertBet()
    {
        MemoryStream stream = new MemoryStream();
        ClientConnection.writeMessage((int) MsgId.X_REVERT, stream.ToArray(),null,null);
        return;
    }

    public static void SendXocDiaDoubleBet()
    {
        MemoryStream stream = new MemoryStream();
        ClientConnection.writeMessage((int) MsgId.X_DOUBLE, stream.ToArray(),null,null);
        return;
    }

    /// <summary>
    /// send request pause
    /// </summary>
    public static void RequestPause()
    {
        MemoryStream stream = new MemoryStream();
        // Pause and unpause below are empty-body requests with no tids.
        ClientConnection.writeMessage((int) MsgId.C_REQUEST_PAUSE, stream.ToArray(),null,null);
    }

    /// <summary>
    /// send request Unpause
    /// </summary>
    public static void RequestUnPause()
    {
        MemoryStream stream = new MemoryStream();
        ClientConnection.writeMessage((int) MsgId.C_REQUEST_UNPAUSE, stream.ToArray(),null,null);
    }

    /// <summary>
    /// send not AFK
    /// </summary>
    public static void SendNotAFK()
    {
        MemoryStream stream = new MemoryStream();
        // Sends only the C_NOT_AFK id, with no body or tids.
        ClientConnection.writeMessage((int) MsgId.C_NOT_AFK, stream.ToArray(),null,null);
    }

    /// <summary>
    /// send info card ha tu lung
    /// </summary>
    /// <param name="listPhom">List phom.</param>
    public static void sendHa(HandPhom[] listPhom){
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        // Each HandPhom group is serialized as one array under L_HA, with no tids.
        writer.Write(SerializationUtil.SerializeArray(listPhom));

        ClientConnection.writeMessage((int)MsgId.L_HA, stream.ToArray(), null, null);
        return;
    }

    public static void sendGui(Card[] listPhom)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(SerializationUtil.SerializeArray(listPhom));
        // The same array layout as sendHa, but with a flat Card array under L_GUI.
        ClientConnection.writeMessage((int)MsgId.L_GUI, stream.ToArray(), null, null);
    }

    #endregion

}
