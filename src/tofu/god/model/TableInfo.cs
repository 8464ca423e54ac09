/*
 * Holds a table's settings: id, a nested TID, name, type, size, big blind, minimum bet, vip, solo,
 * maxNumberOfPlayer and special1. Serialize writes them in the exact order Deserialize reads them,
 * so the two stay symmetric.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class TableInfo : TofuSerializable
	{
		public int id;
		public TID tid;
		public string name;
		public int tableType;
		public int size;
		/// <summary>
		/// Defaults to 4 until Deserialize overwrites it with the value from the stream.
		/// </summary>
		public int maxNumberOfPlayer = 4;
		public long bigBlind;
		public long minBet;
		public int vip;
		public int solo;
		public int special1;

		public TableInfo ()
		{
		}

		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt (input);
			tid = (TID)SerializationUtil.deserialize (input, typeof(TID));
			name = SerializationUtil.ReadString (input);
			tableType = SerializationUtil.ReadInt (input);
			size = SerializationUtil.ReadInt (input);

			bigBlind = SerializationUtil.ReadLong (input);
			minBet = SerializationUtil.ReadLong (input);
			vip = SerializationUtil.ReadInt (input);
			solo = SerializationUtil.ReadInt (input);
			maxNumberOfPlayer = SerializationUtil.ReadInt (input);
			special1 = SerializationUtil.ReadInt (input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt (output, id);
			// tid goes out as the byte array that SerializationUtil.Serialize returns, in the slot
			// where Deserialize reads it back with deserialize.
			output.Write(SerializationUtil.Serialize(tid));			
			SerializationUtil.WriteString (output, name);
			SerializationUtil.WriteInt (output, tableType);
			SerializationUtil.WriteInt (output,size);
			
			SerializationUtil.WriteLong (output, bigBlind);
			SerializationUtil.WriteLong (output, minBet);
			SerializationUtil.WriteInt (output, vip);
			SerializationUtil.WriteInt (output, solo);		
			SerializationUtil.WriteInt (output, maxNumberOfPlayer);			
			SerializationUtil.WriteInt (output, special1);
		}
	}
}
