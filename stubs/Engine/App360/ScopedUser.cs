// Stand-in for the App360 SDK's signed-in user: nobody is ever signed in.
namespace App360SDK.Model
{
	public class ScopedUser
	{
		public string ScopedId { get; set; }

		public static ScopedUser getCurrentUser() { return null; }
	}
}
