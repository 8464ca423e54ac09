// Stand-in for the Unity engine's AudioSource: playing only records the clip's name
// (AudioSource.Played, in order).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		/// <summary>Names of the clips played, in order (host API).</summary>
		public static readonly List<string> Played = new List<string>();

		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public bool isPlaying { get; private set; }

		static void Record(AudioClip clip)
		{
			if ((object)clip != null) lock (Played) Played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip clip) { Record(clip); }

		public void PlayOneShot(AudioClip clip, float volumeScale) { Record(clip); }

		public void Play()
		{
			Record(clip);
			isPlaying = true;
		}

		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Record(clip); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Record(clip); }
	}
}
