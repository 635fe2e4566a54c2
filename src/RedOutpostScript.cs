/*
 * Runs a red outpost that builds up through three stages and turns into a neutral outpost when
 * knocked below stage one. Each frame, IncrementStages advances the build while only the red ship
 * is near, and Update shows progress on the PostSliderScript. SetStage swaps meshes, colliders,
 * turret scripts and enemy spawning to match the stage, and DecrementStages, called from outside,
 * steps it down. FindShips refreshes the cached ship transforms once a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedOutpostScript : MonoBehaviour {
	
	private TargetListManager targetListManager;

	private HealthScript healthScript;

	private int stage = 1; //Starts at 1

	private SpawnRedAI spawnScript;

	private PostSliderScript PSS;
	private float RedCount;
	private Transform BlueShip;
	private Transform RedShip;
	private Transform Stage2;
	private Transform Stage3;
	private MeshCollider Stage1Mesh;
	private MeshCollider Stage3Mesh;
	private Vector3 UnitDest;
	private bool RedPresent;
	private List<Transform> Turrets;
	private MeshExploder meshExploder2;

	void Awake () {
		PSS = GetComponentInChildren<PostSliderScript>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddRedOutpost(gameObject);
		Turrets = new List<Transform>();
	}
	
	void Start () {
		InvokeRepeating("FindShips", 1f, 1f);
		Stage2 = transform.Find("Stage2");
		Stage3 = transform.Find("Stage3");
		Stage1Mesh = GetComponent<MeshCollider>();
		Stage3Mesh = Stage3.GetComponent<MeshCollider>();
		healthScript = GetComponent<HealthScript>();
		spawnScript = GetComponent<SpawnRedAI>();
		// Defaults only while still zero, so a destination set through SetUnitDest before Start is
		// kept.
		if (UnitDest == Vector3.zero) {UnitDest = CommandTracker.GetMainTargetRed();}
		meshExploder2 = Stage2.GetComponent<MeshExploder>();
	}

	public void SetTurretList (List<Transform> list) {
		Turrets = list;
	}
	
	void Update () {
		IncrementStages();
		if (RedPresent) {
			// Fill blends finished stages with current progress: at stage 1 with RedCount at half
			// of build time T, it is (0.5T + T) / 3T = 0.5.
			PSS.SetFill((RedCount + stage * Stats.redOutpostBuildTime) / (Stats.redOutpostBuildTime * 3f));
			
				} else {
			PSS.SetFill(stage / 3f);
		}
	}

	public void SetUnitDest (Vector3 pos) {
		UnitDest = pos;
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag("Enemy")) {
			//Find units sent to this outpost originally. Stops ones from other outposts changing direction.
			if (unit.GetComponent<HealthScript>().GetUniqueID() == transform.position) {
				unit.GetComponent<MoveRedAI>().SetDestination(pos);
			}
		}
	}

	public Vector3 GetUnitDest () {
		return UnitDest;
	}

	
	public void DecrementStages () {
		stage--;
		// At zero, a turretless neutral outpost replaces this one at the same spot. The turrets
		// are reparented to it first, since destroying this object would also destroy its
		// children.
		if (stage == 0) {
			VoiceManager.Say(4);
			GameObject outpost = (GameObject)Instantiate(Resources.Load<GameObject>("NeutralOutpostTurretless"), transform.position, transform.rotation);
			outpost.GetComponent<NeutralOutpostScript>().SetRedUnitDest(UnitDest);
			outpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(CommandTracker.GetMainTargetBlue());
			targetListManager.RemoveRedOutpost(gameObject);
			foreach (Transform t in Turrets) {
				t.parent = outpost.transform;
			}
			outpost.GetComponent<NeutralOutpostScript>().SetTurretList(Turrets);
			Destroy(gameObject);
		} else {
			SetStage();
		}
	}
	
	/// <summary>
	/// Build time counts only while the red ship is within 18 units and the blue ship is not; it
	/// holds rather than resets while both are near. Reaching redOutpostBuildTime raises the stage,
	/// restarts the count and resets health.
	/// </summary>
	void IncrementStages () {
		if (stage == 3) {return;}
		RedPresent = false;
		bool BluePresent = false;
		if (BlueShip != null) {
			if (Vector3.Distance(transform.position, BlueShip.position) < 18f) {BluePresent = true;}
		}
		if (RedShip != null) {
			if (Vector3.Distance(transform.position, RedShip.position) < 18f) {RedPresent = true;}
		}
		if (!BluePresent && RedPresent) {
			RedCount += Time.deltaTime;
		}
		if (RedCount >= Stats.redOutpostBuildTime) {
			stage++;
			SetStage();
			RedCount = 0f;
			healthScript.ResetHealth();
		}
	}

	public int GetStage () {
		return stage;
	}

	/// <summary>
	/// Stage 2 shows its own mesh but uses Stage3's collider. Only stage 3 enables SpawnRedAI, and
	/// turrets run the red script from stage 2 on.
	/// </summary>
	void SetStage () {
		if (stage == 1) {
			transform.gameObject.GetComponent<MeshRenderer>().enabled = true;
			Stage2.GetComponent<MeshRenderer>().enabled = false;
			Stage3.GetComponent<MeshRenderer>().enabled = false;
			Stage1Mesh.enabled = true;
			Stage3Mesh.enabled = false;
			spawnScript.enabled = false;
			DisableTurrets();
		}
		if (stage == 2) {
			transform.gameObject.GetComponent<MeshRenderer>().enabled = false;
			Stage2.GetComponent<MeshRenderer>().enabled = true;
			Stage3.GetComponent<MeshRenderer>().enabled = false;
			Stage1Mesh.enabled = false;
			Stage3Mesh.enabled = true;
			spawnScript.enabled = false;
			ActivateTurrets();
		}
		if (stage == 3) {
			transform.gameObject.GetComponent<MeshRenderer>().enabled = false;
			Stage2.GetComponent<MeshRenderer>().enabled = false;
			Stage3.GetComponent<MeshRenderer>().enabled = true;
			Stage1Mesh.enabled = false;
			Stage3Mesh.enabled = true;
			spawnScript.enabled = true;
			ActivateTurrets();
		}
	}

	/// <summary>
	/// Every turret in the list must carry both NeutralTurretScript and RedTurretScript; stage one
	/// runs the neutral one.
	/// </summary>
	void DisableTurrets () {
		foreach (Transform t in Turrets) {
			t.GetComponent<NeutralTurretScript>().enabled = true;
			t.GetComponent<RedTurretScript>().enabled = false;
		}
	}

	void ActivateTurrets () {
		foreach (Transform t in Turrets) {
			t.gameObject.GetComponent<NeutralTurretScript>().enabled = false;
			t.gameObject.GetComponent<RedTurretScript>().enabled = true;
		}
	}

	void FindShips () {
		if (GameObject.FindGameObjectWithTag("BluePlayer") != null) {
			BlueShip = GameObject.FindGameObjectWithTag("BluePlayer").transform;
		}
		if (GameObject.FindGameObjectWithTag("RedPlayer") != null) {
			RedShip = GameObject.FindGameObjectWithTag("RedPlayer").transform;
		}
	}
}
