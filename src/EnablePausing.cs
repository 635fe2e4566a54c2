/*
 * Pauses and resumes the game by setting timeScale and AudioListener.pause. While paused from the
 * Pause button, it draws a two-item menu whose selection either resumes play or loads the main
 * menu.
 */
using UnityEngine;

public class EnablePausing : MonoBehaviour {
	bool paused;
	bool touchPaused;
	Canvas canvas;
	Rect menuRect1;
	Rect menuRect2;
	int SelectedMenu;
	Rect screenRect;
	GUIStyle[] myStyle = new GUIStyle[2];
	
	// Use this for initialization
	void Start () {
		menuRect1 = new Rect(Screen.width * 0.3f, Screen.height * 0.4f, Screen.width * 0.4f, Screen.height * 0.1f);
		menuRect2 = new Rect(Screen.width * 0.3f, Screen.height * 0.5f, Screen.width * 0.4f, Screen.height * 0.1f);
		screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
	}

	void Awake () {
		canvas = GetComponent<Canvas>();
	}

	// Update is called once per frame
	void Update () {
		// Each frame Stats.shouldPause is true, the pause toggles and is marked as a touch pause,
		// which hides the OnGUI menu; the Pause button clears that mark.
		if(Stats.shouldPause) {
			touchPaused = true;
			paused = !paused;
		}

		if (Input.GetButtonDown("Pause")) {
			paused = !paused;
			touchPaused = false;
		}
		
		if(paused) {
			AudioListener.pause = true;
			Time.timeScale = 0;
		}
		
		if(!paused) {
			AudioListener.pause = false;
			Time.timeScale = 1;
		}

		if (!paused) return;

		// Input is read directly because GetButton stops updating while timeScale is 0.
		// SelectedMenu is clamped to 0 or 1 below, so a held direction cannot move past either
		// item.
		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetAxisRaw("D-Pad Up") > 0.5f) {
			SelectedMenu--;
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetAxisRaw("D-Pad Up") < -0.5f) {
			SelectedMenu++;
		}
		
		if (SelectedMenu < 0) SelectedMenu = 0;
		if (SelectedMenu > 1) SelectedMenu = 1;
		if (Input.GetButtonDown("Menu Select")) {
			if (SelectedMenu == 0) {
				Time.timeScale = 1;
				paused = false;
			}
			if (SelectedMenu == 1) {
				Stats.shouldResetGame = false;
				Time.timeScale = 1;
				paused = false;
				Stats.disableMenuselect = true;
				GetButton.DPadRight = false;
				Application.LoadLevel("MainMenu");
			}
		}
	}
	
	void OnGUI () {

		if (!paused) return;
		if (touchPaused) return;

		// The styles are rebuilt on every OnGUI call, so the yellow highlight follows
		// SelectedMenu.
		for(int cnt = 0; cnt < 2; cnt++) {
			myStyle[cnt] = new GUIStyle("button");
			myStyle[cnt].fontSize = (int) (Screen.height * 0.06);
			myStyle[cnt].normal.textColor = Color.white;
		}

		myStyle[SelectedMenu].normal.textColor = Color.yellow;

		GUI.Label(menuRect1, "Unpause", myStyle[0]);
		
		GUI.Label(menuRect2, "Main Menu", myStyle[1]);
	}
}
