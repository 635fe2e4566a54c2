using UnityEngine;


/// <summary>
/// Keeps at most 2 blue units alive for this spawner, one every Stats.blueAISpawnTime seconds.
/// </summary>
public class SpawnBlueAI : MonoBehaviour {

	Vector3 spawnPos;
	Vector3 spawnRot;
	GameObject unit;

	
	public int deployedUnits;
	float spawnTimer;
	
	void Start () {
		//get the unit
		unit = Resources.Load("BlueAI") as GameObject;

		//calculate spawn rotation
		spawnRot = new Vector3(transform.rotation.x, transform.rotation.y+270, transform.rotation.z-90);
		
		//calculate position
		spawnPos = transform.position + Vector3.up*0.5f;
		
		//set timer to update slowly
		InvokeRepeating("SlowUpdate", 0, 1);
	}
	
	void SlowUpdate ()
	{
		CountUnits();
	}
	
	void Update () {
		//spawn if it can
		Manufacture();
	}
	
	void Manufacture() 
	{
		// While capped the timer stays at 0, so after a unit dies the next one comes a full spawn
		// time later.
		if (deployedUnits == 2)
		{
			//reset timer, no spawning while maxed
			spawnTimer = 0;
			return;
		}
		
		if (spawnTimer >= Stats.blueAISpawnTime)
		{
			//spawn
			SpawnUnit();
			// Counted at once so a second spawn cannot start before the next recount sees the new
			// unit.
			deployedUnits++;
			//reset timer
			spawnTimer = 0;
		}
		else
		{
			spawnTimer += Time.deltaTime;
		}
	}
	
	void CountUnits()
	{
		deployedUnits = 0;
		foreach (GameObject unitGO in GameObject.FindGameObjectsWithTag("BlueAI"))
		{
			// Units are matched to this spawner by its position, so two spawners at the same
			// position would share the count.
			if (unitGO.GetComponent<HealthScript>().GetUniqueID() == transform.position)
				deployedUnits ++;
		}		
	}
	
	void SpawnUnit ()
	{
		GameObject newUnit = (GameObject)Instantiate(unit, spawnPos, transform.rotation);
		newUnit.transform.Rotate(spawnRot);
		newUnit.GetComponent<HealthScript>().SetUniqueID(transform.position);
	}
}
