/*
 * Health orb that spins and bobs like the other pickups, and heals a player jeep that touches it
 * unless that jeep is already at maxHealth. Collecting disables the collider and mesh and drops
 * the orb from the TargetListManager health list. Invoke brings it back 60 seconds later.
 */
using UnityEngine;

public class PowerupScriptHealth : MonoBehaviour {

	float respawnTime = 60;
	float bounceHeight = 0f;
	float startHeight;
	float bounceDir = 0.1f;
	
	SphereCollider col;
	MeshRenderer rend;
	public AudioClip powerUpSound;

	TargetListManager targetListManager;
	
	void Awake(){
		col = GetComponent<SphereCollider>();
		rend = GetComponent<MeshRenderer>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddHealthOrb(gameObject);
	}
	
	void Start () {
		startHeight = transform.position.y;
	}
	
	void Update () {
		transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * 10f);
		transform.position = new Vector3(transform.position.x, startHeight + bounceHeight, transform.position.z);
		// bounceHeight rises at 0.1 units per second until above 0.25, then falls until below 0.1,
		// so the orb bobs between those heights.
		bounceHeight += Time.deltaTime * bounceDir;
		if (bounceHeight > 0.25){
			bounceDir = -0.1f;
		}else if (bounceHeight < 0.1f) {
			bounceDir = 0.1f;
		}
	}
	
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "BluePlayer") {
			HealthScript healthScript = other.GetComponent<HealthScript>();
			// Returning leaves the orb visible and listed, so a jeep at full health passes through
			// without using it. The test is exact equality of health and maxHealth.
			if (healthScript.health == healthScript.maxHealth){
				return;
			}
			AudioSource.PlayClipAtPoint (powerUpSound, transform.position, Stats.soundEffectsVolume * 0.8f);
			healthScript.Heal();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}

		if (other.tag == "RedPlayer"){
			HealthScript healthScript = other.GetComponent<HealthScript>();
			if (healthScript.health == healthScript.maxHealth){
				return;
			}
			// The red branch heals the same way but plays no sound.
			healthScript.Heal();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}
	}
	
	void Dissappear(){
		col.enabled = false;
		rend.enabled = false;
		// Taking the orb out of the health list while it is hidden keeps the list to orbs that can
		// be collected. Reappear adds it back.
		targetListManager.RemoveHealthOrb(gameObject);
	}
	void Reappear(){
		col.enabled = true;
		rend.enabled = true;
		targetListManager.AddHealthOrb(gameObject);
	}
}
