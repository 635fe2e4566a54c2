/*
 * Drives the settings screen: five GUI rows (main menu, three volumes, erase save) chosen with
 * arrow keys or d-pad, plus clickable arrow areas beside the volume rows. Each volume is kept here
 * as a step from 0 to 10 and mirrored into Stats as step/10. Leaving for the main menu by row 0,
 * Escape or a click writes the three Stats volumes to PlayerPrefs. Row 4 loads the ResetGame
 * level. Update moves SelectedMenu and changes values, and OnGUI draws from them.
 */
using System;
using UnityEngine;

public class Options : MonoBehaviour
{
  /// <summary>
  /// Holds one style per row, indexed by SelectedMenu, which Update keeps within 0 to 4.
  /// </summary>
  GUIStyle[] myStyle = new GUIStyle[5];


	AudioClip clickSFX;
	

	Rect menuRect1;
	Rect menuRect2;
	Rect menuRect3;
	Rect menuRect4;
	Rect menuRect5;
	
	int SelectedMenu;

	float mVolume, sVolume, vVolume;

	void Start ()
	{
		arrowsLeft = Resources.Load <Texture2D> ("MenuAssets/arrowsleft");
		arrowsRight = Resources.Load <Texture2D> ("MenuAssets/arrowsright") ;

		// The arrow areas sit just left (20–30% of width) and right (70–80%) of the 30–70% row
		// rectangles, at the heights of the sound, music and voice rows. All positions are fixed
		// from the screen size at Start.
		left1 = new Rect(Screen.width*0.2f, Screen.height * .35f, Screen.width *.1f, Screen.height *.1f);
		right1 = new Rect(Screen.width*0.7f, Screen.height * .35f, Screen.width *.1f, Screen.height *.1f);

		left2 = new Rect(Screen.width*0.2f, Screen.height * .45f, Screen.width *.1f, Screen.height *.1f);
		right2 = new Rect(Screen.width*0.7f, Screen.height * .45f, Screen.width *.1f, Screen.height *.1f);

		left3 = new Rect(Screen.width*0.2f, Screen.height * .55f, Screen.width *.1f, Screen.height *.1f);
		right3 = new Rect(Screen.width*0.7f, Screen.height * .55f, Screen.width *.1f, Screen.height *.1f);

		clickSFX = (AudioClip) Resources.Load("Click");
		menuRect1 = new Rect(Screen.width*0.3f, Screen.height * .25f, Screen.width *.4f, Screen.height *.1f);
		menuRect2 = new Rect(Screen.width*0.3f, Screen.height * .35f, Screen.width *.4f, Screen.height *.1f);
		menuRect3 = new Rect(Screen.width*0.3f, Screen.height * .45f, Screen.width *.4f, Screen.height *.1f);
		menuRect4 = new Rect(Screen.width*0.3f, Screen.height * .55f, Screen.width *.4f, Screen.height *.1f);
		menuRect5 = new Rect(Screen.width*0.3f, Screen.height * .65f, Screen.width *.4f, Screen.height *.1f);

		// Stats holds values from 0 to 1, so 0.7 becomes step 7; the clamps bound stored values
		// that fall outside that range.
		mVolume = Stats.musicVolume*10;
		sVolume = Stats.soundEffectsVolume*10;
		vVolume = Stats.voiceVolume*10;
		sVolume = Mathf.Clamp(sVolume, 0f, 10f);
		mVolume = Mathf.Clamp(mVolume, 0f, 10f);
		vVolume = Mathf.Clamp(vVolume, 0f, 10f);

		background = Resources.Load<Texture2D>("MenuAssets/SettingsMenu");
		screenRect = new Rect(0, 0, Screen.width, Screen.height);
	}

	private Texture2D arrowsLeft; 
	private Texture2D arrowsRight;

	// This is for touch control
	Rect left1;
	Rect right1;
	Rect left2;
	Rect right2;
	Rect left3;
	Rect right3;

