/*
 * Keeps one music player alive across scene loads. Awake makes the first instance MusicPlayer and
 * destroys any later copy. On each load it loops the menu or credits clip, and in other scenes it
 * plays game tracks without looping, picking a different random track whenever one ends.
 */
using System.Linq;
using UnityEngine;

public class MusicScript : MonoBehaviour {
	public AudioClip MenuMusic;
	public AudioClip CreditMusic;
	public AudioClip[] GameMusic;

	int songIndex;

	public static MusicScript MusicPlayer;

	/// <summary>
	/// The component is looked up again on every access.
	/// </summary>
	AudioSource source {
		get {
			return GetComponent<AudioSource> ();
		}
	}
	public float Volume {
		get {
			return source.volume;
		}
		set {
			source.volume = value;
		}
	}
	public bool Mute {
		get {
			return source.mute;
		}
		set {
			source.mute = value;
		}
	}

	void Start () {
		songIndex = Random.Range (0, GameMusic.Length);
		DontDestroyOnLoad (gameObject);
		// Called directly so the scene this object starts in also gets its music.
		OnLevelWasLoaded ();
	}

	void Awake () {
		if (MusicPlayer == null) {
			MusicPlayer = this;
		} else if (MusicPlayer != this) {
			DestroyImmediate (gameObject);
		}
	}

	void OnLevelWasLoaded () {
		if (Application.loadedLevelName == LevelList.Menu) {
			source.clip = MenuMusic;
			source.loop = true;
			source.Play ();
		} else if (Application.loadedLevelName == LevelList.Credits) {
			source.clip = CreditMusic;
			source.loop = true;
			source.Play ();
		} else {
			source.loop = false;
			// A game track that is already playing carries on across level loads.
			if (!GameMusic.Contains (source.clip)) {
				pickNewSong ();
			}
		}
	}

	void Update () {
		if (!source.loop && !source.isPlaying) {
			pickNewSong ();
		}
	}

	void pickNewSong () {
		// With a single track the retry loop could never end, so it is skipped.
		if (GameMusic.Length > 1) {
			int old = songIndex;
			do {
				songIndex = Random.Range (0, GameMusic.Length);
			} while (songIndex == old);
		}
		source.clip = GameMusic [songIndex];
		source.Play ();
	}
}
