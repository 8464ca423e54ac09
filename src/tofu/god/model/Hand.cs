/*
 * Carries userID and the cards as a SerializationUtil array: an int count, then for each card a
 * presence byte followed by its rank and suit.
 */
using System.IO;
using System.Collections.Generic;
using tofu.god.serialization;

namespace tofu.god.model
{
	/// <summary>
	/// The cards of one player (userID).
	/// </summary>
	public class Hand : TofuSerializable
	{
		public int userID;
		public List<Card> cards = new List<Card>();

		public void Deserialize(BinaryReader input)
		{
			userID = SerializationUtil.ReadInt(input);
			// Each element comes back as a TofuSerializable and is cast to Card. An element whose
			// presence byte is 0 is kept as null in cards.
			TofuSerializable[] arr = SerializationUtil.deserializeArray(input, typeof(Card));
			cards = new List<Card>();
			for (int i = 0; i < arr.Length; i++) {
				cards.Add((Card)arr[i]);
			}
		}

		public void Serialize(BinaryWriter output)
		{
			SerializationUtil.WriteInt(output, userID);
			// SerializeArray returns finished bytes that already include the count, and they are
			// written here as they are.
			output.Write(SerializationUtil.SerializeArray(cards.ToArray()));
		}
	}
}
