/*
 * Moves a row's cards to and from a binary stream in SerializationUtil's array format, casting
 * each element read back to Card.
 */
using System.IO;
using tofu.god.serialization;
using tofu.god.model;

/// <summary>
/// One row of a binh hand: its cards.
/// </summary>
public class BinhChi : TofuSerializable
{
	public Card[] cards = new Card[0];

	public void Deserialize(BinaryReader input)
	{
		TofuSerializable[] arr = SerializationUtil.deserializeArray(input, typeof(Card));
		// Replaces cards outright; a zero-length array read leaves cards empty.
		cards = new Card[arr.Length];
		for (int i = 0; i < arr.Length; i++) {
			cards[i] = (Card)arr[i];
		}
	}

	public void Serialize(BinaryWriter output)
	{
		output.Write(SerializationUtil.SerializeArray(cards));
	}
}
