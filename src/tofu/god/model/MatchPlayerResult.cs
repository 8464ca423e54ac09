/*
 * Holds one player's result from a match: user id, rank, a type code matching the TYPE_ constants,
 * and total gold, which Deserialize reads in that order.
 */
using tofu.god.serialization;
using System.IO;


namespace tofu.god.model
{
	public class MatchPlayerResult : TofuSerializable
	{
		public const int TYPE_NORMAL	= 0;
		public const int TYPE_U 		= 1;
		public const int TYPE_U_TRON 	= 2;
		public const int TYPE_U_KHAN	= 3;
		public const int TYPE_MOM 		= 4;
		public const int TYPE_DEN_LANG	= 5;
		public int userId;
		public int rank;
		public int type;
		public long totalGold;
		public MatchPlayerResult ()
		{
		}
		public void Deserialize(BinaryReader input)
		{
			userId = SerializationUtil.ReadInt (input);
			rank = SerializationUtil.ReadInt (input);
			type = SerializationUtil.ReadInt (input);
			// The only 64-bit field, read with ReadLong after three ReadInt calls.
			totalGold = SerializationUtil.ReadLong (input);
		}
		public void Serialize(BinaryWriter output)
		{

		}
	}
}
