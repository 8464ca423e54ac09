// Stand-in for the Unity engine's YieldInstruction (base of WaitForSeconds and Coroutine).
namespace UnityEngine
{
	public class YieldInstruction { }
}
