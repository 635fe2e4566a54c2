/*
 * Switches between the main camera with its HUD and an overview map view. The map shows while
 * GetButton.ShowOverview, Stats.showMap, a dead blue player or a press on the map button is
 * active. The main camera then drops to depth -1, and the HUD, gamepad canvas, build meter and
 * super canvas are hidden.
 */
using UnityEngine;
using UnityEngine.UI; 

public class Cam2Script : MonoBehaviour {
	Camera cam1;
	Canvas hudCanvas;
	Canvas GamepadCanvas;
	BlueBaseScript BBS;
	BuildMeterScript BMS;
	SuperCanvasScript SCS;
	
	Button MapButton;
	Color pressedColor;
	bool MapButtonDown;
	bool pressed;
	bool prevPressed; 
	
	Rect MapButtonRect; 
	
	// Use this for initialization
	void Start () {
		cam1 = Camera.main;
		
		BBS = GameObject.FindGameObjectWithTag("BlueBase").GetComponent<BlueBaseScript>(); 
		hudCanvas = GameObject.FindGameObjectWithTag("HUD").GetComponent<Canvas>();
		BMS = GameObject.FindGameObjectWithTag("BuildMeter").GetComponent<BuildMeterScript>();	
		GamepadCanvas = GameObject.Find("GamepadCanvas").GetComponent<Canvas>(); 
		
		SCS = GameObject.Find("SuperCanvas").GetComponent<SuperCanvasScript>(); 
		
		MapButton = GameObject.Find("MapButton").GetComponent<Button>(); 
		pressedColor = MapButton.colors.pressedColor*MapButton.colors.colorMultiplier; 
		
		// The button region is the rightmost fifth of the screen, a tenth of its height, starting
		// a quarter of the way down from the top.
		MapButtonRect = new Rect(Screen.width*.8f,Screen.height*.25f,Screen.width*.2f,Screen.height*.1f); 
	}
	
	// For button on canvas to exit map
	void ExitMap() {
		MapButtonDown = false; 	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButton(0)) {
			// Mouse y is flipped so it matches the rectangle measured from the top of the screen.
			Vector3 inputPosition = new Vector3(Input.mousePosition.x,Screen.height-(Input.mousePosition.y)); 
			if(MapButtonRect.Contains(inputPosition)) {
				MapButtonDown = true; 
			}
			else {
				MapButtonDown = false; 
			}
		}
		else {
			MapButtonDown = false; 	
		}
		
		// A press is detected when the button's rendered colour equals its pressed colour; with
		// prevPressed, MapButtonDown is forced true on the frame pressed first becomes true.
		if(MapButton.GetComponentInParent<CanvasRenderer>().GetColor() == pressedColor) {
			pressed = true; 	
		}
		if(pressed && !prevPressed) {
			MapButtonDown = true; 	
		}
		
		prevPressed = pressed; 
		
		if(GetButton.ShowOverview || !BBS.GetBluePlayerAlive()|| Stats.showMap || MapButtonDown) {
			hudCanvas.enabled = false;
			GamepadCanvas.enabled = false; 
			BMS.Hide(); 
			SCS.DisableCanvas(); 
			cam1.depth = -1;
		}
		else {
			BMS.Show(); 
			hudCanvas.enabled = true;
			GamepadCanvas.enabled = true; 
			SCS.EnableCanvas(); 
			cam1.depth = 1; 
		}
	}
}
