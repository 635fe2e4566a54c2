/*
 * Ends a match once. The first call to Win or Lose pauses every other sound and plays the result
 * clip. It shows the result text after one second, stops the AI and schedules a scene change. Any
 * later call to either method is ignored through gameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameScript : MonoBehaviour {
	AudioSource audioSource;
	public AudioClip victory;
	public AudioClip defeat;
	Text text;
	VoiceManager voiceManager;
	TargetListManager targetListManager;
	bool gameOver;
	int level;
	// Use this for initialization
	void Awake () {
		voiceManager = GameObject.Find("ScriptHolder").GetComponent<VoiceManager>();
		text = GameObject.Find("VictoryCanvas/VictoryText").GetComponent<Text>();
		audioSource = GetComponent<AudioSource>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
	}

	public void Win () {
		if (!gameOver) {
			level = PlayerPrefs.GetInt ("Current Level");
			// The stored level advances at once, while the field level keeps the old value for the
			// analytics below and for GoToWin.
			PlayerPrefs.SetInt ("Current Level", level + 1);
			Invoke ("GoToWin", 7.5f);
			gameOver = true;
			SilenceAllAudio ();
			audioSource.PlayOneShot (victory, Stats.soundEffectsVolume);
			Invoke ("ShowWinText", 1f);
			targetListManager.DisableAI ();
			if (targetListManager.RedPlayer != null) {
				targetListManager.RedPlayer.GetComponent<RedJeepFire>().enabled = false;
				targetListManager.RedPlayer.GetComponent<MoveRedJeep>().enabled = false;
			}
			// Levels below 3 skip the win analytics; level 3, the Intro, has no rank (rankIndex -1),
			// so each of its wins is sent.
			int levelIndex = level - 3;
			if (levelIndex >= 0) {
				int rankIndex = levelIndex - 1;
				if (rankIndex < 0 || MenuScript.rank [rankIndex] <= 0) {
					AnalyticsTracker.TrackWin (levelIndex, Time.timeSinceLevelLoad);
				}
			}
		}
	}

	void SilenceAllAudio () {
		voiceManager.enabled = false;
		AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

		foreach (AudioSource audio in audios) {
			audio.Pause();
		}
		// Every AudioSource, this one included, was just paused; resuming this one lets the result
		// clip play.
		GetComponent<AudioSource>().UnPause();
	}

	void ShowWinText () {
		text.color = new Color (0f, 0f, 120f); //blue
		text.text = "Victory!";
	}
	
	void ShowLoseText () {
		text.color = new Color (120f, 0f, 0f); //red
		text.text = "Defeat";
	}

	public void Lose () {
		if (!gameOver) {
			Invoke ("GoToLose", 9f);
			gameOver = true;
			SilenceAllAudio ();
			audioSource.PlayOneShot (defeat, Stats.soundEffectsVolume);
			Invoke ("ShowLoseText", 1f);
			targetListManager.DisableAI ();
			level = PlayerPrefs.GetInt ("Current Level");
		}
	}

	void GoToWin () {
		if (Application.loadedLevelName == "Intro") {
			Application.LoadLevel ("MainMenu");
		} else {
			// Example: level 6 gives index 2. The rank rises by one, up to 3, and each rise earns
			// a perk point; both are saved to PlayerPrefs.
			int index = level - 4;
			if (MenuScript.rank[index] < 3) {
				MenuScript.rank[index]++;
				PerkManager.points++;
				PlayerPrefs.SetInt ("points", PerkManager.points);
				PlayerPrefs.SetInt("rank" + index, MenuScript.rank[index]);
				// A stored level of 21 means level 20 was just won; it is set back to 20 and the
				// GameOver scene is loaded.
				if (PlayerPrefs.GetInt("Current Level") == 21) {
					PlayerPrefs.SetInt("Current Level", 20);
					Application.LoadLevel("GameOver");
				} else {
					Application.LoadLevel("PerkMenu");
				}
			} else {
				if (PlayerPrefs.GetInt("Current Level") == 21) {
					PlayerPrefs.SetInt("Current Level", 20);
					Application.LoadLevel("GameOver");
				} else {
					Application.LoadLevel("MainMenu");
				}
			}
		}
	}
	
	void GoToLose () {
		Application.LoadLevel("MainMenu");
	}
}
