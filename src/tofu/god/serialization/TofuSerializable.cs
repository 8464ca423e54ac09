using System.IO;

namespace tofu.god.serialization
{
	/// <summary>
	/// A model that writes and reads its own fields, in the same order both ways.
	/// </summary>
	public interface TofuSerializable
	{
		void Deserialize(BinaryReader input);
		void Serialize(BinaryWriter output);
	}
}
