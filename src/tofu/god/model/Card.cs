/*
 * Two big-endian ints, rank then suit, make 8 bytes per card. The ranges are not checked here, so
 * any int that is read is kept.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A playing card: rank 0-12, suit 0-3.
	/// </summary>
	public class Card : TofuSerializable
	{
		public int rank;
		public int suit;

		public void Deserialize(BinaryReader input)
		{
			rank = SerializationUtil.ReadInt(input);
			suit = SerializationUtil.ReadInt(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, rank);
			SerializationUtil.WriteInt(output, suit);
		}
	}
}
