/*
 * Holds one offer from the server; Deserialize reads its id, userId, type code, name and
 * description, then turns a seconds count into the end date.
 */
using System;
using System.Collections.Generic;
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class Offer : TofuSerializable
	{
		public const int TYPE_AUTO_SHOP = 3;
		public const int TYPE_PAYMENT = 1;
		public const int TYPE_QUEST = 2;
		public int id;
		public int userId;
		public int type;
		public string name;
		public string description;
		public string data;
		public System.DateTime end;
		public long countSeconds;		
		public List<ShopItem> shopItemList;
		public Offer ()
		{
		}
		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt (input);
			userId = SerializationUtil.ReadInt (input);
			type = SerializationUtil.ReadInt (input);
			name = SerializationUtil.ReadString (input);
			description = SerializationUtil.ReadString (input);
			countSeconds = SerializationUtil.ReadLong (input);
			// Zero means no end date, and end is then DateTime(0), midnight of 1 January of year
			// 1.
			if (countSeconds == 0) {
				end = new DateTime (0);
			} else {
				// Otherwise countSeconds is added to 1970-01-01 07:00 local time; for example
				// 86400 gives 1970-01-02 07:00.
				DateTime startDate = new DateTime (1970, 1, 1, 7, 0, 0, DateTimeKind.Local);
				end = startDate.AddSeconds (countSeconds);
			}
		}
		public void Serialize(BinaryWriter output)
		{
		}
	}
}
