/*
 * Two strings, k then v, each written as a 4-byte length and its UTF-8 bytes. WriteString writes a
 * null field as an empty string.
 */
using System.IO;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// One server setting: key k, value v.
	/// </summary>
	public class ConfigInfo : TofuSerializable
	{
		public string k = string.Empty;
		public string v = string.Empty;

		public void Deserialize(BinaryReader input)
		{
			k = SerializationUtil.ReadString(input);
			v = SerializationUtil.ReadString(input);
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteString(output, k);
			SerializationUtil.WriteString(output, v);
		}
	}
}
