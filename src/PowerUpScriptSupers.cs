/*
 * Pickup orb that spins and bobs in place, and grants super blasters to a player jeep that touches
 * it. Collecting hides the orb and brings it back after respawnTime seconds. Awake registers it
 * with the TargetListManager on ScriptHolder. Hiding removes it from that list and reappearing
 * adds it back, so the list holds only orbs that can be collected.
 */
using UnityEngine;

public class PowerUpScriptSupers : MonoBehaviour {

	float respawnTime = 120;
	float bounceHeight = 0f;
	float startHeight;
	float bounceDir = 0.1f;

	SphereCollider col;
	MeshRenderer rend;
	public AudioClip powerUpSound;

	TargetListManager targetListManager;
	SuperCanvasScript SCS;

	void Awake(){
		col = GetComponent<SphereCollider>();
		rend = GetComponent<MeshRenderer>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddSuperOrb(gameObject);
		SCS = GameObject.Find("SuperCanvas").GetComponent<SuperCanvasScript>();
	}

	void Start () {
		startHeight = transform.position.y;
	}

	void Update () {
		// Spins about its own vertical axis at 10 degrees per second, then places it at
		// startHeight plus the current bob offset.
		transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * 10f);
		transform.position = new Vector3(transform.position.x, startHeight + bounceHeight, transform.position.z);
		bounceHeight += Time.deltaTime * bounceDir;
		// bounceHeight climbs at 0.1 units per second until it passes 0.25, then falls until it
		// drops below 0.1. After the first rise it swings between those heights, taking about 1.5
		// seconds each way.
		if (bounceHeight > 0.25){
			bounceDir = -0.1f;
		}else if (bounceHeight < 0.1f) {
			bounceDir = 0.1f;
		}
	}


	void OnTriggerEnter (Collider other) {
		if (other.tag == "BluePlayer") {
			BlueJeepScript playerScript = other.GetComponent<BlueJeepScript>();
			// Only the blue branch plays the pickup sound and starts the supers timer on
			// SuperCanvas.
			AudioSource.PlayClipAtPoint (powerUpSound, transform.position, Stats.soundEffectsVolume * 0.8f);
			playerScript.ActivateSuperBlasters();
			SCS.StartSupersTimer();
			Dissappear();
			// Invoke calls Reappear by name after 120 seconds, which restores the collider, mesh
			// and list entry.
			Invoke ("Reappear", respawnTime);
		}
		if (other.tag == "RedPlayer"){
			RedJeepFire playerScript = other.GetComponent<RedJeepFire>();			
			playerScript.ActivateSuperBlasters();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}
	}

	void Dissappear(){
		col.enabled = false;
		rend.enabled = false;
		targetListManager.RemoveSuperOrb(gameObject);
	}
	void Reappear(){
		col.enabled = true;
		rend.enabled = true;
		targetListManager.AddSuperOrb(gameObject);
	}
}
