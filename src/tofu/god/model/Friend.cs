/*
 * Writes and reads id, nameFriend and avatarUrl in that order. The strings start out empty, so a
 * Friend that was never read writes 4 + 4 + 4 = 12 bytes.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A friend request: who asks.
	/// </summary>
	public class Friend : TofuSerializable
	{
		public int id;
		public string nameFriend = string.Empty;
		public string avatarUrl = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt(input);
			nameFriend = SerializationUtil.ReadString(input);
			avatarUrl = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, id);
			SerializationUtil.WriteString(output, nameFriend);
			SerializationUtil.WriteString(output, avatarUrl);
		}
	}
}
