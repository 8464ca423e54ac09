// Stand-in for 2D Toolkit's sprite animator: Play only records the clip name.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clip last asked to play (null before any).</summary>
	public string CurrentClipName { get; private set; }

	public bool Playing { get; private set; }

	public void Play(string name)
	{
		CurrentClipName = name;
		Playing = true;
	}

	public void Play() { Playing = true; }

	public void Stop() { Playing = false; }

	public bool IsPlaying(string name) { return Playing && CurrentClipName == name; }
}
