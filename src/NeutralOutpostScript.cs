/*
 * Runs a neutral outpost that player ships capture and that is then replaced. Each frame,
 * ChangeColor resets it to yellow and marks it blue or red when only that side's ship is within 18
 * units. While it is held, IncrementBlue or IncrementRed adds time; at 8 seconds it spawns the
 * matching outpost prefab at the same pose, hands over the turrets and unit destination, and
 * destroys this object. FindShips refreshes the ship references once a second, and ManageSound
 * announces each change of side.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeutralOutpostScript : MonoBehaviour {
	
	TargetListManager targetListManager;
	public AudioClip blueAcquired;
	List<Transform> Turrets;
	bool IsBlue, IsRed;
	Transform BlueShip, RedShip;
	float BluePct, RedPct;
	float buildTime = 8f;
	Vector3 BlueUnitDest, RedUnitDest;
	BuildMeterScript buildMeterScript;
	PostSliderScript PSS;
	int order = 1;
	MeshExploder meshExploder;
	
	void Awake()
	{
		PSS = GetComponentInChildren<PostSliderScript>();
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddNeutralOutpost(gameObject);
		Turrets = new List<Transform>();
		foreach (Transform child in transform)
		{
			if(child.tag == "Turret")
			{
				Turrets.Add(child);
			}
		}
		meshExploder = GetComponent<MeshExploder>();
		// By default, blue units head to the enemy base and red units to the blue base;
		// SetBlueUnitDest and SetRedUnitDest replace these.
		BlueUnitDest = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
		RedUnitDest = GameObject.FindGameObjectWithTag("BlueBase").transform.position;
		order = 1;

	}
	
	void Start()
	{
		// Both ships stay null until the first call, one second in, so nothing can capture the
		// outpost before then.
		InvokeRepeating("FindShips", 1, 1);
		buildMeterScript = GameObject.FindGameObjectWithTag("BuildMeter").GetComponent<BuildMeterScript>();
	}

	public void SetTurretList(List<Transform> list)
	{
		Turrets = list;
	}

	void Update () {
		ChangeColor();
		IncrementBlue();
		IncrementRed();
		if(IsBlue)
		{
			// The fill divides by 24 seconds while capture completes at 8, so it reaches at most
			// about a third; after 4 seconds held it shows 4/24 ≈ 0.17.
			PSS.SetFill(BluePct/(buildTime*3));
		}
		if(IsRed)
		{
			PSS.SetFill(RedPct/(buildTime*3));
		}
		if(!IsRed && !IsBlue)
		{
			PSS.SetFill(0);
		}
		ManageSound();
	}

	/// <summary>
	/// These hold the previous frame's flags, so each Say fires once, on the frame a side starts or
	/// stops holding the outpost.
	/// </summary>
	bool wasBlue = false;
	bool wasRed = false;
	void ManageSound(){
		if(IsBlue && !wasBlue)
		{
			VoiceManager.Say(1);
		}
		if(wasBlue && !IsBlue)
		{
			VoiceManager.Say(2);
		}
		wasBlue = IsBlue;

		if(IsRed && !wasRed)
		{
			VoiceManager.Say(3);
		}
		if(wasRed && !IsRed)
		{
			VoiceManager.Say(4);
		}
		wasRed = IsRed;
	}

	public void SetOrder(int x)
	{
		order = x;
	}
	
	public int GetOrder()
	{
		return order;
	}

	public Vector3 GetBlueUnitDest()
	{
		return BlueUnitDest;	
	}
	
	public Vector3 GetRedUnitDest()
	{
		return RedUnitDest;
	}
	
	public void SetBlueUnitDest(Vector3 pos)
	{
		BlueUnitDest = pos;
		GameObject[] BlueAIList = GameObject.FindGameObjectsWithTag("BlueAI");
		foreach(GameObject A in BlueAIList)
		{
			// Only units whose unique ID vector equals this outpost's position are redirected.
			if(A.GetComponent<HealthScript>().GetUniqueID() == transform.position)
			{
				A.GetComponent<MoveBlueAI>().SetDestination(pos);
			}
		}
	}
	
	public void SetRedUnitDest(Vector3 pos)
	{
		RedUnitDest = pos;
		GameObject[] RedAIList = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject A in RedAIList)
		{
			if(A.GetComponent<HealthScript>().GetUniqueID() == transform.position)
			{
				A.GetComponent<MoveRedAI>().SetDestination(pos);
			}
		}
	}

	void IncrementRed(){
		if(IsRed)
		{
			// RedPct, like BluePct, is never reset when the outpost turns yellow, so hold time
			// adds up across separate visits.
			RedPct+=Time.deltaTime;
		}
		if(RedPct>= buildTime)
		{
			var RedOP = (GameObject) Instantiate(Resources.Load<GameObject>("RedOutpost"), transform.position, transform.rotation);
			RedOP.GetComponent<RedOutpostScript>().SetUnitDest(RedUnitDest);
			// The turrets are reparented first so they survive Destroy(gameObject), which also
			// destroys child objects.
			foreach (Transform child in Turrets)
			{
				child.parent = RedOP.transform;
			}
			RedOP.GetComponent<RedOutpostScript>().SetTurretList(Turrets);
			Destroy(gameObject);

		}
	}

	void IncrementBlue(){
		if(IsBlue)
		{
			BluePct+=Time.deltaTime;
		}
		if(BluePct >= buildTime)
		{
			var BOP = (GameObject) Instantiate(Resources.Load<GameObject>("BlueOutpost"), transform.position, transform.rotation);
			BOP.GetComponent<BlueOutpostScript>().SetUnitDest(BlueUnitDest);
			// Only the blue outpost receives the order value.
			BOP.GetComponent<BlueOutpostScript>().SetOrder(order);
			foreach (Transform child in Turrets)
			{
				child.parent = BOP.transform;
			}
			BOP.GetComponent<BlueOutpostScript>().SetTurretList(Turrets);
			Destroy(gameObject);

		}
	}

	void ChangeColor(){
		bool rdist = false;
		bool bdist = false;
		// TurnYellow clears both flags first, so a ship that stays in range runs the full TurnBlue
		// or TurnRed branch again each frame. With both ships or neither in range, the outpost
		// stays yellow.
		TurnYellow();
		if(BlueShip != null && Vector3.Distance(transform.position, BlueShip.position) < 18 )
		{
			bdist = true;
		}
		if(RedShip != null && Vector3.Distance(transform.position, RedShip.position) < 18 )
		{
			rdist = true;
		}
		if(bdist && !rdist)
		{
			TurnBlue();
		}
		if(!bdist && rdist)
		{
			TurnRed();
		}
	}

	void FindShips(){
		if(GameObject.FindGameObjectWithTag("BluePlayer") != null)
		{
			BlueShip = GameObject.FindGameObjectWithTag("BluePlayer").transform;
		}
		if(GameObject.FindGameObjectWithTag("RedPlayer") != null)
		{
			RedShip = GameObject.FindGameObjectWithTag("RedPlayer").transform;
		}
	}

	void TurnYellow(){
		if(IsRed || IsBlue)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers){
				// Renderers tagged Turret keep their texture; NeutralTurretScript gives its
				// renderers that tag.
				if(r.tag != "Turret"){
					r.material.mainTexture = Resources.Load <Texture2D> ("yellow1");
				}
			}
			IsRed = false;
			IsBlue = false;
			PSS.SetYellow();
		}
	}

	void TurnBlue(){
		float BuildPct = BluePct / (buildTime*3);
		// The build meter updates on every frame the blue ship holds the outpost, not only on the
		// first.
		buildMeterScript.SetActive(BuildPct);
		if(!IsBlue)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers){
				if(r.tag != "Turret"){
					r.material.mainTexture = Resources.Load <Texture2D> ("blue1");
				}
			}
			IsBlue = true;
			PSS.SetBlue();
		}
	}

	void TurnRed(){
		if(!IsRed)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers){
				if(r.tag != "Turret"){
					r.material.mainTexture = Resources.Load <Texture2D> ("red1");
				}
			}
			IsRed = true;
			PSS.SetRed();
		}
	}
}
