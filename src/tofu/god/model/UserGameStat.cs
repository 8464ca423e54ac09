/*
 * Writes the game domain string, then gameCount and winCount, then the 8-byte totalWin, in the
 * same order on both sides. A record for game "tlmn" takes 8 + 4 + 4 + 8 = 24 bytes.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// A user's record in one game (its domain).
	/// </summary>
	public class UserGameStat : TofuSerializable
	{
		public string game = string.Empty;
		public int gameCount;
		public int winCount;
		public long totalWin;

		public void Deserialize(BinaryReader input)
		{
			game = SerializationUtil.ReadString(input);
			gameCount = SerializationUtil.ReadInt(input);
			winCount = SerializationUtil.ReadInt(input);
			totalWin = SerializationUtil.ReadLong(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteString(output, game);
			SerializationUtil.WriteInt(output, gameCount);
			SerializationUtil.WriteInt(output, winCount);
			SerializationUtil.WriteLong(output, totalWin);
		}
	}
}
