/*
 * Red shield generator that keeps the red base's shield raised while it is up, and lets the red
 * player jeep rebuild it after it goes down. ShieldDown hides the generator, lowers the base
 * shield and retags it. Repair runs every frame and counts the seconds the red jeep spends within
 * 15 units. When that count reaches Stats.redGenRepairTime, ShieldUp restores everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedGenScript : MonoBehaviour {

	TargetListManager targetListManager;

	Transform Stub;
	RedBaseScript RedBase;
	Transform RedShip;
	float PercentRepaired = 0;

	HealthScript healthScript;

	bool IsUp = true;

	Image border;

	MeshRenderer OvMesh;
	MeshRenderer OvMeshStub;
	Component halo;

	void Awake () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddRedGen(gameObject);
		border = GameObject.Find("HUDCanvas/RBorder").GetComponent<Image>();
		OvMesh = transform.Find("OverviewMesh").GetComponent<MeshRenderer>();
		OvMeshStub = transform.Find("OvStubMesh").GetComponent<MeshRenderer>();
		halo = transform.Find("OvStubMesh").GetComponent("Halo");
	}

	void Start () {
		Stub = transform.Find("RedGenStub");
        RedBase = GameObject.FindGameObjectWithTag("EnemyBase").GetComponent<RedBaseScript>();
        healthScript = GetComponent<HealthScript>();
		// The red jeep is looked up again every second, since RedBaseScript spawns a new instance
		// after each death.
		InvokeRepeating("FindRedShip", 1f, 1f);
	}

	void Update () {
		Repair();
	}

	public bool GetStatus(){
		return IsUp;
	}

	void FindRedShip () {
		if(GameObject.FindGameObjectWithTag("RedPlayer") != null){
			RedShip = GameObject.FindGameObjectWithTag("RedPlayer").transform;
		}
	}

	void Repair(){ 
		if (IsUp){
			return;
		}
		if (RedShip == null) {
			return;
		}
		if (Vector3.Distance(transform.position, RedShip.position) < 15f) {
			// PercentRepaired keeps its total when the jeep leaves range. With a repair time of
			// 10, the jeep needs 10 seconds in range altogether, in any number of visits.
			PercentRepaired += Time.deltaTime;
		}
		if (PercentRepaired >= Stats.redGenRepairTime){
			ShieldUp ();
		}
	}

	void PreventMonkeyCrawling () {
		foreach (GameObject target in targetListManager.RedAI){
			DealWithIntruder(target);
		}
		foreach (GameObject target in targetListManager.BlueAI){
			DealWithIntruder(target);
		}

		DealWithIntruder(targetListManager.BluePlayer);
		DealWithIntruder(targetListManager.RedPlayer);
	}

	void DealWithIntruder(GameObject obj) {
		if (obj == null){
			return;
		}
		if (Vector3.Distance(obj.transform.position, RedBase.transform.position) < 14f) {
			Vector3 outofbase = Vector3.Normalize(obj.transform.position - RedBase.transform.position);
			// Anything within 14 units of the base is moved out to 18 units along the line from
			// the base, so no unit is left inside the raised shield.
			obj.transform.position = RedBase.transform.position + outofbase * 18f;
		}
	}

	public void ShieldUp () {
		GetComponent<MeshRenderer>().enabled = true;
		Stub.GetComponent<MeshRenderer>().enabled = false;
		RedBase.RaiseShield();
		IsUp = true;
		healthScript.ResetHealth();
		PercentRepaired = 0;
		gameObject.tag = "EnemyGen";
        border.enabled = true;
		OvMesh.enabled = true;
		OvMeshStub.enabled = false;
		// Halo has no public scripting type, so its enabled property is set through reflection.
		halo.GetType().GetProperty("enabled").SetValue(halo, true, null);
		PreventMonkeyCrawling();
	}
	public void ShieldDown () {
		// While the generator is down, further calls do nothing, so the base's voice line and
		// shield move happen once per outage.
		if (!IsUp){
			return;
		}
		GetComponent<MeshRenderer>().enabled = false;
		Stub.GetComponent<MeshRenderer>().enabled = true;
		RedBase.LowerShield();
		IsUp = false;
		gameObject.tag = "EnemyGenDisabled";
        border.enabled = false;
		OvMesh.enabled = false;
		OvMeshStub.enabled = true;
		halo.GetType().GetProperty("enabled").SetValue(halo, false, null);
	}
}
