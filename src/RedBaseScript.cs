/*
 * Red base that swaps through damage meshes as its health falls, triggers the win when health
 * reaches zero, respawns the red player jeep and moves its shield. Each Update checks only the
 * current damageStage, so stages advance at most one per frame. RedGenScript calls LowerShield and
 * RaiseShield. SetPlayerDead queues a new jeep ten seconds later.
 */
using UnityEngine;

public class RedBaseScript : MonoBehaviour {

	AudioSource audioSource;
	Transform Shield;

	public bool mapHasShields = true;

	Vector3 spawnLoc;
	GameObject RedTank;
	Vector3 spawnRot;

	bool spawnInProgress = false;
	bool PlayerAlive = false;

	MeshCollider mainCol;
	MeshCollider dmgLevel3Col;
	MeshCollider dmgLevel2Col;
	MeshCollider dmgLevel1Col;

	MeshRenderer mainMesh;
	MeshRenderer dmgLevel3Mesh;
	MeshRenderer dmgLevel2Mesh;
	MeshRenderer dmgLevel1Mesh;

	MeshExploder mainMeshExploder;

	HealthScript healthScript;
	int damageStage = 4;

	EndGameScript endGameScript;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
		healthScript = GetComponent<HealthScript>();
		mainMeshExploder = GetComponent<MeshExploder>();
		mainCol = GetComponent<MeshCollider>();
		dmgLevel3Col = transform.Find("DamageStage3").GetComponent<MeshCollider>();
		dmgLevel2Col = transform.Find("DamageStage2").GetComponent<MeshCollider>();
		dmgLevel1Col = transform.Find("DamageStage1").GetComponent<MeshCollider>();
		mainMesh = GetComponent<MeshRenderer>();
		dmgLevel3Mesh = transform.Find ("DamageStage3").GetComponent<MeshRenderer>();
		dmgLevel2Mesh = transform.Find ("DamageStage2").GetComponent<MeshRenderer>();
		dmgLevel1Mesh = transform.Find ("DamageStage1").GetComponent<MeshRenderer>();
		endGameScript = GameObject.Find("ScriptHolder").GetComponent<EndGameScript>();

	}

	void Start () {
		Shield = transform.Find("RedShield");
		// The spawn point lies 20 units along the base's negative right axis, and the jeep prefab
		// is loaded from Resources by name.
		spawnLoc = transform.position + transform.right * -20;
		RedTank = Resources.Load<GameObject>("RedJeep");
		spawnRot = new Vector3(transform.rotation.x - 270, transform.rotation.y, transform.rotation.z);
	}

	void Update () {
		switch(damageStage){
		case 4:
			// Thresholds are fractions of max health. With a max of 300, stage 3 starts below 200,
			// stage 2 below 100 and stage 1 at 0 or less. A hit from full to zero in one frame
			// still walks through each case on three successive frames, playing each explosion.
			if (healthScript.GetHealth() < healthScript.GetMaxHealth() * 2f / 3f){
				audioSource.volume = Stats.soundEffectsVolume;
				audioSource.Play();
				mainMeshExploder.Explode();
				mainMesh.enabled = false;
				mainCol.enabled = false;
				dmgLevel3Col.enabled = true;
				dmgLevel3Mesh.enabled = true;
				damageStage = 3;
			}
			break;
			//end of case 4
		case 3:
			if (healthScript.GetHealth() < healthScript.GetMaxHealth() / 3f){
				audioSource.volume = Stats.soundEffectsVolume;
				audioSource.Play();
				VoiceManager.Say(8);
				mainMeshExploder.Explode();
				dmgLevel3Col.enabled = false;
				dmgLevel3Mesh.enabled = false;
				dmgLevel2Col.enabled = true;
				dmgLevel2Mesh.enabled = true;
				damageStage = 2;
			}

			break;
			//end of case 3
		case 2:
			if (healthScript.GetHealth() <= 0f){
				mainMeshExploder.Explode();
				dmgLevel2Col.enabled = false;
				dmgLevel2Mesh.enabled = false;
				dmgLevel1Col.enabled = true;
				dmgLevel1Mesh.enabled = true;
				damageStage = 1;
				// Stage 1 has no work, so Win is reached only once, on the frame the stage drops
				// from 2.
				endGameScript.Win();
			}
			break;
		case 1:
			//game over
			break;
		}
	}

	public void SetPlayerDead(){
		PlayerAlive = false;
		QueTank();
	}

	void QueTank(){
		// spawnInProgress stops repeated death reports from queuing more than one spawn.
		// SpawnRedTank clears it when the jeep appears.
		if (!spawnInProgress){
			Invoke ("SpawnRedTank", 10);
			spawnInProgress = true;
		}

	}

	public void SpawnRedTank(){
		GameObject RTInstance;
		RTInstance = (GameObject) Instantiate (RedTank, spawnLoc, transform.rotation);
		// The jeep gets the base's rotation, then the offset built in Start, then a further -90
		// degree yaw.
		RTInstance.transform.Rotate(spawnRot);
		RTInstance.transform.Rotate(new Vector3(0, -90, 0));
			
		RTInstance.GetComponent<HealthScript>().SetUniqueID(transform.position);
		spawnInProgress = false;
	}

	public void LowerShield(){
		if (mapHasShields){
			VoiceManager.Say(12);
		}
		// The shield is moved 200 units below the base rather than disabled, and RaiseShield puts
		// it back at the base position. The lowering voice line plays only when mapHasShields,
		// while raising always speaks.
		Shield.position = transform.position + Vector3.down * 200;	
	}

	public void RaiseShield(){
		VoiceManager.Say(11);
		Shield.position = transform.position;
	}

}
