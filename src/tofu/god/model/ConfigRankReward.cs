/*
 * Writes fromRank, toRank and reward in that order, and Deserialize reads them back in the same
 * order. The range is kept as given, with no check that fromRank does not exceed toRank.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// The reward for the ranks fromRank..toRank.
	/// </summary>
	public class ConfigRankReward : TofuSerializable
	{
		public int fromRank;
		public int toRank;
		public string reward = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			fromRank = SerializationUtil.ReadInt(input);
			toRank = SerializationUtil.ReadInt(input);
			reward = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, fromRank);
			SerializationUtil.WriteInt(output, toRank);
			SerializationUtil.WriteString(output, reward);
		}
	}
}
