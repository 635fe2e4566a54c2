/*
 * Turbo orb that spins and bobs in place and refills a player jeep's turbo on contact. Collecting
 * disables the collider and mesh and removes the orb from the TargetListManager turbo list. Invoke
 * restores both after 45 seconds, the shortest respawn of the pickups.
 */
using UnityEngine;

public class PowerupScriptTurbo : MonoBehaviour {

	float respawnTime = 45;
	float bounceHeight = 0f;
	float startHeight;
	float bounceDir = 0.1f;

	SphereCollider col;
	MeshRenderer rend;

	TargetListManager targetListManager;

	void Awake(){
		col = GetComponent<SphereCollider>();
		rend = GetComponent<MeshRenderer>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddTurboOrb(gameObject);
	}

	void Start () {
		startHeight = transform.position.y;
	}

	void Update () {
		transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * 10f);
		transform.position = new Vector3(transform.position.x, startHeight + bounceHeight, transform.position.z);
		// The height offset moves 0.1 units per second and reverses above 0.25 and below 0.1.
		bounceHeight += Time.deltaTime * bounceDir;
		if (bounceHeight > 0.25){
			bounceDir = -0.1f;
		}else if (bounceHeight < 0.1f) {
			bounceDir = 0.1f;
		}
	}


	void OnTriggerEnter (Collider other) {
		if (other.tag == "BluePlayer") {
			BlueJeepScript playerScript = other.GetComponent<BlueJeepScript>();
			// For the blue jeep, a full turbo gauge leaves the orb in place.
			if (playerScript.GetTurbo() == playerScript.GetMaxTurbo()){
				return;
			}
			playerScript.FillTurbo ();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}

		if (other.tag == "RedPlayer"){
			// The red branch fills turbo through the UseTurbo component and has no full-gauge
			// test, so it always collects the orb.
			UseTurbo playerScript = other.GetComponent<UseTurbo>();
			playerScript.FillTurbo();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}
	}

	void Dissappear(){
		col.enabled = false;
		rend.enabled = false;
		targetListManager.RemoveTurboOrb(gameObject);
	}
	void Reappear(){
		col.enabled = true;
		rend.enabled = true;
		targetListManager.AddTurboOrb(gameObject);
	}
}
