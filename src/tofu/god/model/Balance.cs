/*
 * Reads and writes userId, gold and gem in that order, 4 + 8 + 8 = 20 bytes in SerializationUtil's
 * big-endian format. Both methods must keep the same order.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A user's chips (gold) and gems.
	/// </summary>
	public class Balance : TofuSerializable
	{
		public int userId;
		public long gold;
		public long gem;

		public void Deserialize(BinaryReader input)
		{
			userId = SerializationUtil.ReadInt(input);
			gold = SerializationUtil.ReadLong(input);
			gem = SerializationUtil.ReadLong(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, userId);
			SerializationUtil.WriteLong(output, gold);
			SerializationUtil.WriteLong(output, gem);
		}
	}
}
