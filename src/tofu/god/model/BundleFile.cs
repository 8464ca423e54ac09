/*
 * Reads and writes name, version and url in one fixed order. Each string is a 4-byte length
 * followed by its UTF-8 bytes, so name "a" with an empty url takes 5 + 4 + 4 = 13 bytes.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// An asset bundle the server offers: name, version, url.
	/// </summary>
	public class BundleFile : TofuSerializable
	{
		public string name = string.Empty;
		public int version;
		public string url = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			name = SerializationUtil.ReadString(input);
			version = SerializationUtil.ReadInt(input);
			url = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteString(output, name);
			SerializationUtil.WriteInt(output, version);
			SerializationUtil.WriteString(output, url);
		}
	}
}
