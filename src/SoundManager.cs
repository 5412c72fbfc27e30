/*
 * Keeps the last awakened instance in Instance and plays the game music only while sound is on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager Instance;
	
	public AudioClip musicGame;
	
	void Awake() {
		Instance = this;
	}
	
	public void PlayMusicGame() {
		if (Config.GetSound()) {
			audio.clip = musicGame;
			audio.Play();
		}
	}
}
