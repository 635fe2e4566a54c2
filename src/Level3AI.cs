/*
 * Each frame, picks one destination for this jeep's NavMeshAgent. Update runs a fixed chain of
 * target checks, and each check may overwrite the shared targetT field, so a check called later
 * wins over earlier ones. Before that, Awake compares the saved level with MenuScript.rank and may
 * hand control to a sibling AI component instead. Start caches scene references through the
 * ScriptHolder's TargetListManager and falls back to tag lookups for the generators. After the
 * destination is set, EliminateJitters can halt the jeep once it is close to its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level3AI : MonoBehaviour {

	private NavMeshAgent agent;

	TargetListManager targetListManager;

	private Transform BlueBaseT;
	private Transform blueGen;
	private Transform redGen;

	BlueGenScript blueGenScript;
	RedGenScript redGenScript;
	Vector3 redBasePos;

	HealthScript healthScript;

	RedJeepFire redJeepFire;

	MoveRedJeep movementScript;

	WheelAnimator wheelAnimator;

	SciFiTurret sciFiTurret;

	/// <summary>
	/// Destination chosen anew every frame. Every check method reads or replaces it, and
	/// EliminateJitters reads the final value.
	/// </summary>
	Transform targetT;

	void Awake(){

		int currLevel = PlayerPrefs.GetInt("Current Level");
		// The saved level minus 4 is the index into MenuScript.rank, so level 4 reads rank[0].
		currLevel -= 4;
		int rankValue = MenuScript.rank[currLevel];
		// These branches run in sequence and later ones override earlier ones. With index 0 and
		// rank 1, the first branch enables Level4AI and disables this component, then the last
		// branch turns this component back on and Level4AI off.
		if(rankValue == 1){
			GetComponent<Level4AI>().enabled = true;
			GetComponent<Level3AI>().enabled = false;
		}
		if(rankValue > 1){
			GetComponent<Level5AI>().enabled = true;
			GetComponent<Level3AI>().enabled = false;
		}
		// Only index 0 with rank 0 passes control to Level1AI. A component disabled in Awake does
		// not get Start or Update from Unity until it is enabled again.
		if(currLevel == 0 && rankValue == 0){
			GetComponent<Level5AI>().enabled = false;
			GetComponent<Level4AI>().enabled = false;
			GetComponent<Level3AI>().enabled = false;
			GetComponent<Level1AI>().enabled = true;
		}
		if(currLevel == 0 && rankValue == 1){
			GetComponent<Level5AI>().enabled = false;
			GetComponent<Level4AI>().enabled = false;
			GetComponent<Level3AI>().enabled = true;
			GetComponent<Level1AI>().enabled = false;
		}
	}
	// Use this for initialization
	void Start () {
		redJeepFire = GetComponent<RedJeepFire>();
		redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();

		// Prefers the generators registered in TargetListManager and finds both generators by tag
		// only when its BlueGen is null.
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
	}

	void Update(){
		// The blue base is the fallback target. The calls below are in priority order, so
		// SaveBase, called last, overrides every other choice when it applies.
		targetT = BlueBaseT;

		CheckBlueGen();
		CheckNeutralOutposts();
		CheckRedOutposts();
		CheckBlueOutposts();
		CheckRedGen();
		DealWithEmergency();
		CheckForNearbyThreats();
		GetTurbo();
		GetMissilePowerup();
		GetHealth();
		GetSupers();
		ClearOutGen();
		SaveBase();
		// This is set before EliminateJitters, which may replace it with the jeep's own position
		// in the same frame.
		agent.SetDestination(targetT.position);

		EliminateJitters();
	}

	void ClearOutGen(){
		// Acts only when the jeep is within 50 units of its own generator. The last BlueAI in list
		// order that is also within 50 units of the generator becomes the target, not the nearest
		// one.
		if(Vector3.Distance(transform.position, redGen.position) > 50)
			return;
		foreach (GameObject g in targetListManager.BlueAI) {
			if(Vector3.Distance(g.transform.position, redGen.position) < 50){
				targetT = g.transform;
			}
		}
	}

	void EliminateJitters(){
		// Movement is re-enabled every frame, so a stop lasts only while its conditions still
		// hold.
		movementScript.enabled = true;
		// Any tag containing "Outpost" matches, so the jeep halts within 16 units of outposts of
		// every side. Players and blue AI halt it only when the turret is already aimed at them.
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
		if (blueGenScript.GetStatus () == true) {
			targetT = blueGen;
		} else
			return;
	}

	void CheckNeutralOutposts(){ 
		// The bound starts at 1000 rather than at the current target's distance, so the nearest
		// neutral outpost within 1000 units replaces even the blue generator.
		float shortestDist = 1000;
		foreach (GameObject g in targetListManager.NeutralOutpost) { 
			// A destroyed entry compares equal to null in Unity. It is removed and the loop stops,
			// so the remaining neutral outposts are skipped until the next frame.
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
		// An outpost wins only if it is at least as close to the jeep as the current target.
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
		// The bound starts at the current target's distance from the jeep, so a red outpost must
		// be at least that close. Because the test is <=, the later of two equally close outposts
		// wins.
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
		// The jeep stays on a stage-2 enemy outpost within 50 units. Otherwise a blue outpost
		// takes over if it lies under 90% of the current best distance from the red base. Example:
		// with the target 200 from the base, an outpost at 170 wins (170 < 180), and the next one
		// must be under 153.
		if(targetT.tag == "EnemyOutpost" && targetT.GetComponent<RedOutpostScript>().GetStage() == 2
			&& Vector3.Distance(targetT.position, transform.position) < 50){
				return;
		}

		float shortestDist = Vector3.Distance (redBasePos, targetT.position);
		foreach (GameObject g in targetListManager.BlueOutpost) {
			if(g == null){ 
				continue;
				}
			float checkDist = Vector3.Distance(g.transform.position, redBasePos);
			if (checkDist < shortestDist * 0.9f) {
				targetT = g.transform; 
				shortestDist = checkDist;
			}			
		}
	}

	void CheckRedGen(){
		// The red generator is chosen only when its status is false, it is within 1 unit of the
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
		// Distance is measured from the player to the current target, not to the jeep, so a player
		// within 40 units of the chosen target is engaged first.
		if(Vector3.Distance(targetListManager.BluePlayer.transform.position, targetT.position) < 40){
			targetT = targetListManager.BluePlayer.transform;
		}
	}

	void GetTurbo(){
		// Each orb method picks the last orb in list order inside its radius, not the nearest one.
		// Each zeroes the stopping distance so the agent drives onto the orb. The radii are turbo
		// 25, missile 60, health 50 and super 75.
		foreach (GameObject g in targetListManager.TurboOrbs) {
			float d = Vector3.Distance (transform.position, g.transform.position);
			if (d < 25) {
				agent.stoppingDistance = 0;
				targetT = g.transform;
			}
		}
	}

	void GetMissilePowerup(){
		// Missile orbs are ignored while the missile count equals the maximum.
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
		// Health orbs are sought at 90% of max or below. With maxHealth 100, health 90 still seeks
		// an orb and health 91 does not.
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
		// base, the jeep returns to its generator.
		if(redGenScript.GetStatus() == true)
			return;
		foreach (GameObject g in targetListManager.BlueAI) { 
			if(Vector3.Distance(g.transform.position, redBasePos) < 80){
				targetT = redGen;
			}
		}
	}
}
