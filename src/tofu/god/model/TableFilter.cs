/*
 * Holds a table search filter: domain, channel, oderByType and oderByArsc, written and read in
 * that same order.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class TableFilter : TofuSerializable
	{
		public int channel;
		public int oderByType;
		public bool oderByArsc;
		public long fromBet;
		public long toBet;
		public string domain = string.Empty;
		public TableFilter(string _domain, int _channel,  int _oderByType, bool _oderByArsc)
		{
			domain = _domain;
			channel = _channel;
			oderByType = _oderByType;
			oderByArsc = _oderByArsc;
		}

		public void Deserialize(BinaryReader input)
		{
			domain = SerializationUtil.ReadString (input);
			channel = SerializationUtil.ReadInt (input);
			oderByType = SerializationUtil.ReadInt (input);
			oderByArsc = SerializationUtil.ReadBool (input);
		}
		/// <summary>
		/// Writes the same four fields in the order Deserialize reads them, so a filter
		/// round-trips; fromBet and toBet are not part of the stream.
		/// </summary>
		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteString (output, domain);
			SerializationUtil.WriteInt (output, channel);
			SerializationUtil.WriteInt (output, oderByType);
			SerializationUtil.WriteBool (output, oderByArsc);
		}
	}
}
