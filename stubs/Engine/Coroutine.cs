// Stand-in for the Unity engine's Coroutine: a running IEnumerator and what it waits for.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int wakeFrame;
		internal float wakeTime;
		internal Coroutine waitFor;
	}
}
