/*
 * Holds one server notification with a title, content, start and end dates, a button label, a url
 * and an image url, all read by Deserialize in declaration order.
 */
using System;
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class Notification  : TofuSerializable{
		public int id;
		/// <summary>
		/// The text fields start as empty strings, so a Notification that has not been deserialized
		/// yet still has non-null text.
		/// </summary>
		public String title = string.Empty;
		public String content = string.Empty;
		public long dateStart;
		public long dateEnd;
		public String button = string.Empty;
		public String url = string.Empty;
		public String urlImg = string.Empty;

		public Notification(){
		}

		public void Deserialize(BinaryReader input){
			id = SerializationUtil.ReadInt (input);
			title = SerializationUtil.ReadString (input);
			content = SerializationUtil.ReadString (input);
			dateStart = SerializationUtil.ReadLong (input);
			dateEnd = SerializationUtil.ReadLong (input);
			button = SerializationUtil.ReadString (input);
			url = SerializationUtil.ReadString (input);
			urlImg = SerializationUtil.ReadString (input);
		}

		public void Serialize(BinaryWriter output){
			
		}
	}
}
