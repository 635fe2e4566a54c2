using UnityEngine;

/// <summary>
/// Splash sequence. Shows image1, then image3, then image4, and loads the main menu once state
/// reaches 5. Any select or click skips it.
/// </summary>
public class SplashScript : MonoBehaviour {
	public Texture2D image1;
	public Texture2D image2;
	public Texture2D image3;
	public Texture2D image4;
	
	float dTime;
	Rect screenRect;
	Texture2D background;
	float timer; 
	Color color = Color.white;
	int state = 1;
	
	void Awake ()
	{
		screenRect = new Rect(0,0,Screen.width,Screen.height);
		background = image1;
		color.a = 0f;
		dTime = 3f;
	}
	
	void Update () {
		if (GetButton.MenuSelect || Input.GetMouseButtonDown(0))
		{
			Application.LoadLevel("MainMenu");
			GetButton.MenuSelect = false;
		}
		//state 1 : fade in, then out
		if (state == 1)
			DrawImage ();
		//transition, don't draw
		if ( state == 2)
		{
			state = 3;
		}
		//state 2: fade in, then out
		if (state == 3)
		{
			background = image3;
			DrawImage ();
		}
		
		if (state == 4)
		{
			// The last image stays up about 40 seconds instead of 3.
			dTime = 40;
			background = image4;
			DrawImage ();
		}
		//go to the main menu after fades are done
		if (state == 5)
		{
			Application.LoadLevel("MainMenu");
		}
	}
	
	/// <summary>
	/// Fade cycle with dTime 3: alpha rises over 0–1 s, holds until 4 s, falls until 5 s, and the
	/// state advances after 5.2 s.
	/// </summary>
	void DrawImage ()
	{
		if (timer <= dTime + 1 )
		{
			color.a = 1f;
		}
		if (timer < 1)
			color.a = timer;
		if (timer > dTime +1) 
			color.a = 1f - ( timer - dTime - 1);
		//advance state when done fading
		if (timer > dTime + 2.2f) 
		{
			timer = 0;
			state++;
		}
		timer += Time.deltaTime;
	}
	
	void OnGUI()
	{
		GUI.color = color;
		GUI.DrawTexture(screenRect, background);
	}
}
