// Stand-in for the Unity engine's WaitForSeconds: a coroutine resumes once Time.time has moved on by seconds.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
