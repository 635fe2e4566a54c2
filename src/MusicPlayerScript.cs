/*
 * Sets the AudioSource to the saved music volume on load and starts playback eight seconds later.
 */
using UnityEngine;

public class MusicPlayerScript : MonoBehaviour {

	AudioSource audioSource;

	// Use this for initialization
	void Awake () {
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = Stats.musicVolume;
		Invoke("PlaySong", 8f);
	}

	void PlaySong(){
		audioSource.Play();
	}
}
