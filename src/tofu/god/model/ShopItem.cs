/*
 * Holds one shop entry with its gift lists, prices, texts and an end date. Deserialize reads the
 * ids and special type first. It then reads two Gift arrays into items and bonusItems, followed by
 * the prices, the texts and the status. Last comes a seconds count, which it turns into end.
 */
using System;
using System.Collections.Generic;
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class ShopItem  : TofuSerializable{
		public const int SHOP_GOLD 		= 1;
		public const int SHOP_GEM 		= 2;
		public const int SHOP_VIP 		= 3;
		public const int SHOP_ITEM 		= 4;
		public const int CATEGORY_SMS 	= 1;
		public const int CATEGORY_SMSPLUS = 2;
		public const int CATEGORY_CARD 	= 3;
		public const int CATEGORY_BANK	= 4;
		public const int CATEGORY_IAP	= 5;
		public const int CATEGORY_ITEM	= 6;
		public const int CATEGORY_GOLD	= 7;
		public const int SPECIAL_1TIME 	= 1;
		public const int SPECIAL_NEW 	= 2;
		public const int SPECIAL_HOT 	= 3;
		public int shopId;
		public int category;
		public int specialType;
		public int priceGold;
		public int priceGem;
		public int priceVND;
		public string name;
		public string description;
		public string method;
		public string action;
		public int status;
		public long countSeconds;
		public System.DateTime end;
		/// <summary>
		/// Both lists are created here and Deserialize appends to them, so deserializing the same
		/// instance twice doubles their contents.
		/// </summary>
		public List<Gift> items = new List<Gift> ();
		public List<Gift> bonusItems = new List<Gift> ();

		public ShopItem ()
		{
		}
		public void Deserialize(BinaryReader input)
		{
			shopId = SerializationUtil.ReadInt (input);
			category = SerializationUtil.ReadInt (input);
			specialType = SerializationUtil.ReadInt (input);
			TofuSerializable[] arrItems = SerializationUtil.deserializeArray(input,typeof(Gift));
			for (int i = 0; i < arrItems.Length; i++) {
				items.Add((Gift)arrItems[i]);
			}
			arrItems = SerializationUtil.deserializeArray(input,typeof(Gift));
			// A null bonus array sets bonusItems to null instead of leaving it empty, so readers
			// must handle null.
			if(arrItems==null)
				bonusItems = null;
			else {
				for (int i = 0; i < arrItems.Length; i++) {
					bonusItems.Add((Gift)arrItems[i]);
				}
			}
			priceGold = SerializationUtil.ReadInt (input);
			priceGem = SerializationUtil.ReadInt (input);
			priceVND = SerializationUtil.ReadInt (input);
			name = SerializationUtil.ReadString (input);
			description = SerializationUtil.ReadString (input);
			method = SerializationUtil.ReadString (input);
			action = SerializationUtil.ReadString (input);
			status = SerializationUtil.ReadInt (input);
			long timeEnd = SerializationUtil.ReadLong (input);
			countSeconds = timeEnd;
			// As in Offer, zero gives DateTime(0) and any other value counts seconds from
			// 1970-01-01 07:00 local time; for example, 60 gives 07:01.
			if (countSeconds == 0) {
				end = new DateTime (0);
			} else {
				DateTime startDate = new DateTime (1970, 1, 1, 7, 0, 0, DateTimeKind.Local);
				end = startDate.AddSeconds (timeEnd);
			}
			// Writes the computed end date to the Unity console every time an item is
			// deserialized.
			Debug.Log("end="+end);
		}
		public void Serialize(BinaryWriter output)
		{

		}
	}
}
