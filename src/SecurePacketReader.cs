using System.IO;
using tofu.god.serialization;

/// <summary>
/// Reads the server's frames. A server-to-client frame has the same layout as the one
/// ClientConnection.writeEncryptedData writes, so one rule serves both ways: identifier (XORed
/// with the key once a key is held), int type, int sessionId + type, int payload length + 123,
/// int 32454, then the payload from + to + body, XORed with the key when the type is not 10 or 3,
/// the payload is at most 1024 bytes and a key is held.
/// </summary>
public class SecurePacketReader
{
	public static BinaryReader reader;

	/// <summary>
	/// Blocks for one frame and hands it to PacketListener on this thread; throws at end of stream.
	/// </summary>
	public static void packetReader(Stream stream)
	{
		if (reader == null || reader.BaseStream != stream) {
			reader = new BinaryReader(stream);
		}
		ReadFully(Packet.PROTOCOL_IDENTIFIER.Length);
		int type = SerializationUtil.ReadInt(reader);
		int sessionId = SerializationUtil.ReadInt(reader) - type;
		int length = SerializationUtil.ReadInt(reader) - 123;
		SerializationUtil.ReadInt(reader);
		byte[] payload = ReadFully(length);
		if (type != 10 && type != 3 && length <= 1024 && Config.sessionKey != null) {
			payload = TCP.ClientConnection.encrypt(payload);
		}
		MemoryStream ms = new MemoryStream(payload);
		BinaryReader br = new BinaryReader(ms);
		TID from = (TID)SerializationUtil.deserialize(br, typeof(TID));
		TID to = (TID)SerializationUtil.deserialize(br, typeof(TID));
		Packet packet = new Packet(type, sessionId, from, to);
		packet.setBody(br.ReadBytes(length - (int)ms.Position));
		PacketListener.packetListened(packet);
	}

	static byte[] ReadFully(int count)
	{
		byte[] data = reader.ReadBytes(count);
		if (data.Length < count) throw new EndOfStreamException();
		return data;
	}
}
