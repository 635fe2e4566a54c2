using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the blue team's shield generator: while down it is repaired by the blue player standing
/// nearby, and raising it restores health, swaps visuals back and pushes everyone out of the blue
/// base.
/// </summary>
public class BlueGenScript : MonoBehaviour {

	//stub is the immaterial, ie broken, shield, replaced as the blue shield
	//trek, so to speak, when it's taken down and then replaced when it's
	//raised.
	TargetListManager targetListManager;
	Transform Stub;
	BlueBaseScript BlueBase;
	Transform BlueShip;
	bool IsUp = true;
	float PercentRepaired;
	HealthScript healthScript;
	BuildMeterScript buildMeterScript;
    Image border;
    MeshRenderer OvMesh;
    MeshRenderer OvMeshStub;
    Component halo;

	void Awake(){
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
			// Registration happens in Awake so the target list holds this generator before any
			// Start runs.
			targetListManager.AddBlueGen( gameObject ); //Add to list of enemies
            border = GameObject.Find("HUDCanvas/BBorder").GetComponent<Image>();
            OvMesh = transform.Find("OverviewMesh").GetComponent<MeshRenderer>();
            OvMeshStub = transform.Find("OvStubMesh").GetComponent<MeshRenderer>();
            halo = transform.Find("OvStubMesh").GetComponent("Halo");
			}

	void Start(){
		Stub = transform.Find("BlueGenStub");
		BlueBase = GameObject.FindGameObjectWithTag("BlueBase").GetComponent("BlueBaseScript") as BlueBaseScript;
		healthScript = GetComponent("HealthScript") as HealthScript;
		// The blue player may spawn after this object, so the lookup is retried every second
		// instead of once in Start.
		InvokeRepeating("FindBlueShip", 1f, 1f);
		buildMeterScript = GameObject.FindGameObjectWithTag("BuildMeter").GetComponent("BuildMeterScript")
				as BuildMeterScript;
	}

	void FindBlueShip(){
		//If we've got a blue player in the scene, assign that to the variable,
		//since we haven't assigned it at start EVERY first time, find the blue ship
		if(GameObject.FindGameObjectWithTag("BluePlayer") != null){
			BlueShip = GameObject.FindGameObjectWithTag("BluePlayer").transform;
		}
	}

	void Update(){
		Repair();
	}

	public bool GetStatus(){
		return IsUp;
	}

	void Repair(){
		//Blue gen slowly repairs itself, this is the method
		if(IsUp){return;} //We don't repair if the shield generator is intact

		// Repair progress only counts once a blue player has been found; until then a downed
		// shield stays down.
		if(BlueShip == null){return;} //Must have a ship to negotiateate a reapir

		//If the specified amount of time elapses, we've got a repaired shield!
		if(Vector3.Distance(transform.position, BlueShip.position) < 10f ){
			// PercentRepaired is in seconds, not a fraction: with a repair time of 20, standing
			// within 10 units for 5 seconds gives 5, shown on the meter as 0.25.
			PercentRepaired += Time.deltaTime; //Add in the amount of time, 1s per second (this is repaired by the player, via proximity)
			buildMeterScript.SetActive(PercentRepaired / Stats.blueGenRepairTime);
		}

		// Progress is kept when the player walks away, so repair resumes where it stopped.
		if( PercentRepaired >= Stats.blueGenRepairTime  ){
			ShieldUp();
		}
	}

	//Monkey crawling prevention code
	void PreventMonkeyCrawling(){
		foreach(GameObject enemy in targetListManager.RedAI){
			DealWithIntruder(enemy);
		}

		foreach(GameObject enemy in targetListManager.BlueAI){
			DealWithIntruder(enemy);
		}

		DealWithIntruder(targetListManager.BluePlayer);
		DealWithIntruder(targetListManager.RedPlayer);
	}

	/// <summary>
	/// Anything within 14 units of the base centre is moved straight outward to 18 units, keeping
	/// its direction: a unit 10 units east ends 18 units east.
	/// </summary>
	void DealWithIntruder(GameObject obj){
		if(obj == null){return;}

		if(Vector3.Distance(obj.transform.position, BlueBase.transform.position) < 14f){
			Vector3 extrudeVector = Vector3.Normalize(obj.transform.position - BlueBase.transform.position);
			obj.transform.position = BlueBase.transform.position + extrudeVector * 18f; //Push them out
		}
	}

	//Raising and lowering the shield...
	//For now we use the 'stub' or replacement shield as a sort of cloak idea
	public void ShieldUp(){

		GetComponent<MeshRenderer>().enabled = true;
		Stub.GetComponent<MeshRenderer>().enabled = false;
		BlueBase.RaiseShield();
		IsUp = true;
		healthScript.ResetHealth();
		// Clearing here means the next time the shield drops, repair starts from zero.
		PercentRepaired = 0f; //You have to wait for the *next* build cycle
		// The tag changes with state, so anything searching by "BlueGen" only finds an intact
		// generator.
		gameObject.tag = "BlueGen";
        border.enabled = true;
        OvMesh.enabled = true;
        OvMeshStub.enabled = false;
        // Halo has no public type to refer to, so its enabled flag is set through reflection.
        halo.GetType().GetProperty("enabled").SetValue(halo, true, null);
		// Pushing runs after the shield is raised, so units caught inside the base when it closes
		// end up outside it.
		PreventMonkeyCrawling();

	}

	public void ShieldDown(){
		// Guarding on IsUp makes repeated calls harmless and stops LowerShield firing twice.
		if(!IsUp){return;} //If we've already been destroyed, no changing the shield variable

		GetComponent<MeshRenderer>().enabled = false;
		Stub.GetComponent<MeshRenderer>().enabled = true;
		BlueBase.LowerShield();
		IsUp = false;
		gameObject.tag = "BlueGenDisabled";
        border.enabled = false;
        OvMesh.enabled = false;
        OvMeshStub.enabled = true;
        halo.GetType().GetProperty("enabled").SetValue(halo, false, null);
	}

}
