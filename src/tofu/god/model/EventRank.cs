/*
 * Rank, name and value go in a fixed order: a 4-byte int, a length-prefixed UTF-8 name, then an
 * 8-byte long. A row with a 3-letter ASCII name takes 4 + 7 + 8 = 19 bytes.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// One row of the event ranking.
	/// </summary>
	public class EventRank : TofuSerializable
	{
		public int rank;
		public string name = string.Empty;
		public long value;

		public void Deserialize(BinaryReader input)
		{
			rank = SerializationUtil.ReadInt(input);
			name = SerializationUtil.ReadString(input);
			value = SerializationUtil.ReadLong(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, rank);
			SerializationUtil.WriteString(output, name);
			SerializationUtil.WriteLong(output, value);
		}
	}
}
