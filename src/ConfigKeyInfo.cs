/*
 * Looks up configuration entries by key in Config.listConfigInfos and turns selected ones into
 * numbers or text. Every getter goes through GetConfigByKey, so an absent key yields an empty
 * string, which the int getters turn into 0 through a failed int.Parse. getChannelInfo builds the
 * casino channel tables and picks a starting channel from the player's gold, storing results in
 * static lists for other code to read. It needs Config.listConfigInfos, Config.gameTID and
 * Config.balance filled before it runs.
 */
using System;
using System.Collections.Generic;

public class ConfigKeyInfo
{
	public static List<string> listNameChannel;
	public static List<int> listMinChannel;
	public static List<int> listMaxChannel;
	public static List<List<int>> listOfListBet;
	public static int startChannel;

	public const string BET_RANGE_BINH = "bet.range.binh";
	public const string BET_RANGE_TLDL = "bet.range.tldl";
	public const string BET_RANGE_TLMB = "bet.range.tlmb";
	public const string BET_RANGE_TLMN = "bet.range.tlmn";
	public const string BET_RANGE_XAM = "bet.range.xam";
	
	
	
	public const string FB_LOGIN_BONUS = "fb.login.bonus";
	public const string GG_LOGIN_BONUS = "gg.login.bonus";
	public const string MG_LOGIN_BONUS = "mega.login.bonus";
	public const string RANK_REWARD = "rank.reward";
	private const string CONFIG_APP_360 = "app360.status";
	public const string QUEST_FRIEND_INFO = "quest.friend.info";
	public const string QUEST_FRIEND_VALUE = "quest.friend.value";
	public const string HOTLINE = "hotline";
	public const string TERM = "term";
	public const string VIP_CODE = "mamoi";
	public const string GAMEITEMS_ORDER = "main.game.items.order";
	public const string LUCKY_TICKET_PRICE = "luckyspin.ticket.price";
	public const string ITEM_NAME = "item.name";
	public const string ITEM_ID = "item.id";

	public const string REGISTER_POLICY_URL = "register.policy.url";
	public const string LIST_SHOP_ITEM_IAP = "shop.iap.prices";
	public const string RANK_TITLE = "rank.title";

	/// <summary>
	/// Scans the whole list without stopping at a match, so when a key appears twice the last entry
	/// wins; with no match the result stays string.Empty.
	/// </summary>
	public static string GetConfigByKey(string key)
	{
		string value = string.Empty;
		
		for(int index = 0; index < Config.listConfigInfos.Count; index ++)
		{
            if (Config.listConfigInfos[index].k.Equals(key))
            {
                value = Config.listConfigInfos[index].v;
            } 
		}
	
		return value;
	}
	/// <summary>
	/// An absent or non-numeric value makes int.Parse throw, and the catch returns 0. The other int
	/// getters below follow the same pattern.
	/// </summary>
	public static int getFbLoginBonus()
	{
		try
		{
			return int.Parse(GetConfigByKey(FB_LOGIN_BONUS));
		}
		catch(Exception)
		{
			return 0;
		}
		
		
	}

	public static int getLuckyTicketPrice()
	{
		try
		{
			return int.Parse(GetConfigByKey(LUCKY_TICKET_PRICE));
		}
		catch (Exception)
		{
			return 0;
		}


	}

	public static int getGGLoginBonus()
	{
		try
		{
			return int.Parse(GetConfigByKey(GG_LOGIN_BONUS));
		}
		catch (Exception)
		{
			return 0;
		}
	}

	public static int getMegaLoginBonus()
	{
		try
		{
			return int.Parse(GetConfigByKey(MG_LOGIN_BONUS));
		}
		catch (Exception)
		{
			return 0;
		}
	}
	
	public static int getConfigApp360()
	{
		try
		{
			return int.Parse(GetConfigByKey(CONFIG_APP_360));
		}
		catch (Exception)
		{
			return 0;
		}
	}

