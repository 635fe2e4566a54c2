/*
 * Runs a blue outpost through three build stages. It grows while the blue player's ship is within
 * 18 units and no red ship is that close. It loses a stage each time DecrementStages is called.
 * FindShips refreshes the ship references once a second. Update advances the build timer through
 * IncrementStages and drives the post slider. SetStage swaps the visible mesh, collider, unit
 * spawner and turret scripts to match the stage. Falling below stage 1 replaces the outpost with a
 * neutral one that takes over the turrets and the unit destination.
 */
using UnityEngine;
using System.Collections.Generic; 

public class BlueOutpostScript : MonoBehaviour {
	HealthScript healthScript;
	SpawnBlueAI spawnScript;
	BuildMeterScript buildMeterScript;
	PostSliderScript PSS;
	private TargetListManager targetListManager; 

	/// <summary>
	/// Seconds accumulated toward the next stage; reset to 0 each time a stage completes.
	/// </summary>
	float BlueCount = 0f;
	/// <summary>
	/// Current stage, from 1 to 3; stage 3 stops further building.
	/// </summary>
	int stage = 1;
	Transform BlueShip;
	Transform RedShip;
	Transform Stage2;
	Transform Stage3;
	
	MeshCollider Stage1Mesh;
	MeshCollider Stage3Mesh;
	Vector3 UnitDest; 
	bool BluePresent; 
	
	int order = 1;
	
	List<Transform> Turrets; 
	MeshExploder meshExploder2; 

	// Use this for initialization
	void Awake () {
		PSS = GetComponentInChildren<PostSliderScript>(); 
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>(); 
		targetListManager.AddBlueOutpost(gameObject);
		Turrets = new List<Transform>();
	}
	
	// Use this for initialization
	void Start () {
		// Until the first call at one second, both ship references are null and no build progress
		// is possible.
		InvokeRepeating("FindShips", 1f, 1f);
		Stage2 = transform.Find("Stage2");
		Stage3 = transform.Find("Stage3");
		Stage1Mesh = GetComponent<MeshCollider>();
		Stage3Mesh = Stage3.GetComponent<MeshCollider>();
		
		meshExploder2 = Stage2.GetComponent<MeshExploder>(); 
		healthScript = GetComponent<HealthScript>();
		spawnScript = GetComponent<SpawnBlueAI>();
		
		// A destination set through SetUnitDest before Start runs is kept; otherwise the main blue
		// target is used.
		if(UnitDest == Vector3.zero) {
			UnitDest = CommandTracker.GetMainTargetBlue();
		}
		
		buildMeterScript = GameObject.FindGameObjectWithTag("BuildMeter").GetComponent<BuildMeterScript>(); 
	}
	
	public void SetTurretList(List<Transform> list) {
		Turrets = list;
	}
	
	// Update is called once per frame
	void Update () {
		IncrementStages();
		
		if(BluePresent) {
			// Shows progress across all three stages: with build time T, stage 1 and BlueCount
			// T/2, fill is (T/2 + T) / 3T = 0.5.
			PSS.SetFill((BlueCount + stage*Stats.blueOutpostBuildTime)/(Stats.blueOutpostBuildTime*3)); 
		}
		else {
			// Without a blue ship nearby the bar snaps to whole stages, e.g. 2/3 at stage 2.
			PSS.SetFill(stage/3f); 
		}
	}
	
	public void SetOrder(int x) {
		order = x;
	}
	
	public int GetOrder() {
		return order; 
	}
	
	public void SetUnitDest(Vector3 pos) {
		UnitDest = pos;
		
		GameObject[] BlueUnits = GameObject.FindGameObjectsWithTag("BlueAI"); 
		foreach(GameObject unit in BlueUnits) {
			// A unit belongs to this outpost when its unique ID equals the outpost's position, so
			// only those units are redirected.
			if(unit.GetComponent<HealthScript>().GetUniqueID() == transform.position){
				unit.GetComponent<MoveBlueAI>().SetDestination(pos);
			}
		}
	}
	
	public Vector3 GetUnitDest() {
		return UnitDest; 	
	}
	
