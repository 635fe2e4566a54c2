/*
 * Fires a red tank's cannon at blue targets. Each frame, AcquireTarget picks a visible target and
 * hands it to TankAnimator, and Fire deals one fixed-damage shot once both the 0.9 s safety for a
 * new target and the 3 s reload have passed. Start also sets the tank's nav destination to the
 * main red target.
 */
using UnityEngine;

public class RedPlayerFire : MonoBehaviour {

	private TargetListManager targetListManager;
	private TankAnimator tankAnimator;
	private NavMeshAgent agent;
	private AudioSource audioSource2;
	private BlueGenScript blueGenScript;

	public ParticleSystem MuzzleFlash;
	public ParticleSystem HitFlash;
	public ParticleSystem BaseHitFlash;

	private Transform target;
	private Transform previousTarget;
	private Transform BarrelTip;

	private float weaponRange = 40f;
	private float rateOfFire = 3f;

	private bool reloaded = true;

	private bool safetyOn;

	void Start () {
		blueGenScript = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>().BlueGen.GetComponent<BlueGenScript>();
		audioSource2 = transform.Find("t7-body").GetComponent<AudioSource>();
		
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddRedPlayer(gameObject);
		tankAnimator = GetComponent<TankAnimator>();
		tankAnimator.SetRaiseBy(87f);
		BarrelTip = transform.Find("t7-body/t7-tower/barrel/Tip");
		agent = GetComponent<NavMeshAgent>();
		agent.SetDestination(CommandTracker.GetMainTargetRed());
	}
	
	void Update () {
		AcquireTarget();
		Fire();
	}

	private void AcquireTarget () {
		tankAnimator.target = null;
		target = null;
		// target is not cleared per entry, so the last entry in list order that is in range and
		// unobstructed wins; a hit on a child of the target also counts.
		foreach (GameObject targetObject in targetListManager.RedPlayerTargets) {
			if (targetObject == null) {continue;}
			// The blue base is skipped while BlueGen's GetStatus returns true.
			if (targetObject.tag == "BlueBase" && blueGenScript.GetStatus()) {continue;}
			//Skip if out of range
			if (Vector3.Distance(targetObject.transform.position, transform.position) > weaponRange) {continue;}
			Vector3 origin = transform.position + Vector3.up/2;
			Vector3 direction = Vector3.Normalize(targetObject.transform.position - transform.position);
			RaycastHit hit;
			if (Physics.Raycast(origin, direction, out hit, weaponRange)) {
				if (hit.transform == targetObject.transform) {
					target = targetObject.transform;
				} else if (hit.transform.parent != null && hit.transform.parent.transform == targetObject.transform) {
					target = targetObject.transform;
				}
			}
			if (target != null) {
				tankAnimator.target = target;
			}
		}
	}

	private void Fire () {
		//Within range
		if (target == null) {return;}
		//If first encounter with target, safetyOn for 0.9 seconds
		if (previousTarget != target) {
			previousTarget = target;
			safetyOn = true;
			CancelInvoke("RemoveSafety");
			Invoke("RemoveSafety", 0.9f);
		}
		// The safety check above runs even during reload, so a new target seen while reloading
		// still gets its 0.9 s hold.
		if (!reloaded) {return;}
		if (safetyOn) {return;}
		audioSource2.Play();
		ParticleSystem muzzleFlash;
		muzzleFlash = (ParticleSystem)Instantiate(MuzzleFlash, BarrelTip.position, BarrelTip.rotation);
		muzzleFlash.transform.parent = transform;
		RaycastHit hit;
		// direction is not normalized, so the ray starts halfway from the tip to the aim point,
		// which sits half a unit above the target's origin.
		Vector3 direction = tankAnimator.target.position + Vector3.up/2 - BarrelTip.position;
		Ray ray = new Ray(BarrelTip.position + direction/2, direction);
		if (Physics.Raycast(ray, out hit, weaponRange)) {
			// Any tag containing Blue takes redPlayerDamage once per shot, not scaled by frame
			// time.
			if (hit.transform.tag.Contains("Blue") && hit.transform.tag != "Shield") {
				hit.transform.gameObject.GetComponentInParent<HealthScript>().TakeDamage(Stats.redPlayerDamage);
				Instantiate(HitFlash, hit.point, transform.rotation);
			}
		}
		reloaded = false;
		// With rateOfFire at 3, the tank fires at most one shot every 3 s.
		Invoke("Reload", rateOfFire);
	}

	void Reload () {
		reloaded = true;
	}

	void RemoveSafety() {
		safetyOn = false;
	}

}
