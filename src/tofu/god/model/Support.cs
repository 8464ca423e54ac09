/*
 * Holds one support entry: id, title, status, last message, creation date and time, and an unread
 * count, read by Deserialize in that order.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;


namespace tofu.god.model
{
	public class Support : TofuSerializable{
		public int id;
		public string title;
		public int status;
		public string lastMessage;
		/// <summary>
		/// Creation date and time arrive as two separate strings, not as a timestamp.
		/// </summary>
		public string dateCreated;
		public string timeCreated;
		public int unread;
		public Support(){
		}
		public void Deserialize(BinaryReader input){
			id = SerializationUtil.ReadInt (input);
			title = SerializationUtil.ReadString (input);
			status = SerializationUtil.ReadInt (input);
			lastMessage = SerializationUtil.ReadString (input);
			dateCreated = SerializationUtil.ReadString (input);
			timeCreated = SerializationUtil.ReadString (input);
			unread = SerializationUtil.ReadInt (input);
		}
		public void Serialize(BinaryWriter output){
		}
	}
}
