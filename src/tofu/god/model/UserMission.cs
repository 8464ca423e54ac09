/*
 * Reads and writes a mission's ten fields in one shared order. A new field must go at the same
 * place in both methods, or every field after it is read from the wrong bytes. Progress and reward
 * arrive as plain ints, and the text fields as length-prefixed UTF-8.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A mission with its progress; gift is a JSON array of {itemId, amount}.
	/// </summary>
	public class UserMission : TofuSerializable
	{
		public int missionId;
		public int type;
		public string name = string.Empty;
		public string des = string.Empty;
		public string avatar = string.Empty;
		public int currentPoint;
		/// <summary>
		/// currentPoint and maxPoint are kept as received, and nothing here limits currentPoint to
		/// maxPoint.
		/// </summary>
		public int maxPoint;
		public int tick;
		public int reward;
		/// <summary>
		/// Stored as the raw JSON string; nothing in this class parses it.
		/// </summary>
		public string gift = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			missionId = SerializationUtil.ReadInt(input);
			type = SerializationUtil.ReadInt(input);
			name = SerializationUtil.ReadString(input);
			des = SerializationUtil.ReadString(input);
			avatar = SerializationUtil.ReadString(input);
			currentPoint = SerializationUtil.ReadInt(input);
			maxPoint = SerializationUtil.ReadInt(input);
			tick = SerializationUtil.ReadInt(input);
			reward = SerializationUtil.ReadInt(input);
			gift = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, missionId);
			SerializationUtil.WriteInt(output, type);
			SerializationUtil.WriteString(output, name);
			SerializationUtil.WriteString(output, des);
			SerializationUtil.WriteString(output, avatar);
			SerializationUtil.WriteInt(output, currentPoint);
			SerializationUtil.WriteInt(output, maxPoint);
			SerializationUtil.WriteInt(output, tick);
			SerializationUtil.WriteInt(output, reward);
			SerializationUtil.WriteString(output, gift);
		}
	}
}
