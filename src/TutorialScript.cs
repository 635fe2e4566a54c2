using UnityEngine;

public class TutorialScript : MonoBehaviour {
	
	/// <summary>
	/// This is static so the value survives scene loads. Set it before loading this scene.
	/// </summary>
	public static int tutNumber;
	private Texture2D background;
	private Rect screenRect;

	// AWAKE

	void Awake() {

		// The rect is sized once here, so a later change of resolution is not picked up.
		screenRect = new Rect(0, 0, Screen.width, Screen.height);

		background = Resources.Load <Texture2D>("MenuAssets/tut1");

		if (tutNumber == 2) 
		{
			background = Resources.Load <Texture2D>("MenuAssets/tut2");
		}
		if (tutNumber == 3) 
		{
			background = Resources.Load <Texture2D>("MenuAssets/tut3");

			if (Stats.supportsTouch) 
			{
				background = Resources.Load <Texture2D>("MenuAssets/tut6");
			}
		}
		if (tutNumber == 4) 
		{
			background = Resources.Load <Texture2D>("MenuAssets/tut4");
		}
		if (tutNumber == 5) 
		{
			background = Resources.Load <Texture2D>("MenuAssets/tut5");
		}
		
		// These checks cascade, so the last true one wins. For example, 12 shows EnemyWarning5 and
		// 20 shows EnemyWarning15.
		if (tutNumber > 5)
		{
			background = Resources.Load <Texture2D>("MenuAssets/PerkMessage");
		}

		if (tutNumber > 9)
		{
			background = Resources.Load <Texture2D>("MenuAssets/EnemyWarning5");
		}

		if (tutNumber > 13)
		{
			background = Resources.Load <Texture2D>("MenuAssets/EnemyWarning10");
		}

		if (tutNumber > 17)
		{
			background = Resources.Load <Texture2D>("MenuAssets/EnemyWarning15");
		}
	}

	// UPDATE

	void Update() {

		if (GetButton.MenuSelect || Input.GetMouseButtonDown(0)) 
		{

			// The loading image is shown while the next level loads. A number with no case below
			// keeps this image and loads nothing.
			background = Resources.Load <Texture2D>("MenuAssets/loading");
			
			switch (tutNumber) {
			case (1): // click to go from first slide to second
			{
				// The first slide leads to a second slide, and tutNumber becomes 100 so the next
				// click returns to Intro.
				background = Resources.Load <Texture2D>("MenuAssets/tut100");
				tutNumber = 100;
				break;
			}
			case (2): // move to Map9
			{
				Application.LoadLevel("Map9");
				break;
			}
			case (3): // move to Map3
			{
				Application.LoadLevel("Map3");
				break;
			}
			case (4): // move to Map7
			{
				Application.LoadLevel("Map7");
				break;
			}
			case (5): // move to Map1
			{
				Application.LoadLevel("Map1");
				break;
			}
			case (6): // move to Map2
			{
				Application.LoadLevel("Map2");
				break;
			}
			case (7): // move to Map10
			{
				Application.LoadLevel("Map10");
				break;
			}
			case (8): // move to Map6
			{
				Application.LoadLevel("Map6");
				break;
			}
			case (9): // move to Map8
			{
				Application.LoadLevel("Map8");
				break;
			}
			case (10): // move to Map15
			{
				Application.LoadLevel("Map15");
				break;
			}
			case (11): // move to Map11
			{
				Application.LoadLevel("Map11");
				break;
			}
			case (12): // move to Map16
			{
				Application.LoadLevel("Map16");
				break;
			}
			case (13): // move to Map12
			{
				Application.LoadLevel("Map12");
				break;
			}
			case (14): // move to Map17
			{
				Application.LoadLevel("Map17");
				break;
			}
			case (15): // move to Map4
			{
				Application.LoadLevel("Map4");
				break;
			}
			case (16): // move to Map13
			{
				Application.LoadLevel("Map13");
				break;
			}
			case (17): // move to Map14
			{
				Application.LoadLevel("Map14");
				break;
			}
			case (18): // move to Map5
			{
				Application.LoadLevel("Map5");
				break;
			}
			case (100): //move from certain slides to the main menu
			{
				Application.LoadLevel("Intro");
				break;
			}
			
			}
		}
	}

	void OnGUI() {

		GUI.DrawTexture(screenRect, background);

	}
}
