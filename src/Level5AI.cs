/*
 * Each frame, drives the jeep's NavMeshAgent toward one target chosen by a chain of checks in
 * Update. Each check may overwrite targetT, and the last applicable one wins. Outpost distances
 * are measured from the jeep, as in the level-3 logic. DoTurretRun is added, which sends the jeep
 * to the blue outpost closest to the blue generator when the outpost counts are lopsided.
 * Generator checks run only while commandTracker.noShields is false, and EliminateJitters runs
 * after the destination is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level5AI : MonoBehaviour {

	private NavMeshAgent agent;

	TargetListManager targetListManager;

	private Transform BlueBaseT;
	private Transform blueGen;
	private Transform redGen;

	BlueGenScript blueGenScript;
	RedGenScript redGenScript;
	Vector3 redBasePos;
	Vector3 blueGenPos;

	HealthScript healthScript;

	RedJeepFire redJeepFire;

	MoveRedJeep movementScript;

	WheelAnimator wheelAnimator;

	SciFiTurret sciFiTurret;

	CommandTracker commandTracker;

	Transform targetT;

	// Use this for initialization
	void Start () {
		commandTracker = GameObject.Find("ScriptHolder").GetComponent<CommandTracker>();

		redJeepFire = GetComponent<RedJeepFire>();
		redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();

		if(targetListManager.BlueGen != null){
			blueGen = targetListManager.BlueGen.transform;
			redGen = targetListManager.RedGen.transform;
			blueGenScript = targetListManager.BlueGen.GetComponent<BlueGenScript>();
			redGenScript = targetListManager.RedGen.GetComponent<RedGenScript>();
		}
		else{
		blueGen = GameObject.FindGameObjectWithTag ("BlueGen").transform;
		redGen = GameObject.FindGameObjectWithTag ("EnemyGen").transform;
		blueGenScript = GameObject.FindGameObjectWithTag ("BlueGen").GetComponent<BlueGenScript> ();
		redGenScript = GameObject.FindGameObjectWithTag ("EnemyGen").GetComponent<RedGenScript> ();
		}
		BlueBaseT = GameObject.FindGameObjectWithTag ("BlueBase").GetComponent<Transform> ();
		agent =  GetComponent<NavMeshAgent> ();
		healthScript = GetComponent<HealthScript>();

		movementScript = GetComponent<MoveRedJeep>();
		wheelAnimator = GetComponent<WheelAnimator>();
		sciFiTurret = GetComponent<SciFiTurret>();

		// Reads the generator found above, from the target list or by its tag.
		blueGenPos = blueGen.position;
	}
	
	void Update(){
		targetT = BlueBaseT;
		
		if(commandTracker.noShields == false)
			CheckBlueGen();

		CheckNeutralOutposts();
		CheckRedOutposts();
		CheckBlueOutposts();
		if(commandTracker.noShields == false)
			CheckRedGen();
		DealWithEmergency();
		CheckForNearbyThreats();
		// Placed after CheckForNearbyThreats, so a triggered run overrides a player threat. Orb
		// pickups and generator defence still override the run.
		DoTurretRun();
		GetTurbo();
		GetMissilePowerup();
		GetHealth();
		GetSupers();
		if(commandTracker.noShields == false)
			ClearOutGen();
		if(commandTracker.noShields == false)
			SaveBase();
		agent.SetDestination(targetT.position);

		EliminateJitters();
	}

	void DoTurretRun(){
		// The && binds tighter than ||. The run triggers when red outposts outnumber blue, or when
		// there are more than 3 red and more than 2 blue. Example: 4 red and 3 blue triggers by
		// the first clause, 4 red and 5 blue by the second, and 2 red and 3 blue not at all.
		if(targetListManager.RedOutpost.Count > targetListManager.BlueOutpost.Count
		   || targetListManager.RedOutpost.Count > 3 && targetListManager.BlueOutpost.Count > 2){
			float shortestDist = 1000;
			foreach (GameObject g in targetListManager.BlueOutpost) {
				if(g == null){ 
					continue;
				}
				// Measured from the blue generator position cached in Start, not from the jeep.
				// Ties go to the later outpost.
				float checkDist = Vector3.Distance(g.transform.position, blueGenPos);
				if (checkDist <= shortestDist) {
					targetT = g.transform; 
					shortestDist = checkDist;
				}			
			}
		}
	}

	void ClearOutGen(){
		// Acts only within 50 units of the red generator. The last BlueAI in list order within 50
		// units of it becomes the target.
		if(Vector3.Distance(transform.position, redGen.position) > 50)
			return;
		foreach (GameObject g in targetListManager.BlueAI) {
			if(Vector3.Distance(g.transform.position, redGen.position) < 50){
				targetT = g.transform;
			}
		}
	}

	void EliminateJitters(){
		// Re-enabled every frame, so a halt holds only while the jeep stays within 16 units of an
		// outpost, or of a player or blue AI that the turret is already aimed at.
		movementScript.enabled = true;
		if(targetT.tag.Contains("Outpost") && 
			Vector3.Distance(targetT.position, transform.position) < 16){
				movementScript.enabled = false;
				wheelAnimator.speed = 0;
				agent.SetDestination(transform.position);
		}
		if(targetT.tag == "BluePlayer" && 
			sciFiTurret.target == targetT &&
			Vector3.Distance(targetT.position, transform.position) < 16){
				movementScript.enabled = false;
				wheelAnimator.speed = 0;
				agent.SetDestination(transform.position);
		}
		if(targetT.tag == "BlueAI" && 
			sciFiTurret.target == targetT &&
			Vector3.Distance(targetT.position, transform.position) < 16){
				movementScript.enabled = false;
				wheelAnimator.speed = 0;
				agent.SetDestination(transform.position);
		}
	}

	void CheckBlueGen(){
		// Targets the blue generator while its status is true. A neutral outpost can still replace
		// it, because the next check starts its bound at 1000.
		if (blueGenScript.GetStatus () == true) {
			targetT = blueGen;
		} else
			return;
	}

	void CheckNeutralOutposts(){ 
		// The nearest neutral outpost within 1000 units of the jeep replaces any earlier target.
		float shortestDist = 1000;
		foreach (GameObject g in targetListManager.NeutralOutpost) { 
			// A destroyed entry is removed and the loop stops, so the rest of the list waits for
			// the next frame.
			if(g == null){
				targetListManager.RemoveNeutralOutpost(g);
				break;
			}
		float checkDist = Vector3.Distance(g.transform.position, transform.position);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckBlueOutposts(){
		// A blue outpost wins only if it is at least as close to the jeep as the current target.
		// Ties go to the later outpost.
		float shortestDist = Vector3.Distance (transform.position, targetT.position);
		foreach (GameObject g in targetListManager.BlueOutpost) {
			if(g == null){
				continue;
			}
			float checkDist = Vector3.Distance(g.transform.position, transform.position);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckRedOutposts(){
		// A red outpost must be at least as close to the jeep as the current target.
		float shortestDist = Vector3.Distance (transform.position, targetT.position);
		foreach (GameObject g in targetListManager.RedOutpost) {
			if(g == null){
				continue;
			}
			// Stage-3 red outposts are never chosen.
			if(g.GetComponent<RedOutpostScript>().GetStage() == 3){
				continue;
			}
			float checkDist = Vector3.Distance(g.transform.position, transform.position);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void DealWithEmergency(){
		// The jeep keeps a stage-2 enemy outpost within 50 units. Otherwise a blue outpost
		// replaces the target when it is under 90% of the best distance from the red base. For
		// example, 170 beats 200 because 170 < 180.
		if(targetT.tag == "EnemyOutpost" && targetT.GetComponent<RedOutpostScript>().GetStage() == 2
			&& Vector3.Distance(targetT.position, transform.position) < 50){
				return;
		}

		float shortestDist = Vector3.Distance (redBasePos, targetT.position);
		foreach (GameObject g in targetListManager.BlueOutpost) {
			if(g == null){ continue;
			}
			float checkDist = Vector3.Distance(g.transform.position, redBasePos);
			if (checkDist < shortestDist * 0.9f) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckRedGen(){
		// Targets the red generator only when its status is false, it is within 1 unit of the
		// jeep's height, and it is within 100 units.
		if(redGenScript.GetStatus() == true)
			return;
		if(Mathf.Abs(redGen.position.y - transform.position.y) >= 1)
			return;
		if(Vector3.Distance(redGen.position, transform.position) > 100)
			return;
		targetT = redGen;
	}

	void CheckForNearbyThreats(){
		if(targetListManager.BluePlayer == null)
			return;
		// The player is chosen when within 40 units of the current target, not of the jeep.
		if(Vector3.Distance(targetListManager.BluePlayer.transform.position, targetT.position) < 40){
			targetT = targetListManager.BluePlayer.transform;
		}
	}

	void GetTurbo(){
		// Orb methods take the last qualifying orb in list order, not the nearest one, and zero
		// the stopping distance. The radii are turbo 25, missile 60, health 50 and super 75.
		foreach (GameObject g in targetListManager.TurboOrbs) {
			float d = Vector3.Distance (transform.position, g.transform.position);
			if (d < 25) {
				agent.stoppingDistance = 0;
				targetT = g.transform;
			}
		}
	}

	void GetMissilePowerup(){
		if(redJeepFire.GetMissileCount()== redJeepFire.GetMaxMissiles())
			return;
		foreach (GameObject g in targetListManager.MissileOrbs) {
			float d = Vector3.Distance (transform.position, g.transform.position);
			if (d < 60) {
				agent.stoppingDistance = 0;
				targetT = g.transform;
			}
		}
	}

	void GetHealth(){
		// Seeks health at or below 90% of maxHealth. For example, 90 of 100 qualifies and 91 does
		// not.
		if(healthScript.health > healthScript.maxHealth * 0.90f)
			return;
		foreach (GameObject g in targetListManager.HealthOrbs) {
			float d = Vector3.Distance (transform.position, g.transform.position);
			if (d < 50) {
				agent.stoppingDistance = 0;
				targetT = g.transform;
			}
		}
	}

	void GetSupers(){
		foreach (GameObject g in targetListManager.SuperOrbs) {
			float d = Vector3.Distance (transform.position, g.transform.position);
			if (d < 75) {
				agent.stoppingDistance = 0;
				targetT = g.transform;
			}
		}
	}

	void SaveBase(){
		// Called last, so when the red generator's status is false and any BlueAI is within 80
		// units of the red base, returning to the generator overrides every other target.
		if(redGenScript.GetStatus() == true)
			return;
		foreach (GameObject g in targetListManager.BlueAI) { 
			if(Vector3.Distance(g.transform.position, redBasePos) < 80){
				targetT = redGen;
			}
		}
	}
}