	public void DecrementStages() {
		stage--;
		if(stage == 0) {
			VoiceManager.Say(2);
			// At stage 0 a turretless neutral outpost is spawned with the same position and
			// rotation, and it is handed this outpost's unit destination.
			GameObject outpost = (GameObject)Instantiate(Resources.Load<GameObject>("NeutralOutpostTurretless"),transform.position,transform.rotation); 
			outpost.GetComponent<NeutralOutpostScript>().SetBlueUnitDest(UnitDest);
			
			foreach(Transform turret in Turrets) {
				// Turrets are reparented first so that destroying this object does not destroy
				// them as children.
				turret.parent = outpost.transform; 
			}
			outpost.GetComponent<NeutralOutpostScript>().SetTurretList(Turrets);
			
			Destroy(gameObject); 
			// Destroy takes effect at the end of the frame, so this reference is still the live
			// object when it is removed from the list.
			targetListManager.RemoveBlueOutpost(gameObject); 
		}
		else {
			SetStage(); 
		}
	}
	
	void IncrementStages() {
		// A completed outpost stops accumulating build time.
		if(stage == 3)
			return; 
		
		bool RedPresent = false;
		BluePresent = false; 
		if(BlueShip != null && Vector3.Distance(transform.position, BlueShip.position) < 18) {
			BluePresent = true; 	
		}
		if(RedShip != null && Vector3.Distance(transform.position, RedShip.position) < 18) {
			RedPresent = true; 	
		}
		
		// Progress accrues only while blue is near and red is not; a contested or empty outpost
		// keeps its BlueCount rather than losing it.
		if(BluePresent && !RedPresent) {
			BlueCount += Time.deltaTime; 
			
			float fill = (BlueCount + stage*Stats.blueOutpostBuildTime)/(Stats.blueOutpostBuildTime*3);
			
			buildMeterScript.SetActive(fill);
		}
	    
	    // Reaching the build time raises the stage, switches visuals, restarts the timer and
	    // refills health.
	    if(BlueCount >= Stats.blueOutpostBuildTime) {
	        stage++; 
	        SetStage(); 
	        BlueCount = 0f; 
	        
	        healthScript.ResetHealth(); 
	    }
	}
	
	/// <summary>
	/// Stage 1 shows the root mesh with neutral turrets. Stage 2 shows Stage2's mesh and arms the
	/// turrets. Stage 3 also enables the unit spawner. Stages 2 and 3 both use Stage3's collider.
	/// </summary>
	void SetStage() {
		if(stage == 1) {
			transform.GetComponent<MeshRenderer>().enabled = true; 
			Stage2.GetComponent<MeshRenderer>().enabled = false; 
			Stage3.GetComponent<MeshRenderer>().enabled = false; 
			Stage1Mesh.enabled = true; 
			Stage3Mesh.enabled = false; 
			spawnScript.enabled = false;
			DisableTurrets(); 
		}
		if(stage == 2) {
			transform.GetComponent<MeshRenderer>().enabled = false; 
			Stage2.GetComponent<MeshRenderer>().enabled = true; 
			Stage3.GetComponent<MeshRenderer>().enabled = false; 
			Stage1Mesh.enabled = false; 
			Stage3Mesh.enabled = true; 
			spawnScript.enabled = false;
			ActivateTurrets(); 
		}
		if(stage == 3) {
			transform.GetComponent<MeshRenderer>().enabled = false; 
			Stage2.GetComponent<MeshRenderer>().enabled = false; 
			Stage3.GetComponent<MeshRenderer>().enabled = true; 
			Stage1Mesh.enabled = false; 
			Stage3Mesh.enabled = true; 
			spawnScript.enabled = true; 
			ActivateTurrets(); 
		}
	}
	
	void DisableTurrets() {
		foreach(Transform turret in Turrets) {
			turret.GetComponent<NeutralTurretScript>().enabled = true; 
			turret.GetComponent<BlueTurretScript>().enabled = false; 
		}
	}
	
	void ActivateTurrets() {
		foreach(Transform turret in Turrets) {
			turret.gameObject.GetComponent<NeutralTurretScript>().enabled = false; 
			turret.gameObject.GetComponent<BlueTurretScript>().enabled = true; 
		}
	}
	
	void FindShips() {
		// If no ship with the tag is found, the previous reference is left unchanged.
		if(GameObject.FindGameObjectWithTag("BluePlayer") != null)
			BlueShip = GameObject.FindGameObjectWithTag("BluePlayer").transform; 
		if(GameObject.FindGameObjectWithTag("RedPlayer") != null)
			RedShip = GameObject.FindGameObjectWithTag("RedPlayer").transform; 
	}
}
