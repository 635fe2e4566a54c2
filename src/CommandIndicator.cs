/*
 * Lights the command icon that is in force for the blue side each frame. If an outpost is within
 * 15 units of the ship, its order is used; otherwise the global order from CommandTracker is used.
 * Until SetBluePlayer supplies a ship, all four icons stay dimmed. The center icon swaps between
 * the global and local sprites only on frames where the mode changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandIndicator : MonoBehaviour {
	Image AttackBase;
	Image AttackGen;
	Image DefendBase;
	Image DefendGen;
	int order;
	Image centerIcon;

	bool IsGlobal = true;
	bool wasGlobal = true;
	Color clear;
	void Awake () {
		// White at 30% alpha, the dimmed look that Update gives every icon before lighting the
		// active one.
		clear = Color.white;
		clear.a = 0.3f;
		AttackBase = GameObject.Find ("HUDCanvas/AttackBaseIcon").GetComponent<Image> ();
		AttackGen = GameObject.Find ("HUDCanvas/AttackGenIcon").GetComponent<Image> ();
		DefendBase = GameObject.Find ("HUDCanvas/DefendBaseIcon").GetComponent<Image> ();
		DefendGen = GameObject.Find ("HUDCanvas/DefendGenIcon").GetComponent<Image> ();
		centerIcon = GetComponent<Image>();
	}

	public void SetBluePlayer(GameObject obj) {
		ship = obj;
	}
	
	GameObject ship;
	GameObject localOutpost;
	void Update () {
		// Every icon is dimmed first so only the one matching order is lit; for example, order 3
		// leaves only DefendBase at full white.
		AttackBase.color = clear;
		AttackGen.color = clear;
		DefendBase.color = clear;
		DefendGen.color = clear;

		IsGlobal = true;
		// With no ship the icons stay dimmed and wasGlobal keeps its old value, so the center
		// sprite is not touched.
		if (ship == null) {
			return;
		}
		// As in CommandTracker, the first blue outpost within 15 units is the local one, and a
		// neutral outpost only when no blue one is near.
		foreach (GameObject ourOutpost in GameObject.FindGameObjectsWithTag("BlueOutpost")) {
			if (IsGlobal && Vector3.Distance(ship.transform.position, ourOutpost.transform.position) < 15f) {
				IsGlobal = false;
				localOutpost = ourOutpost;
				order = ourOutpost.GetComponent<BlueOutpostScript>().GetOrder();
			}
		}
		foreach (GameObject neuOutpost in GameObject.FindGameObjectsWithTag("NeutralOutpost")) {
			if (IsGlobal && Vector3.Distance(ship.transform.position, neuOutpost.transform.position) < 15f) {
				IsGlobal = false;
				localOutpost = neuOutpost;
				order = neuOutpost.GetComponent<NeutralOutpostScript>().GetOrder();
			}
		}

		if (IsGlobal) {
			order = CommandTracker.GetBlueOrder();
			if (order == 1) AttackBase.color = Color.white;
			if (order == 2) AttackGen.color = Color.white;
			if (order == 3) DefendBase.color = Color.white;
			if (order == 4) DefendGen.color = Color.white;
		}

		if (!IsGlobal) {
				if (order == 1)
					AttackBase.color = Color.white;
				if (order == 2)
					AttackGen.color = Color.white;
				if (order == 3)
					DefendBase.color = Color.white;
				if (order == 4)
					DefendGen.color = Color.white;
		}

		// Both flags start true, so the sprite set on the Image stays until the ship first comes
		// near an outpost. After that, Resources.Load runs only on a change of mode.
		if (IsGlobal != wasGlobal) {
			if (IsGlobal) {
				centerIcon.sprite = Resources.Load<Sprite>("GlobalIcon2"); 
			} else {
				centerIcon.sprite = Resources.Load<Sprite>("LocalIcon2"); 
			}
		}
		wasGlobal = IsGlobal;
	}
}
