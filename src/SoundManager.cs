/*
 * Holds one AudioClip per game sound and plays it on one shared AudioSource through Play, with
 * Config.sound as the volume. The single instance survives scene loads, and other classes call it
 * through Instance. Each public sound method is a one-line wrapper that picks its clip.
 */
using UnityEngine;

/// <summary>
/// Plays the game sounds, one clip a sound, while the sound volume (Config.sound) is above 0.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource audioSource;
	public AudioClip alertSound;
	public AudioClip AnTLSound;
	public AudioClip chiaBaiSound;
	public AudioClip closeSound;
	public AudioClip congSound;
	public AudioClip countDownSound;
	public AudioClip danh1CaySound;
	public AudioClip danhNhieuCaySound;
	public AudioClip hetGioSound;
	public AudioClip nhanchipSound;
	public AudioClip questSound;
	public AudioClip roibanSound;
	public AudioClip vanmoiSound;
	public AudioClip vaobanSound;
	public AudioClip veNhatSound;

	private static SoundManager instance;
	public static SoundManager Instance { get { return instance; } }

	void Awake () {
		// A later SoundManager's Awake replaces this static reference, but the earlier object is
		// kept alive by DontDestroyOnLoad.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Play (AudioClip clip) {
		// At 0 or below nothing plays. PlayOneShot layers the new clip over any clip already
		// playing instead of cutting it off. Its volume scale is Config.sound, so 0.5 plays at
		// half the source's volume.
		if (Config.sound > 0) {
			audioSource.PlayOneShot(clip, Config.sound);
		}
	}

	public void alert () {
		Play(alertSound);
	}

	public void AnTL () {
		Play(AnTLSound);
	}

	public void chiaBai () {
		Play(chiaBaiSound);
	}

	public void close () {
		Play(closeSound);
	}

	public void cong () {
		Play(congSound);
	}

	public void countDown () {
		Play(countDownSound);
	}

	public void danh1Cay () {
		Play(danh1CaySound);
	}

	public void danhNhieuCay () {
		Play(danhNhieuCaySound);
	}

	public void hetGio () {
		Play(hetGioSound);
	}

	public void nhanchip () {
		Play(nhanchipSound);
	}

	public void quest () {
		Play(questSound);
	}

	public void roiban () {
		Play(roibanSound);
	}

	public void vanmoi () {
		Play(vanmoiSound);
	}

	public void vaoban () {
		Play(vaobanSound);
	}

	public void veNhat () {
		Play(veNhatSound);
	}
}
