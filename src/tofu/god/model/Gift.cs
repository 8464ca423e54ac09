using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// An amount of one item (itemId 1 ruby, 2 chip).
	/// </summary>
	public class Gift : TofuSerializable
	{
		public int itemId;
		public long amount;

		public void Deserialize(BinaryReader input)
		{
			itemId = SerializationUtil.ReadInt(input);
			amount = SerializationUtil.ReadLong(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, itemId);
			SerializationUtil.WriteLong(output, amount);
		}
	}
}
