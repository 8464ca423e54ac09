/*
 * Holds one mail item sent by the server, with a type code from the TYPE_ constants; Deserialize
 * fills every field from a binary stream in a fixed order.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class Mail : TofuSerializable
	{		
		public const int TYPE_TEXT 		= 0;
		public const int TYPE_ITEM 		= 1;
		public const int TYPE_TOPUP 	= 2;
		public int id;
		public int type;
		public int status;
		public string title;
		public string content;
		public long time;
		public string item;
		public Mail ()
		{
		}
		/// <summary>
		/// Fields are read by position with no tags, so this order must match the sender's, and
		/// moving one read shifts every later field.
		/// </summary>
		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt (input);
			type = SerializationUtil.ReadInt (input);
			status = SerializationUtil.ReadInt (input);
			title = SerializationUtil.ReadString (input);
			content = SerializationUtil.ReadString (input);
			time = SerializationUtil.ReadLong (input);
			item = SerializationUtil.ReadString (input);
		}
		public void Serialize(BinaryWriter output)
		{
			
		}
	}
}
