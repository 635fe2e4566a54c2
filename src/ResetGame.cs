/*
 * Shows an "Erase all data?" confirmation screen with Yes and No labels over a background texture.
 * A choice can be made by mouse or touch, by the arrow keys, or by the D-pad and select button
 * from GetButton. Update moves SelectedMenu and clamps it to 1..2, and OnGUI uses it as an index
 * into myStyle to colour the highlighted label yellow. Choosing Yes sets Stats.shouldResetGame,
 * wipes all PlayerPrefs and loads MainMenu; choosing No or pressing Escape loads Settings.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour {
	//used in GUI screen switching
	int SelectedMenu = 2;
	GUIStyle[] myStyle = new GUIStyle[3];
	Rect menuRect1;
	Rect menuRect2;
	Rect menuRect3;
	
	// sound fx
	AudioClip clickSFX;
	
	private Texture2D background;
	private Rect screenRect;

	// Use this for initialization
	void Start () {
		clickSFX = (AudioClip) Resources.Load ("Click");
		menuRect1 = new Rect( Screen.width*0.3f, Screen.height*0.35f, Screen.width*0.4f, Screen.height*0.1f);
		menuRect2 = new Rect( Screen.width*0.3f, Screen.height*0.45f, Screen.width*0.4f, Screen.height*0.1f);
		menuRect3 = new Rect( Screen.width*0.3f, Screen.height*0.55f, Screen.width*0.4f, Screen.height*0.1f);
		background = (Texture2D)Resources.Load("MenuAssets/SettingsMenu");
		screenRect = new Rect(0,0,Screen.width,Screen.height);
	}
	
	void AddTouchControls ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Input.mousePosition has its origin at the bottom left, while GUI Rects measure from
			// the top, so y is flipped before the rects are tested.
			Vector3 mousePosNow = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (menuRect2.Contains(mousePosNow))
			{
				Stats.shouldResetGame = true;
				PlayerPrefs.DeleteAll();
				Application.LoadLevel("MainMenu");
			}
			if (menuRect3.Contains(mousePosNow))
			{
				Application.LoadLevel("Settings");
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		AddTouchControls ();
		
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.LoadLevel ("Settings");
		}
				
		//menu select
		if ( Input.GetKeyDown (KeyCode.UpArrow) || (GetButton.DPadUp == true ) ) 
		{	
			// The click plays only when the move stays in range. For example, from 1, Up gives 0,
			// no sound plays, and the clamp below puts it back to 1.
			SelectedMenu--;
			if (SelectedMenu >= 1 )
				GetComponent<AudioSource> ().PlayOneShot(clickSFX, Stats.soundEffectsVolume);
		}
		if ( Input.GetKeyDown (KeyCode.DownArrow) || (GetButton.DPadDown == true ) )
		{
			SelectedMenu++;	
			if (SelectedMenu <= 2 )
				GetComponent<AudioSource> ().PlayOneShot(clickSFX, Stats.soundEffectsVolume);
		}
		//clamp it
		if (SelectedMenu < 1 ) 
			SelectedMenu = 1;
		if (SelectedMenu > 2 ) 
			SelectedMenu = 2;	
		
		
		if (GetButton.MenuSelect == true)
		{
			if (SelectedMenu == 2)
			{	
				
				Application.LoadLevel("Settings");
			}

			if (SelectedMenu == 1)
			{
				Stats.shouldResetGame = true;
				PlayerPrefs.DeleteAll();
				Application.LoadLevel("MainMenu");
			}
		}
	}
	
	void OnGUI()
	{	
		GUI.DrawTexture(screenRect, background);
	
		//create styles
		for ( var i=0; i<3; i++)
		{	myStyle[i] = new GUIStyle("button");
			// The styles are rebuilt on every OnGUI call, so the entry that was yellow last time
			// is white again before the current one is recoloured. Font size follows screen
			// height: at 1080 pixels it is (int)64.8 = 64.
			myStyle[i].fontSize = (int)(Screen.height*0.06);
			myStyle[i].normal.textColor = Color.white;
		}
		//set selected menu color
		myStyle[SelectedMenu].normal.textColor = Color.yellow;
	


		
		GUI.Label(menuRect1, "Erase all data?", myStyle[0]);
		GUI.Label(menuRect2, "Yes", myStyle[1]);
		GUI.Label(menuRect3, "No", myStyle[2]);
	}
}
