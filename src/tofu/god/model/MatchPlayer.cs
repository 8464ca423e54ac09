using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A seat at a table: the user, the chips brought to the table, state (-1 waiting, 0 playing, 1 done) and rank.
	/// </summary>
	public class MatchPlayer : TofuSerializable
	{
		public User user;
		public long cash;
		public int state;
		public int rank;

		public void Deserialize(BinaryReader input)
		{
			user = (User)SerializationUtil.deserialize(input, typeof(User));
			cash = SerializationUtil.ReadLong(input);
			state = SerializationUtil.ReadInt(input);
			rank = SerializationUtil.ReadInt(input);
		}

		public void Serialize(BinaryWriter output)
		{
			output.Write(SerializationUtil.Serialize(user));
			SerializationUtil.WriteLong(output, cash);
			SerializationUtil.WriteInt(output, state);
			SerializationUtil.WriteInt(output, rank);
		}
	}
}
