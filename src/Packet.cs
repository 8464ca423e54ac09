/// <summary>
/// One frame of the connection: its type, the session id of its header, the sender and target
/// ids and the body.
/// </summary>
public class Packet
{
	public static byte[] PROTOCOL_IDENTIFIER = new byte[] { 0x54, 0x4F, 0x46, 0x55 };

	public int type;
	public int sessionId;
	public TID from;
	public TID to;
	private byte[] body = new byte[0];

	public Packet(int type, int sessionId, TID from, TID to)
	{
		this.type = type;
		this.sessionId = sessionId;
		this.from = from;
		this.to = to;
	}

	public void setBody(byte[] body)
	{
		this.body = body;
	}

	public byte[] getBody()
	{
		return body;
	}

	public int getLength()
	{
		return body.Length;
	}
}
