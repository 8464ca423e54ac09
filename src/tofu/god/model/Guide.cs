/*
 * Id, title and content go in a fixed order, and each string is length-prefixed. ReadString takes
 * the full declared length, so content either arrives whole or throws EndOfStreamException when
 * the data ends early.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// One page of the game guide.
	/// </summary>
	public class Guide : TofuSerializable
	{
		public int id;
		public string title = string.Empty;
		public string content = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt(input);
			title = SerializationUtil.ReadString(input);
			content = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, id);
			SerializationUtil.WriteString(output, title);
			SerializationUtil.WriteString(output, content);
		}
	}
}