	/// <summary>
	/// GetConfigByKey returns an empty string for an absent key rather than throwing, so the string
	/// getters pass its result straight through.
	/// </summary>
	public static string getRankReward()
	{
		try
		{
			return GetConfigByKey(RANK_REWARD);
		}
		catch (Exception)
		{
			return "";
		}
	}
	
	public static string getQuestFriendInfo()
	{
		try
		{
			return GetConfigByKey(QUEST_FRIEND_INFO);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getGameItemsOrder()
	{
		try
		{
			return GetConfigByKey(GAMEITEMS_ORDER);
		}
		catch(Exception)
		{
			return "";
		}
	}

	public static string getQuestFriendValue()
	{
		try
		{
			return GetConfigByKey(QUEST_FRIEND_VALUE);
		}
		catch (Exception)
		{
			return "";
		}
	}

	/// <summary>
	/// Example: mins [0, 1000, 10000], maxes [5000, 50000, 1000000], gold 3000. The loop matches
	/// channel 1 and then channel 2, leaving 2. Gold 3000 is not below min[1]=1000 and not at or
	/// above min[2]=10000, so startChannel stays 2. Each call replaces all four lists.
	/// </summary>
	public static void getChannelInfo()
	{
		listNameChannel = new List<string>();
        listMinChannel = new List<int>();
        listMaxChannel = new List<int>();
        listOfListBet = new List<List<int>>();
		// Unlike the getters above, parse failures here are not caught and end the method.
		int count = int.Parse(GetConfigByKey("casino.type"));
		// Default before the loop: the last channel, kept when no range contains the gold.
		startChannel = count;
		for(int i = 0; i < count; i ++)
		{
			string type = GetConfigByKey("casino.type." + (i + 1));
			listNameChannel.Add(GetConfigByKey("casino.type." + (i + 1) + ".name"));
			
			int min = int.Parse(GetConfigByKey("casino.min." + type + "." + Config.gameTID.domain));
			listMinChannel.Add(min);
			
			int max = int.Parse(GetConfigByKey("casino.max." + type + "." + Config.gameTID.domain));
			listMaxChannel.Add(max);
			
			// get list bet
			List<int> listBet = new List<int>();
			// Bets come as one string split on '|'; for example, "100|500|1000" gives [100, 500,
			// 1000].
			string[] arr = GetConfigByKey("casino.type." + (i + 1) + ".bet." + Config.gameTID.domain).Split('|');
			for(int index = 0; index < arr.Length; index ++)
			{
				listBet.Add(int.Parse(arr[index]));
			}
			listOfListBet.Add(listBet);
			
			// start channel default
			if(Config.balance.gold >= min && Config.balance.gold <= max){
				startChannel = i + 1;
			}
		}


		// Reads index 1, so at least two channels are needed. Gold below the first channel's max
		// and the second channel's min forces channel 1. Gold at or above the last channel's min
		// forces the last channel.
		if (Config.balance.gold < listMaxChannel[0] && Config.balance.gold < listMinChannel[1])
		{
			
			startChannel = 1;
		}
		else if (Config.balance.gold >= listMinChannel[listMinChannel.Count - 1])
		{
			startChannel = count;
		}
		// Checked last, so zero or negative gold always ends on channel 1.
		if (Config.balance.gold <= 0)
		{
			startChannel = 1;
		}

	}
	
	public static string getHotLineInfo()
	{
		try
		{
			return GetConfigByKey(HOTLINE);
		}
		catch (Exception)
		{
			return "";
		}
	}
	
	public static string getTermInfo()
	{
		try
		{
			return GetConfigByKey(TERM);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getItemName()
	{
		try
		{
			return GetConfigByKey(ITEM_NAME);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getItemId()
	{
		try
		{
			return GetConfigByKey(ITEM_ID);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getRegisterPolicyUrl()
	{
		try
		{
			return GetConfigByKey(REGISTER_POLICY_URL);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getListShopItemIAP()
	{
		try
		{
			return GetConfigByKey(LIST_SHOP_ITEM_IAP);
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string getRankTitle()
	{
		try
		{
			return GetConfigByKey(RANK_TITLE);
		}
		catch (Exception)
		{
			return "";
		}
	}
}
