/*
 * Each frame, picks a NavMeshAgent destination through a priority chain of checks that each may
 * overwrite targetT, much like the level-3 logic. Outpost distances here are measured from a
 * reference point, testLoc, instead of from the jeep. Update sets testLoc to the blue generator's
 * position when red outposts outnumber blue ones or exceed three, and to the red base otherwise.
 * Generator-related checks run only while commandTracker.noShields is false. Start caches the
 * scene references, including the blue generator position, that Update relies on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level4AI : MonoBehaviour {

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

	/// <summary>
	/// Reference point for outpost distance comparisons, recomputed at the top of every Update.
	/// </summary>
	Vector3 testLoc;

	/// <summary>
	/// Found on the ScriptHolder object. Its noShields flag gates the generator checks in Update.
	/// </summary>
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

		// Initial value only. Update overwrites it before any check reads it.
		testLoc = redBasePos;
	}
	
	void Update(){
		// Example: 4 red and 5 blue outposts still switch to the blue generator point because 4 >
		// 3, while 2 red and 3 blue keep the red base.
		if(targetListManager.RedOutpost.Count > targetListManager.BlueOutpost.Count
			|| targetListManager.RedOutpost.Count > 3){
			testLoc = blueGenPos;
		}
		else{
			testLoc = redBasePos;
		}

		// Fallback target. Later calls take priority in the order written, so SaveBase outranks
		// the rest when it applies.
		targetT = BlueBaseT;

		// With noShields true, CheckBlueGen, CheckRedGen, ClearOutGen and SaveBase are all skipped
		// this frame.
		if(commandTracker.noShields == false)
			CheckBlueGen();

		CheckBlueOutposts();
		CheckNeutralOutposts();
		CheckRedOutposts();
		if(commandTracker.noShields == false)
			CheckRedGen();
		CheckForNearbyThreats();
		GetTurbo();
		GetMissilePowerup();
		GetHealth();
		GetSupers();
		if(commandTracker.noShields == false)
			ClearOutGen();
		if(commandTracker.noShields == false)
			SaveBase();
		// EliminateJitters below may undo this by setting the destination to the jeep's own
		// position.
		agent.SetDestination(targetT.position);

		EliminateJitters();
	}

	void ClearOutGen(){
		// Acts only within 50 units of the red generator, and then picks the last BlueAI in list
		// order that is also within 50 units of it.
		if(Vector3.Distance(transform.position, redGen.position) > 50)
			return;
		foreach (GameObject g in targetListManager.BlueAI) { 
			if(Vector3.Distance(g.transform.position, redGen.position) < 50){
				targetT = g.transform;
			}
		}
	}

	void EliminateJitters(){
		// Movement is re-enabled every frame, then stopped again within 16 units of any outpost,
		// or of a player or blue AI that the turret is already aimed at.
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
		// Targets the blue generator whenever its status is true. The outpost checks after it can
		// still replace it.
		if (blueGenScript.GetStatus () == true) {
			targetT = blueGen;
		} else
			return;
	}

	void CheckBlueOutposts(){
		// Starting at 1000 lets the blue outpost nearest testLoc override the blue generator. Ties
		// go to the later outpost.
		float shortestDist = 1000;
		foreach (GameObject g in targetListManager.BlueOutpost) {
			if(g == null){
				continue;
			}

			float checkDist = Vector3.Distance(g.transform.position, testLoc);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckNeutralOutposts(){ 
		// Compares against the current target's distance from testLoc. When that target is the
		// blue generator, the bound resets to 1000, so the generator's position never blocks an
		// outpost.
		float shortestDist = Vector3.Distance(testLoc, targetT.position);
		if(targetT == blueGen)
			shortestDist = 1000;
		foreach (GameObject g in targetListManager.NeutralOutpost) { 
			// A destroyed entry is removed and the loop stops, so later neutral outposts wait for
			// the next frame.
			if(g == null){
				targetListManager.RemoveNeutralOutpost(g);
				break;
			}
			float checkDist = Vector3.Distance(g.transform.position, testLoc);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckRedOutposts(){
		// Same bound rule as for neutral outposts. A red outpost must be at least as close to
		// testLoc as the current target.
		float shortestDist = Vector3.Distance(testLoc, targetT.position);
		if(targetT == blueGen)
			shortestDist = 1000;
		foreach (GameObject g in targetListManager.RedOutpost) {
			if(g == null){
				continue;
			}
			// Stage-3 red outposts are skipped.
			if(g.GetComponent<RedOutpostScript>().GetStage() == 3){
				continue;
			}
			float checkDist = Vector3.Distance(g.transform.position, testLoc);
			if (checkDist <= shortestDist) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void DealWithEmergency(){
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
		// Targets the red generator only when its status is false, its height is within 1 unit of
		// the jeep's, and it is within 100 units.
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
		// Measures from the player to the current target, so a player within 40 units of the
		// chosen target becomes the target.
		if(Vector3.Distance(targetListManager.BluePlayer.transform.position, targetT.position) < 40){
			targetT = targetListManager.BluePlayer.transform;
		}
	}

	void GetTurbo(){
		// Each orb method takes the last orb in list order within its radius and zeroes the
		// agent's stopping distance. The radii are turbo 25, missile 60, health 50 and super 75.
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
		// Seeks health only at or below 90% of maxHealth. For example, 90 of 100 qualifies and 91
		// does not.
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
		// When the red generator's status is false and any BlueAI is within 80 units of the red
		// base, the jeep heads to the red generator over all earlier choices.
		if(redGenScript.GetStatus() == true)
			return;
		foreach (GameObject g in targetListManager.BlueAI) { 
			if(Vector3.Distance(g.transform.position, redBasePos) < 80){
				targetT = redGen;
			}
		}
	}
}
