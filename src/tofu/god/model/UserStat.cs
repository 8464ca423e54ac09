/*
 * Reads and writes id, name, level, gold, gameCount and winCount in one order, taking 4 bytes, the
 * string, then 4 + 8 + 4 + 4 bytes. No win rate is stored. It comes from the two counts, so 30
 * wins in 120 games gives 25%.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A user's summary as the profile and info popups show it.
	/// </summary>
	public class UserStat : TofuSerializable
	{
		public int id;
		public string name = string.Empty;
		public int level;
		public long gold;
		public int gameCount;
		public int winCount;

		public void Deserialize(BinaryReader input)
		{
			id = SerializationUtil.ReadInt(input);
			name = SerializationUtil.ReadString(input);
			level = SerializationUtil.ReadInt(input);
			gold = SerializationUtil.ReadLong(input);
			gameCount = SerializationUtil.ReadInt(input);
			winCount = SerializationUtil.ReadInt(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, id);
			SerializationUtil.WriteString(output, name);
			SerializationUtil.WriteInt(output, level);
			SerializationUtil.WriteLong(output, gold);
			SerializationUtil.WriteInt(output, gameCount);
			SerializationUtil.WriteInt(output, winCount);
		}
	}
}