	private void AddTouchControls()
	{
		if (Input.GetMouseButtonDown(0))
		{

			// Input.mousePosition counts y from the bottom while GUI rectangles count from the
			// top, so y is flipped: on a 1000-pixel-high screen, a click at y 700 is tested as
			// 300.
			Vector3 touchloc = new Vector3(Input.mousePosition.x, Screen.height-Input.mousePosition.y);

			if (menuRect1.Contains (touchloc)) 
			{
				Application.LoadLevel("MainMenu");
				PlayerPrefs.SetFloat("soundVolume", Stats.soundEffectsVolume);
				PlayerPrefs.SetFloat("musicVolume", Stats.musicVolume);
				PlayerPrefs.SetFloat("voiceVolume", Stats.voiceVolume);

				GetButton.MenuSelect = false;
			}


			if (left1.Contains(touchloc)) {
				// Each touch step changes the level by 0.1: step 6 down to 5 sets the sound
				// effects volume to 0.5, and at 0 the clamp holds it at 0.
				sVolume--;
				sVolume = Mathf.Clamp(sVolume, 0f, 10f);
				Stats.soundEffectsVolume = sVolume/10;
				if(sVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}

			if (right1.Contains(touchloc)) {
				sVolume++;
				sVolume = Mathf.Clamp(sVolume, 0f, 10);
				Stats.soundEffectsVolume = sVolume/10;
				if(sVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}


			if (left2.Contains(touchloc)) {
				mVolume--;
				mVolume = Mathf.Clamp(mVolume, 0f, 10f);
				Stats.musicVolume = mVolume/10;
				if(mVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			
			if (right2.Contains(touchloc)) {
				mVolume++;
				mVolume = Mathf.Clamp(mVolume, 0f, 10);
				Stats.musicVolume = mVolume/10;
				if(mVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}

			if (left3.Contains(touchloc)) {
				vVolume--;
				vVolume = Mathf.Clamp(vVolume, 0f, 10f);
				Stats.voiceVolume = vVolume/10;
				if(vVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			
			if (right3.Contains(touchloc)) {
				vVolume++;
				vVolume = Mathf.Clamp(vVolume, 0f, 10f);
				Stats.voiceVolume = vVolume/10;
				if(vVolume <= 10f){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}

			if(menuRect5.Contains(touchloc))
			{
			    Application.LoadLevel("ResetGame");
			}
		}
	}
	
	void Update ()
	{
		AddTouchControls();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetFloat("soundVolume", Stats.soundEffectsVolume);
			PlayerPrefs.SetFloat("musicVolume", Stats.musicVolume);
			PlayerPrefs.SetFloat("voiceVolume", Stats.voiceVolume);
			Application.LoadLevel("MainMenu");
			
		}
		
		if (Input.GetKeyDown(KeyCode.UpArrow) || GetButton.DPadUp)
		{
			SelectedMenu--;
			// The click plays only when the move stays in range; the clamp below then pulls the
			// index back, so Down on row 4 gives 5, which is silently reset to 4.
			if(SelectedMenu >= 0)
			{
				GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
			}
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow) || GetButton.DPadDown)
		{
			SelectedMenu++;
			if(SelectedMenu <= 4)
			{
				GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
			}
		}
		
		
		if (SelectedMenu < 0) SelectedMenu = 0;
		if (SelectedMenu > 4) SelectedMenu = 4;
		
		if(GetButton.MenuSelect && SelectedMenu == 0)
		{
			Application.LoadLevel("MainMenu"); 
			PlayerPrefs.SetFloat("soundVolume", Stats.soundEffectsVolume);
			PlayerPrefs.SetFloat("musicVolume", Stats.musicVolume);
			PlayerPrefs.SetFloat("voiceVolume", Stats.voiceVolume);
			GetButton.MenuSelect = false;
		}
		
		
		if(SelectedMenu == 1){
			if(GetButton.DPadRight || GetButton.MenuRight) {
				sVolume++;
				// Stats changes only while the step is at most 10: at 10 a press gives 11, writes
				// nothing, plays no click, and the check below resets it to 10.
				if(sVolume <= 10){ Stats.soundEffectsVolume = sVolume/10; }
				if(sVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			if(GetButton.DPadLeft || GetButton.MenuLeft) {
				// At 0 a press gives -1, leaves Stats at 0, and the check below restores 0.
				sVolume--;
				if(sVolume >= 0){ Stats.soundEffectsVolume = sVolume/10; }
				GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
			}
			if(sVolume > 10){sVolume = 10;}
			if(sVolume < 0){sVolume = 0;}
		}
		
		
		if(SelectedMenu == 2){
			if(GetButton.DPadRight || GetButton.MenuRight) {
				mVolume++;
				// Stats is written only within 0 to 10 steps, so a step past either end keeps 1 or 0.
				if(mVolume <= 10){ Stats.musicVolume = mVolume/10; }
				if(mVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			if(GetButton.DPadLeft || GetButton.MenuLeft) {
				mVolume--;
				if(mVolume >= 0){ Stats.musicVolume = mVolume/10; }
				if(mVolume >= 0){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			if(mVolume > 10){mVolume = 10;}
			if(mVolume < 0){mVolume = 0;}
		}

		if(SelectedMenu == 3){
			if(GetButton.DPadRight || GetButton.MenuRight) {
				vVolume++;
				if(vVolume <= 10){ Stats.voiceVolume = vVolume/10; }
				if(vVolume <= 10){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			if(GetButton.DPadLeft || GetButton.MenuLeft) {
				vVolume--;
				if(vVolume >= 0){ Stats.voiceVolume = vVolume/10; }
				if(vVolume >= 0){
					GetComponent<AudioSource>().PlayOneShot(clickSFX, Stats.soundEffectsVolume); 
				}
			}
			if(vVolume > 10){vVolume = 10;}
			if(vVolume < 0){vVolume = 0;}
		}

		if(SelectedMenu == 4) { 
			if(GetButton.MenuSelect)
			{
				Application.LoadLevel("ResetGame");
			}
		}
	}
	
	Rect screenRect;
	Texture2D background;
  void OnGUI (){
    GUI.DrawTexture(screenRect, background);

    for (int i = 0; i < 5; i++)
    {
      myStyle[i] = new GUIStyle ("button");
      // The font size is 6% of screen height, truncated, so a 1080-pixel screen gives 64.
      myStyle[i].fontSize = (int) (Screen.height * 0.06);
      myStyle[i].normal.textColor = Color.white;
    }

    // The styles are rebuilt on every call, so only the currently selected row is yellow.
    myStyle[SelectedMenu].normal.textColor = Color.yellow;


    GUI.Label(menuRect1, "Main Menu",myStyle[0]);
    GUI.Label(menuRect2, "Sound Volume: < "+sVolume.ToString()+" >", myStyle[1]);
    GUI.Label(menuRect3, "Music Volume: < "+mVolume.ToString()+" >", myStyle[2]);
    GUI.Label(menuRect4, "Voice Volume: < "+vVolume.ToString()+" >", myStyle[3]);
    GUI.Label(menuRect5, "Erase Game Save", myStyle[4]);

    // The arrows are drawn only on touch-capable devices, but AddTouchControls tests their areas
    // on every click either way.
    if(Stats.supportsTouch) { 
      GUI.DrawTexture(left1, arrowsLeft);
      GUI.DrawTexture(right1, arrowsRight);
      GUI.DrawTexture(left2, arrowsLeft);
      GUI.DrawTexture(right2, arrowsRight);
      GUI.DrawTexture(left3, arrowsLeft);
      GUI.DrawTexture(right3, arrowsRight);
    }
  }
}
