/*
 * Reads the inputs once per frame into static flags and axis values that other scripts read
 * instead of Input. Every flag is cleared and set again each frame, and keyboard movement
 * overrides the gamepad sticks. D-pad directions become one-frame pulses. While timeScale is 0
 * nothing updates, so the values from the last unpaused frame remain.
 */
using UnityEngine;

public class GetButton : MonoBehaviour {
	public static bool AHeld;
	public static bool XHeld;
	public static bool BHeld;
	public static bool YPushed;
	public static bool DPadRight;
	public static bool DPadLeft;
	public static bool DPadUp;
	public static bool DPadDown;
	bool lockDpadUp;
	bool lockDpadDown;
	bool lockDpadLeft;
	bool lockDpadRight;
	public static bool ShowOverview;
	
	public static bool BackButtonPushed;
	public static bool MenuLeft;
	public static bool MenuRight;
	public static bool MenuUp;
	public static bool MenuDown;
	public static bool MenuSelect;

	public static float LeftStickYAxis;
	public static float LeftStickXAxis;
	public static float RightStickYAxis;
	public static float RightStickXAxis;

	void Awake () {
		// Starting locked means a right D-pad or 2 key already held at wake-up sends nothing until
		// it is released.
		lockDpadRight = true;
	}

	void Update () {
		if (Time.timeScale == 0) return;

		// A direction that fired last frame becomes locked, so it fires for only one frame per
		// press.
		if (DPadUp) {
			lockDpadUp = true;
		}
		if (DPadDown) {
			lockDpadDown = true;
		}
		if (DPadLeft) {
			lockDpadLeft = true;
		}
		if (DPadRight) {
			lockDpadRight = true;
		}

		AHeld = false;	
		XHeld = false;
		BHeld = false;
		YPushed = false;
		DPadRight = false;
		DPadLeft = false;
		DPadUp = false;
		DPadDown = false;
		ShowOverview = false;
		
		BackButtonPushed = false;
		MenuLeft = false;
		MenuRight = false;
		MenuUp = false;
		MenuDown = false;
		MenuSelect = false;

		if (Input.GetButton ("Fire Guns")) {
			AHeld = true;
		}
		
		if (Input.GetButton ("Fire Missiles")) {
			XHeld = true;
		}

		if (Input.GetButton ("Turbo")) {
			BHeld = true;
		}
		
		if (Input.GetButtonDown ("Zoom")) {
			YPushed = true;
		}

		if (Input.GetAxis ("Overview (Gamepad)") > 0.5f) {
			ShowOverview = true;
		}

		if (Input.GetButton("Overview (keyboard)")) {
			ShowOverview = true;
		}

		if (Input.GetButtonDown ("Toggle View")) {
			BackButtonPushed = true;
		}
		
		if (Input.GetButtonDown ("Menu Left")) {
			MenuLeft = true;
		}
		
		if (Input.GetButtonDown ("Menu Right")) {
			MenuRight = true;
		}
		
		if (Input.GetButtonDown ("Menu Up")) {
			MenuUp = true;
		}
		
		if (Input.GetButtonDown ("Menu Down")) {
			MenuDown = true;
		}
		
		if (Input.GetButtonDown ("Menu Select")) {
			MenuSelect = true;
		}

		// The lock clears only on a frame when the direction is not pressed. For a press held
		// three frames this gives true, false, false; a release and a new press give true again.
		if (Input.GetKeyDown (KeyCode.Alpha2) || Input.GetAxisRaw("D-Pad Right") > 0.5f) {
			DPadRight = true;
		} else {
			lockDpadRight = false;
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha4) || Input.GetAxisRaw("D-Pad Right") < -0.5f) {
			DPadLeft = true;
		} else {
			lockDpadLeft = false;
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha1) || Input.GetAxisRaw("D-Pad Up") > 0.5f) {
			DPadUp = true;
		} else {
			lockDpadUp = false;
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha3) || Input.GetAxisRaw("D-Pad Up") < -0.5f) {
			DPadDown = true;
		} else {
			lockDpadDown = false;
		}

		if (lockDpadUp) DPadUp = false;
		if (lockDpadDown) DPadDown = false;
		if (lockDpadLeft) DPadLeft = false;
		if (lockDpadRight) DPadRight = false;
		
		LeftStickYAxis = Input.GetAxis ("Move (Gamepad)");
		LeftStickXAxis = Input.GetAxis ("Turn (Gamepad)");
		RightStickYAxis = Input.GetAxis ("Look Up/Down");
		RightStickXAxis = Input.GetAxis ("Look Left/Right");

		// Keyboard movement buttons override the stick. If both buttons of a pair are held, the
		// later check, Reverse or Left, wins.
		if (Input.GetButton("Forward (keyboard)")) {
			LeftStickYAxis = 1;
		}
		
		if (Input.GetButton("Reverse (keyboard)")) {
			LeftStickYAxis = -1;
		}

		
		if (Input.GetButton("Right (keyboard)")) {
			LeftStickXAxis = 1;
		}
		
		if (Input.GetButton("Left (keyboard)")) {
			LeftStickXAxis = -1;
		}
		
		// The triggers also act as the overview and turbo inputs.
		if (!ShowOverview && Input.GetAxisRaw ("Left Trigger") > 0.5f) {
			ShowOverview = true;	
		}

		if (!BHeld && Input.GetAxisRaw ("Right Trigger") > 0.5f) {
			BHeld = true;	
		}
	}
}
