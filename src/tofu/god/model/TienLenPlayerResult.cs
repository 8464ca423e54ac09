/*
 * Holds one player's result: a type code from the TYPE_ constants, rank, remaining cards and
 * several gold amounts, all read by Deserialize.
 */
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class TienLenPlayerResult : TofuSerializable
	{
		public const int TYPE_NORMAL		= 0;
		public const int TYPE_TOI_TRANG		= 1;
		public const int TYPE_THUA_CONG		= 2;
		public const int TYPE_THUI_HAI		= 3;
		public const int TYPE_DEN_LANG		= 4;
		/// <summary>
		/// Codes from 100 up form a second group apart from 0 to 4, so type may fall in either
		/// range.
		/// </summary>
		public const int TYPE_GIU_CHAN_THANH_CONG	= 100;
		public const int TYPE_BAO_XAM_THAT_BAI		= 101;
		public const int TYPE_BAO_XAM_THANH_CONG	= 102;
		public int userId;
		public int remainingCards;
		public int rank;
		public long rankGold;
		public long thuiGold;
		public long congGold;
		public long totalGold;
		public int type;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		public int reserved4;
		public TienLenPlayerResult ()
		{
		}
		public void Deserialize(BinaryReader input)
		{
			userId = SerializationUtil.ReadInt (input);
			// The read order differs from the field declarations: rank, then type, then
			// remainingCards, and congGold comes before thuiGold. It must follow the stream, not
			// this class.
			rank = SerializationUtil.ReadInt (input);
			type = SerializationUtil.ReadInt (input);
			remainingCards = SerializationUtil.ReadInt (input);
			rankGold = SerializationUtil.ReadLong (input);
			congGold = SerializationUtil.ReadLong (input);
			thuiGold = SerializationUtil.ReadLong (input);
			totalGold = SerializationUtil.ReadLong (input);
			// The four reserved ints are still read, so the stream ends past the whole record for
			// whatever follows.
			reserved1 = SerializationUtil.ReadInt (input);
			reserved2 = SerializationUtil.ReadInt (input);
			reserved3 = SerializationUtil.ReadInt (input);
			reserved4 = SerializationUtil.ReadInt (input);
		}
		public void Serialize(BinaryWriter output)
		{

		}
	}
}
