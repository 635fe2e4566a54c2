using UnityEngine;

public class GameOverScript : MonoBehaviour {
	public Texture2D background;
	Rect screenRect;
	// Use this for initialization
	void Awake () {
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		Invoke ("GoToMainMenu", 10f);
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is cleared here so the same press is not seen again before GetButton resets it.
		if (GetButton.MenuSelect) {
			GetButton.MenuSelect = false;
			GoToMainMenu();
		}
	}

	void GoToMainMenu () {
		Application.LoadLevel("MainMenu");	
	}
	
	void OnGUI () {
		GUI.DrawTexture(screenRect, background);
	}
}
