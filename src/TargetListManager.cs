/*
 * Registry of the match's units, bases, generators, outposts and orbs, which other objects fill
 * and empty through the Add and Remove methods. Four target lists are rebuilt from it: RedTargets
 * and RedPlayerTargets hold blue-side objects, and BlueTargets and BluePlayerTargets hold red-side
 * ones. Each rebuild clears its list and refills it, so a list is only as current as its last
 * rebuild, which runs once per second after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetListManager : MonoBehaviour {
	/// <summary>
	/// Rebuilt every second by the Update methods, so entries added here from elsewhere are lost on
	/// the next rebuild.
	/// </summary>
	public List<GameObject> BlueTargets;
	public List<GameObject> BluePlayerTargets;
	public List<GameObject> RedTargets;
	public List<GameObject> RedPlayerTargets;
	public List<GameObject> BlueOutpost;
	public List<GameObject> RedOutpost;
	public List<GameObject> NeutralOutpost;
	public List<GameObject> BlueAI;
	public List<GameObject> HealthOrbs;
	public List<GameObject> MissileOrbs;
	public List<GameObject> TurboOrbs;
	public List<GameObject> SuperOrbs;
	public List<GameObject> RedAI;

	public GameObject BluePlayer;
	public GameObject RedPlayer;
	private GameObject RedBase;
	private GameObject BlueBase;
	public GameObject BlueGen;
	public GameObject RedGen;
	public float terrainHeight = 50.0f;

// AWAKE

	void Awake() {
		// These five lists start empty on each load, replacing any Inspector contents; the orb and
		// neutral outpost lists other than HealthOrbs keep theirs.
		BlueAI = new List<GameObject>();
		BlueOutpost = new List<GameObject>();
		RedAI = new List<GameObject>();
		RedOutpost = new List<GameObject>();
		HealthOrbs = new List<GameObject>();
		UpdateBlueTargets();
		UpdateRedTargets();
		// Bases are found by tag once; the red base is the object tagged EnemyBase.
		BlueBase = GameObject.FindGameObjectWithTag("BlueBase");
		RedBase = GameObject.FindGameObjectWithTag("EnemyBase");
	}

// START

	void Start () {
		// Offsets of 0.25, 0.5, 0.75 and 1 s stagger the four rebuilds a quarter second apart,
		// each repeating every second.
		InvokeRepeating( "UpdateBlueTargets", 2.0f / 8.0f, 1.0f );
		InvokeRepeating( "UpdateRedTargets", 4.0f / 8.0f, 1.0f );
		InvokeRepeating( "UpdateRedPlayerTargets", 6.0f / 8.0f, 1.0f );
		InvokeRepeating( "UpdateBluePlayerTargets", 8.0f / 8.0f, 1.0f );
	}

// FUNCTIONS

	public void DisableAI () {
		
		foreach (GameObject AI in BlueAI)
		{
			// Skips entries whose objects were destroyed but are still in the list.
			if (AI == null)
			{
				continue;
			}
			AI.GetComponent<BlueAIScript>().enabled = false;
			AI.GetComponent<MoveBlueAI>().enabled = false;
			AI.GetComponent<NavMeshAgent>().enabled = false;
		}

		foreach (GameObject AI in RedAI)
		{
			if (AI == null)
			{
				continue;
			}
			AI.GetComponent<RedAIScript>().enabled = false;
			AI.GetComponent<MoveRedAI>().enabled = false;
			AI.GetComponent<NavMeshAgent>().enabled = false;
		}
	}

	public float GetBluePlayerElevation () {
		if (BluePlayer == null)
		{
			return 0;
		}
		// Gives the player's height plus 0.1, or 0 when no blue player is registered.
		return BluePlayer.transform.position.y + 0.1f;
	}

// AddTo AND REMOVEFROM LISTS

	public void AddTurboOrb(GameObject obj)
	{		TurboOrbs.Add(obj);}

	public void RemoveTurboOrb(GameObject obj)
	{		TurboOrbs.Remove(obj);}

	public void AddMissileOrb(GameObject obj)
	{		MissileOrbs.Add(obj);}

	public void RemoveMissileOrb(GameObject obj)
	{		MissileOrbs.Remove(obj);}

	public void AddSuperOrb(GameObject obj)
	{		SuperOrbs.Add(obj);}

	public void RemoveSuperOrb(GameObject obj)
	{		SuperOrbs.Remove(obj);}

	public void AddHealthOrb (GameObject obj) {
		HealthOrbs.Add(obj);
	}

	public void RemoveHealthOrb (GameObject obj) {
		HealthOrbs.Remove(obj);
	}

	public void AddNeutralOutpost(GameObject obj)
	{		NeutralOutpost.Add(obj);}

	public void RemoveNeutralOutpost(GameObject obj)
	{		NeutralOutpost.Remove(obj);}

	public void AddBlueAI(GameObject obj)
	{		BlueAI.Add(obj);}

	public void RemoveBlueAI(GameObject obj)
	{		BlueAI.Remove(obj);}

	public void AddRedAI(GameObject obj)
	{		RedAI.Add(obj);}

	public void RemoveRedAI(GameObject obj)
	{		RedAI.Remove(obj);}

	public void AddBlueOutpost(GameObject obj)
	{		BlueOutpost.Add(obj);}

	public void RemoveBlueOutpost(GameObject obj)
	{		BlueOutpost.Remove(obj);}

	public void AddRedOutpost(GameObject obj)
	{		RedOutpost.Add(obj);}

	public void RemoveRedOutpost(GameObject obj)
	{		RedOutpost.Remove(obj);}

	public void AddBluePlayer (GameObject obj) {
		BluePlayer = obj;
	}

	public void RemoveBluePlayer () {
		BluePlayer = null;
	}

	public void AddRedPlayer (GameObject obj) {
		RedPlayer = obj;
	}	

	public void RemoveRedPlayer () {
		RedPlayer = null;
	}

	public void AddBlueGen (GameObject obj) {
		BlueGen = obj;
	}

	public void RemoveBlueGen () {
		BlueGen = null;
	}

	public void AddRedGen (GameObject obj) {
		RedGen = obj;
	}

	public void RemoveRedGen () {
		RedGen = null;
	}

	void UpdateRedPlayerTargets () {
		
		// Targets for the red player: blue AI, base, live generator, outposts and the blue player.
		RedPlayerTargets.Clear();
		
		RedPlayerTargets.AddRange(BlueAI);
		
		// BlueBase and BluePlayer are added without a null check, so readers of the list must
		// allow null entries.
		RedPlayerTargets.Add(BlueBase);
		
		if (BlueGen != null) 
		{
			// A generator is a target only while its script's GetStatus returns true.
			if (BlueGen.GetComponent<BlueGenScript>().GetStatus ())
			{
				RedPlayerTargets.Add(BlueGen);
			}
		}
		
		RedPlayerTargets.AddRange(BlueOutpost);
		
		RedPlayerTargets.Add(BluePlayer);
	}

	void UpdateRedTargets () {

		BlueTargets.Clear();
		
		// Fills BlueTargets with red-side objects: player, base, live generator, AI and outposts.
		BlueTargets.Add(RedPlayer);

		BlueTargets.Add(RedBase);
		
		if (RedGen != null) 
		{
			if (RedGen.GetComponent<RedGenScript>().GetStatus ())
			{
				BlueTargets.Add(RedGen);
			}
		}
		
		BlueTargets.AddRange(RedAI);
		
		BlueTargets.AddRange(RedOutpost);

	}

	void UpdateBluePlayerTargets () {

		BluePlayerTargets.Clear();

		// The blue player's list is narrower: red player, live generator and red AI, with no base
		// or outposts.
		BluePlayerTargets.Add(RedPlayer);
		
		if (RedGen != null) 
		{
			if (RedGen.GetComponent<RedGenScript>().GetStatus ())
			{
				BluePlayerTargets.Add(RedGen);
			}
		}
		
		BluePlayerTargets.AddRange(RedAI);

	}

	void UpdateBlueTargets () {

		// Fills RedTargets with the same blue-side set as RedPlayerTargets, in a different order.
		RedTargets.Clear();
		
		RedTargets.Add(BluePlayer);
		
		RedTargets.Add (BlueBase);

		if (BlueGen != null) 
		{
			if (BlueGen.GetComponent<BlueGenScript>().GetStatus ())
			{
				RedTargets.Add(BlueGen);
			}
		}

		RedTargets.AddRange(BlueAI);
		
		RedTargets.AddRange(BlueOutpost);
		
	}

	void AddToList (List<GameObject> list, GameObject item) {
		
		// Adds the item only when it is not null.
		if (item != null) {
			
			list.Add(item);
			
		}
	}

}
