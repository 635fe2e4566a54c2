/*
 * Counts down on a UI Text from spawnTime seconds, then spawns the blue jeep through
 * BlueBaseScript, hides its canvas and stops until StartCountdown restarts the clock. On the first
 * spawn outside an intro level, the red tank spawns too. Shortly after Awake, intro or no-shield
 * levels knock out both generators with a very large damage hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class RespawnTextScript : MonoBehaviour {
	
	BlueBaseScript blueBaseScript;
	RedBaseScript redBaseScript;
	
	Canvas canvas;
	
	public bool introLevel;
	public bool noShields;
	
	Text text;
	float startingTime;
	float clockTime;
	float spawnTime = 7.5f;
	bool spawned;
	
	bool FirstSpawn = true;
	
	void Awake ()
	{	
		canvas = transform.GetComponentInParent<Canvas>();
		blueBaseScript = GameObject.FindGameObjectWithTag("BlueBase").GetComponent<BlueBaseScript>();
		redBaseScript = GameObject.FindGameObjectWithTag("EnemyBase").GetComponent<RedBaseScript>();
		text = GetComponent<Text>();
		startingTime = Time.time;
		Invoke("DisableGens", 0.1f);
	}
	
	void Update ()
	{
		if (spawned)
			return;
		
		clockTime = spawnTime - (Time.time - startingTime);
				
		// For example, 2.3 seconds in, clockTime is 5.2 and the text reads "Spawn in 6".
		text.text = "Spawn in "+Mathf.Ceil(clockTime).ToString();
		
		if (clockTime <= 0)
		{
			blueBaseScript.SpawnBlueJeep();
			if (FirstSpawn && !introLevel)
			{
				redBaseScript.SpawnRedTank();
				FirstSpawn = false;
			}

			canvas.enabled = false;
			spawned = true;
		}
	}
	
	void DisableGens()
	{
		if (introLevel || noShields)
		{
			GameObject.FindGameObjectWithTag("BlueGen").GetComponent<HealthScript>().TakeDamage(1000000);
			GameObject.FindGameObjectWithTag("EnemyGen").GetComponent<HealthScript>().TakeDamage(1000000);
		}
	}
	
	public void StartCountdown ()
	{
		canvas.enabled = true;
		startingTime = Time.time;
		spawned = false;			
	}
}
