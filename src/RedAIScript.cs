/*
 * Red AI tank that drives toward the red main target and shoots blue targets with a hitscan ray.
 * About once a second it picks a visible blue target in range from TargetListManager.RedTargets
 * and fires at it. Damage goes to the HealthScript found on or above the hit collider. Each new
 * target arms a 0.9 second safety, so switching targets costs one firing tick.
 */
using UnityEngine;

public class RedAIScript : MonoBehaviour {

	TargetListManager targetListManager;

	TankAnimator tankAnimator;

	public AudioSource audioSource;
	AudioSource audioSource2;
	
	public ParticleSystem MuzzleFlash;
	public ParticleSystem HitFlash;
	public ParticleSystem BaseHitFlash;
	
	public LayerMask layerMask;

	Transform target;
	Transform previousTarget;

	Transform BarrelTip;

	float muzzleFlashTimer = 0f;

	float weaponTimer;
	float weaponRange = 40;

	private NavMeshAgent agent;

	bool safetyOn = false;

	public bool isFiring = false;
	private bool playSound = false;
	
	void Start () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddRedAI(gameObject);
		tankAnimator = GetComponent<TankAnimator>();
		tankAnimator.SetRaiseBy(84f);
		BarrelTip = transform.Find("body/turret/barrel/BarrelTip");
		agent = GetComponent<NavMeshAgent>();
		// The destination is set once here from CommandTracker.
		agent.SetDestination(CommandTracker.GetMainTargetRed());
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = Stats.soundEffectsVolume * 0.7f;
		audioSource2 = transform.Find("body").GetComponent<AudioSource>();
	}

	void Update () {
		// weaponTimer counts seconds. When it reaches 1 it resets and targeting and firing both
		// run, so a shot happens at most about once per second.
		if (weaponTimer >= 1f) { 
			weaponTimer = 0f;
			AcquireTarget();
			Fire ();
		}else {
			weaponTimer += Time.deltaTime;
		}
	}

	void AcquireTarget(){
		tankAnimator.target = null;
		target = null;
		// Target is cleared first and only overwritten by candidates that pass both tests. The
		// last in-range, unblocked entry in the list wins, and target stays null if none pass.
		foreach(GameObject possibleTarget in targetListManager.RedTargets){
			if (possibleTarget == null){
				continue;
			}
			if (Vector3.Distance(possibleTarget.transform.position, transform.position) > weaponRange){
				continue;
			}

			Vector3 raystart = transform.position + Vector3.up / 2f;
			Vector3 raydir = Vector3.Normalize(possibleTarget.transform.position - transform.position);

			RaycastHit hit;

			// The ray starts half a unit above the tank's pivot and is filtered by layerMask. The
			// first collider hit within weaponRange decides whether the candidate is visible.
			if (Physics.Raycast (raystart, raydir, out hit, weaponRange, layerMask)){
                
				if (hit.transform == possibleTarget.transform){
					target = possibleTarget.transform;
				}else if (hit.transform.parent != null && hit.transform.tag != "Shield" && hit.transform.parent.transform == possibleTarget.transform){ 
					target = possibleTarget.transform;
				}
			}

			if (target != null) {
				tankAnimator.target = target;
			}
            
		}
	}

	void Fire () {
		playSound = false;
		if (target == null){
			return;
		}
		// A changed target arms safetyOn and schedules RemoveSafety after 0.9 seconds. With the
		// one-second tick, the first shot at a new target comes on the next tick.
		if (previousTarget != target){
			previousTarget = target;
			safetyOn = true;
			Invoke ("RemoveSafety", 0.9f);
		}
		if (safetyOn) {
			return;
		}
		playSound = true;
		audioSource.Play ();


		


		if (muzzleFlashTimer >=  -0.1f){
			muzzleFlashTimer = 0f;
			if (target != null) { 
				ParticleSystem muzzleFlash;
				Quaternion spawnRotation = Quaternion.Euler(BarrelTip.rotation.eulerAngles);
				muzzleFlash = Instantiate(MuzzleFlash, BarrelTip.position, spawnRotation) as ParticleSystem;
				muzzleFlash.transform.parent = transform;
            }
		}else {
			muzzleFlashTimer += Time.deltaTime;
		}

		// Aims at the target's pivot raised half a unit. The ray starts half a unit out from the
		// barrel tip along that direction.
		Vector3 dir = Vector3.Normalize(target.position + Vector3.up/2f - BarrelTip.position);
		
		Ray ray = new Ray(BarrelTip.position + dir / 2f, dir);
		
		RaycastHit hit;
		
		
		if (Physics.Raycast (ray, out hit, weaponRange, layerMask)){
			
			string hitTag = hit.transform.tag;

			if (muzzleFlashTimer >= -0.1f) {
				// Units and shields get HitFlash, and structures get BaseHitFlash. Each flash is
				// parented to the hit transform so it moves with what was hit.
				if (hitTag == "BlueAI" || hitTag == "BluePlayer" || hitTag == "BlueShield") {
					ParticleSystem hitSmack = Instantiate(HitFlash, hit.point, transform.rotation) as ParticleSystem;
                    hitSmack.transform.parent = hit.transform;
				}
				if (hitTag == "BlueGen" || hitTag == "BlueBase" || hitTag == "BlueStage" || hitTag == "BlueOutpost") {
					ParticleSystem hitSmack = Instantiate(BaseHitFlash, hit.point, transform.rotation) as ParticleSystem;
					hitSmack.transform.parent = hit.transform;
				}
			}
			// Any tag beginning with "Blue" takes Stats.redAIDPS damage through the first
			// HealthScript on the hit collider or its parents. Because Fire runs about once per
			// second, that amount is dealt per second.
			if (hitTag.StartsWith("Blue")){
				HealthScript healthScript = hit.collider.GetComponentInParent<HealthScript>();
				healthScript.TakeDamage(Stats.redAIDPS);
			}
		}
	}

	void RemoveSafety() { 
		safetyOn = false;
	}

	/// <summary>
	/// Thins overlapping sound around the blue player. It counts blue and red AI tanks closer to
	/// the player than this one. If more than one is closer, this tank's body sound stops, and if
	/// more than one of those is firing, its firing sound stops too. For example, three closer
	/// tanks with two firing silence both sources.
	/// </summary>
	void ManageSound(){
		if (Stats.soundEffectsVolume == 0f) { 
			return;
		}
		if (!audioSource2.isPlaying){
			audioSource2.Play();
		}

		int numberFiring = 0;
		int numberNearby = 0;
		
		if (targetListManager.BluePlayer == null) { 
			return;
		}

		Vector3 playerPos = targetListManager.BluePlayer.transform.position;
		float distToThis = Vector3.Distance(transform.position, playerPos);

		if (playSound){
			if (!audioSource.isPlaying){
				audioSource.volume = Stats.soundEffectsVolume * 0.7f;
				audioSource.Play();
				isFiring = true;
			}
		}else {
			audioSource.Stop();
			isFiring = false;
		}

		foreach (GameObject enemy in targetListManager.BlueAI) { 
			if (Vector3.Distance(enemy.transform.position, playerPos) < distToThis) {
				numberNearby++;
				if (enemy.GetComponent<BlueAIScript>().isFiring){
					numberFiring++;
				}
			}
		}
		foreach (GameObject ally in targetListManager.RedAI) { 
			if (Vector3.Distance(ally.transform.position, playerPos) < distToThis) {
				numberNearby++;
				if (ally.GetComponent<RedAIScript>().isFiring){
					numberFiring++;
				}
			}
		}

		if (numberNearby > 1) { 
			audioSource2.Stop();
		}


		if (numberFiring > 1){
			audioSource.Stop();
		}


	}

}
