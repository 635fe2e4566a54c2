/*
 * Holds the blue and red team orders and pushes each new order out to units and outposts. Awake
 * caches the positions of both bases and both generators in static fields and resets the blue
 * order. Those statics keep values from the previous scene until this Awake runs again. Blue
 * orders come from GetButton's D-pad flags or the four public methods. Each blue order is either
 * local, sent to one outpost near the blue player, or global, sent to every blue unit and outpost.
 * For blue, codes are 1 attack base, 2 attack generator, 3 defend base and 4 defend generator.
 * CommandIndicator reads the global code through GetBlueOrder.
 */
using UnityEngine;

public class CommandTracker : MonoBehaviour {
	Camera mainCam;

	public bool noShields = false;
	static Vector3 redBaseLoc;
	static Vector3 redGenLoc;
	static Vector3 blueBaseLoc;
	static Vector3 blueGenLoc;
	static Vector3 mainTargetRed;
	static Vector3 mainTargetBlue;

	bool lock1;
	bool lock2;
	bool lock3;
	bool lock4;
	static int blueOrder = 1;

	void Awake () {
		mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		
		redBaseLoc = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
		redGenLoc = GameObject.FindGameObjectWithTag("EnemyGen").transform.position;
		blueBaseLoc = GameObject.FindGameObjectWithTag("BlueBase").transform.position;
		blueGenLoc = GameObject.FindGameObjectWithTag("BlueGen").transform.position;
		
		// Each side starts aimed at the other side's base, which matches order code 1.
		mainTargetBlue = redBaseLoc;
		mainTargetRed = blueBaseLoc;
		// blueOrder is static and would otherwise carry over from the previous scene.
		blueOrder = 1;
	}

	public static Vector3 GetBlueGenPos () {
		return blueGenLoc;
	}

	public static Vector3 GetRedGenPos () {
		return redGenLoc;
	}
	
	public void DefendGen () {
		SetBlueTarget(4);
	}
	
	public void DefendBase () {
		SetBlueTarget(3);
	}
	
	public void AttackBase () {
		SetBlueTarget(1);
	}
	
	public void AttackGen () {
		SetBlueTarget(2);
	}
	
	// Update is called once per frame
	void Update () {
		if (mainCam == null) return;
		if (mainCam.depth == -1) return;
		if (noShields) return;

		// Each lock makes a held D-pad direction send one order: it is set after the first order
		// and cleared only once the flag goes false.
		if (GetButton.DPadUp) {
			if (!lock1) {
				SetBlueTarget(1);
				lock1 = true;
			}
		} else {
			lock1 = false;
		}

		if (GetButton.DPadRight) {
			if (!lock2) {
				SetBlueTarget(2);
				lock2 = true;
			}
		} else {
			lock2 = false;
		}

		if (GetButton.DPadDown) {
			if (!lock3) {
				SetBlueTarget(3);
				lock3 = true;
			}
		} else {
			lock3 = false;
		}

		if (GetButton.DPadLeft) {
			if (!lock4) {
				SetBlueTarget(4);
				lock4 = true;
			}
		} else {
			lock4 = false;
		}
	}

	/// <summary>
	/// Codes mirror the blue ones from red's side: 1 and 2 attack the blue base and generator, 3
	/// and 4 defend the red base and generator. Any other value changes nothing.
	/// </summary>
	public void SetRedTarget (int x) {
		switch (x) {
		case 1:
			mainTargetRed = blueBaseLoc;
			UpdateRedTroops();
			break;
		case 2:
			mainTargetRed = blueGenLoc;
			UpdateRedTroops();
			break;
		case 3:
			mainTargetRed = redBaseLoc;
			UpdateRedTroops();
			break;
		case 4:
			mainTargetRed = redGenLoc;
			UpdateRedTroops();
			break;
		}
	}

