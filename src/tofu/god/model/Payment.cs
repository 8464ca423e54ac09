/*
 * Holds a payment record, with string constants for payment methods and for type names.
 * Deserialize reads only ten of its fields, in the order id, userId, shopId, completed, code,
 * amount, method, type, utmSource, utmMedium. Every other field keeps its initial value: an empty
 * string where one is set, and otherwise null, zero or false.
 */
using System;
using tofu.god.serialization;
using System.IO;
using UnityEngine;


namespace tofu.god.model
{
	public class Payment : TofuSerializable {
		/// <summary>
		/// Candidate values for the method string field.
		/// </summary>
		public const string METHOD_SMS 		= "sms";
		public const string METHOD_SMSPLUS	= "smsplus";
		public const string METHOD_CARD 	= "card";
		public const string METHOD_BANK 	= "bank";
		public const string METHOD_IAP		= "iap";
		public const string METHOD_GEM		= "gem";
		public const string METHOD_CREDIT	= "credit";
		/// <summary>
		/// Candidate values for the type string field.
		/// </summary>
		public const string TYPE_VINAPHONE 	= "vinaphone";
		public const string TYPE_VIETTEL  	= "viettel";
		public const string TYPE_MOBIFONE	= "mobifone";
		public const string TYPE_ZING  		= "zing";
		public const string TYPE_VCOIN  	= "vcoin";
		public const string TYPE_GATE  		= "gate";
		public const string TYPE_GARENA  	= "garena";
		public const string TYPE_IOS		= "ios";
		public const string TYPE_ANDROID	= "android";
		public const string TYPE_WINPHONE	= "winphone";
		public const string TYPE_DEFAULT	= "default";
		public int id;
		public int userId;
		public int shopItemId;
		public int shopId;
		/// <summary>
		/// These start as empty strings rather than null; of this group Deserialize replaces only
		/// method and type.
		/// </summary>
		public string channel =  string.Empty;
		public string refcode =  string.Empty;
		public string transactionId;
		public string transactionRef;
		public bool completed;
		public int amount;
		public float amountShareChannel;
		public float amountShareProvider;
		public int code;
		public DateTime timestamp;
		public string response;
		public string method =  string.Empty;
		public string provider =  string.Empty;
		public string type =  string.Empty;
		public string pin =  string.Empty;
		public string serial =  string.Empty;
		public string shortcode =  string.Empty;
		public string msisdn =  string.Empty;
		public string command =  string.Empty;
		public string ott =  string.Empty;
		public string platform;
		public string platformVersion;
		public int clientVersion;
		public string clientInfo;
		public string utmSource;
		public string utmMedium;
		public long bonusAmount;
		public Payment ()
		{
		}
		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt (input);
			userId = SerializationUtil.ReadInt (input);
			shopId = SerializationUtil.ReadInt (input);
			// A boolean sits between the int fields here, so the read calls must follow the
			// stream's types as well as its order.
			completed = SerializationUtil.ReadBool (input);
			code = SerializationUtil.ReadInt (input);
			amount = SerializationUtil.ReadInt (input);
			
			method = SerializationUtil.ReadString (input);
			type = SerializationUtil.ReadString (input);
			utmSource = SerializationUtil.ReadString (input);
			utmMedium = SerializationUtil.ReadString (input);
		}
		public void Serialize(BinaryWriter output)
		{
		}
	}
}
