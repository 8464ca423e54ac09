using UnityEngine;

/// <summary>
/// The quest offer popup; it closes once the server takes the quest (PacketListener case 94).
/// </summary>
public class SpecialOfferTypeMission : MonoBehaviour
{
	public static SpecialOfferTypeMission Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The button that takes the quest.
	/// </summary>
	public void receiveOffer()
	{
		ClientRequest.creditQuestCollect();
	}

	public void Close()
	{
		Destroy(gameObject);
	}
}
