/*
 * Missile orb that spins and bobs in place and refills a player jeep's missiles on contact, unless
 * the jeep already holds its maximum. Collecting disables the collider and mesh and removes the
 * orb from the TargetListManager missile list. Invoke restores both after 60 seconds.
 */
using UnityEngine;

public class PowerupScriptMissiles : MonoBehaviour {

	float respawnTime = 60;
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
		targetListManager.AddMissileOrb(gameObject);
	}

	void Start () {
		startHeight = transform.position.y;
	}

	void Update () {
		transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * 10f);
		transform.position = new Vector3(transform.position.x, startHeight + bounceHeight, transform.position.z);
		// The bob offset moves at 0.1 units per second and reverses above 0.25 and below 0.1.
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
			// A full missile count leaves the orb in place for the next jeep. Blue and red jeeps
			// expose the same count methods on different scripts.
			if (playerScript.GetMissileCount() == playerScript.GetMaxMissiles()){
				return;
			}
			playerScript.FillMissiles ();
			Dissappear();
			// Reappear runs 60 seconds later and re-adds the orb to the missile list.
			Invoke ("Reappear", respawnTime);
		}

		if (other.tag == "RedPlayer"){
			RedJeepFire playerScript = other.GetComponent<RedJeepFire>();
			if (playerScript.GetMissileCount() == playerScript.GetMaxMissiles()){
				return;
			}
			playerScript.FillMissiles();
			Dissappear();
			Invoke ("Reappear", respawnTime);
		}
	}

	void Dissappear(){
		col.enabled = false;
		rend.enabled = false;
		targetListManager.RemoveMissileOrb(gameObject);
	}
	void Reappear(){
		col.enabled = true;
		rend.enabled = true;
		targetListManager.AddMissileOrb(gameObject);
	}
}
