namespace tofu.god.model
{
	/// <summary>
	/// A phom (a set laid down) of one player (userID); on the wire it is a Hand.
	/// </summary>
	public class HandPhom : Hand
	{
	}
}
