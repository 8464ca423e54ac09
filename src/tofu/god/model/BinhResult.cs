using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// The end of a binh match: each player's id and the chips won or lost.
	/// </summary>
	public class BinhResult : TofuSerializable
	{
		public int[] userIds = new int[0];
		public long[] golds = new long[0];

		public void Deserialize(BinaryReader input)
		{
			userIds = SerializationUtil.deserializeIntArray(input);
			golds = SerializationUtil.deserializeLongArray(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, userIds.Length);
			foreach (int id in userIds) {
				SerializationUtil.WriteInt(output, id);
			}
			output.Write(SerializationUtil.SerializeLongArray(golds));
		}
	}
}