	/// <summary>
	/// A local order applies only when touch is not supported and a BluePlayer exists. The first
	/// blue outpost within 15 units takes the order, or else the first neutral one, and the method
	/// returns without changing the global target. Local and global orders play different voice
	/// clip indices. Example: x = 2 with the player 10 units from a blue outpost sends that
	/// outpost's units to the red generator and sets its order to 2.
	/// </summary>
	public void SetBlueTarget (int x) {
		bool isLocal = false;
		GameObject myPlayer = GameObject.FindGameObjectWithTag("BluePlayer");
		if (!Stats.supportsTouch) {
			if (myPlayer != null) {
				foreach (GameObject ourOutpost in GameObject.FindGameObjectsWithTag("BlueOutpost")) {
					if (Vector3.Distance(myPlayer.transform.position, ourOutpost.transform.position) < 15f) {
						isLocal = true;
						switch (x) {
						case 1:
							VoiceManager.Say(17);
							ourOutpost.GetComponent<BlueOutpostScript>().SetUnitDest(redBaseLoc);
							ourOutpost.GetComponent<BlueOutpostScript>().SetOrder(1);
							return;
						case 2:
							VoiceManager.Say(18);
							ourOutpost.GetComponent<BlueOutpostScript>().SetUnitDest(redGenLoc);
							ourOutpost.GetComponent<BlueOutpostScript>().SetOrder(2);
							return;
						case 3:
							VoiceManager.Say(19);
							ourOutpost.GetComponent<BlueOutpostScript>().SetUnitDest(blueBaseLoc);
							ourOutpost.GetComponent<BlueOutpostScript>().SetOrder(3);
							return;
						case 4:
							VoiceManager.Say(20);
							ourOutpost.GetComponent<BlueOutpostScript>().SetUnitDest(blueGenLoc);
							ourOutpost.GetComponent<BlueOutpostScript>().SetOrder(4);
							return;
						}
					}
				}
				foreach (GameObject ourOutpost in GameObject.FindGameObjectsWithTag("NeutralOutpost")) {
					if (Vector3.Distance(myPlayer.transform.position, ourOutpost.transform.position) < 15f) {
						isLocal = true;
						switch (x) {
						case 1:
							VoiceManager.Say(17);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(redBaseLoc);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetOrder(1);
							return;
						case 2:
							VoiceManager.Say(18);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(redGenLoc);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetOrder(2);
							return;
						case 3:
							VoiceManager.Say(19);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(blueBaseLoc);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetOrder(3);
							return;
						case 4:
							VoiceManager.Say(20);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(blueGenLoc);
							ourOutpost.GetComponent<NeutralOutpostScript>().SetOrder(4);
							return;
						}
					}
				}
			}
			// isLocal can be true here only when x is outside 1 to 4, because every matching case
			// returned above; such a code changes nothing.
			if (isLocal) return;
		}
		// The global target and blueOrder change together, so GetBlueOrder agrees with where the
		// units are sent.
		switch (x) {
		case 1:
			VoiceManager.Say(13);
			mainTargetBlue = redBaseLoc;
			blueOrder = 1;
			UpdateBlueTroops();
			break;
		case 2:
			VoiceManager.Say(14);
			mainTargetBlue = redGenLoc;
			blueOrder = 2;
			UpdateBlueTroops();
			break;
		case 3:
			VoiceManager.Say(15);
			mainTargetBlue = blueBaseLoc;
			blueOrder = 3;
			UpdateBlueTroops();
			break;
		case 4:
			VoiceManager.Say(16);
			mainTargetBlue = blueGenLoc;
			blueOrder = 4;
			UpdateBlueTroops();
			break;
		}
	}

	public static int GetBlueOrder() {
		return blueOrder;
	}

	public static Vector3 GetMainTargetBlue() {
		return mainTargetBlue;
	}

	public static Vector3 GetMainTargetRed() {
		return mainTargetRed;
	}

	/// <summary>
	/// A global order overwrites every outpost's local order, blue and neutral alike, as well as
	/// every BlueAI destination.
	/// </summary>
	void UpdateBlueTroops() {
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("BlueAI")) {
			obj.GetComponent<MoveBlueAI>().SetDestination(mainTargetBlue);	
		}

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NeutralOutpost")) {
			obj.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(mainTargetBlue);	
			obj.GetComponent<NeutralOutpostScript>().SetOrder(blueOrder);
		}

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("BlueOutpost")) {
			obj.GetComponent<BlueOutpostScript>().SetUnitDest(mainTargetBlue);	
			obj.GetComponent<BlueOutpostScript>().SetOrder(blueOrder);
		}
	}

	/// <summary>
	/// Neutral outposts get only a red destination here; no order number is set for red.
	/// </summary>
	void UpdateRedTroops () {
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Enemy")) {
			obj.GetComponent<MoveRedAI>().SetDestination(mainTargetRed);	
		}
		
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NeutralOutpost")) {
			obj.GetComponent<NeutralOutpostScript>().SetRedUnitDest(mainTargetRed);	
		}
		
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("EnemyOutpost")) {
			obj.GetComponent<RedOutpostScript>().SetUnitDest(mainTargetRed);	
		}
	}
}
