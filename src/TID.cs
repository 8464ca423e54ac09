using System.IO;
using tofu.god.serialization;

/// <summary>
/// Names a user, a table or a game: id (a user's TID id equals User.id), type and domain.
/// </summary>
public class TID : TofuSerializable
{
	public int id;
	public int type;
	public string domain = string.Empty;

	public TID()
	{
	}

	public TID(int id, int type, string domain)
	{
		this.id = id;
		this.type = type;
		this.domain = domain;
	}

	public void Deserialize(BinaryReader input)
	{
		id = SerializationUtil.ReadInt(input);
		type = SerializationUtil.ReadInt(input);
		domain = SerializationUtil.ReadString(input);
	}

	public void Serialize(BinaryWriter output)
	{
		SerializationUtil.WriteInt(output, id);
		SerializationUtil.WriteInt(output, type);
		SerializationUtil.WriteString(output, domain);
	}
}
