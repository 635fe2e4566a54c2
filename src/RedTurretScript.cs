/*
 * Runs a red outpost turret that, once a second, picks a visible blue target from the red target
 * list, aims the SciFiTurret at it and applies one tick of damage along a ray from its barrel.
 * Awake tags the objects of all child renderers as Turret and sets the sound volume, and Start
 * finds the two barrel tips. A 0.9 s safety delays fire at each newly acquired target.
 */
using UnityEngine;

public class RedTurretScript : MonoBehaviour {
	
	private SciFiTurret sciFiTurret;
	private TargetListManager targetListManager;
	private AudioSource audioSource;

	public ParticleSystem MuzzleFlash;
	public ParticleSystem HitFlash;
	public ParticleSystem BaseHitFlash;

	private Transform target;
	private Transform previousTarget;
	private Transform BarrelTip;
	private Transform BarrelTip2;
	private float muzzleFlashTimer;
	private float weaponRange = 40f;

	private bool safetyOn;

	private bool playSound;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = Stats.soundEffectsVolume * 0.7f;
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.tag = "Turret";
		}
	}

	void Start () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		sciFiTurret = GetComponent<SciFiTurret>();
		sciFiTurret.SetRaiseBy(90f);
		BarrelTip = transform.Find("base/part-01/barrels/BarrelTip");
		BarrelTip2 = transform.Find("base/part-01/barrels/BarrelTip2");
	}
	
	float weaponTimer;
	/// <summary>
	/// Frames add to weaponTimer until it reaches 1, then one target search and one shot run and
	/// the timer restarts, so each hit applies redTurretDPS about once per second.
	/// </summary>
	void Update () {
		if (weaponTimer < 1f) {
			weaponTimer += Time.deltaTime;
			return;
		}
		weaponTimer = 0f;
		AcquireTarget();
		Fire();
	}

	/// <summary>
	/// Only a ray that hits the target's own transform counts; a hit on a child collider does not.
	/// The last qualifying entry in list order wins.
	/// </summary>
	private void AcquireTarget () {
		sciFiTurret.target = null;
		target = null;
		foreach (GameObject targetObject in targetListManager.RedTargets) {
			if (targetObject == null) {continue;}
			//Skip if out of range
			if (Vector3.Distance(targetObject.transform.position, transform.position) > weaponRange) {continue;}
			Vector3 origin = transform.position + Vector3.up/2;
			Vector3 direction = Vector3.Normalize(targetObject.transform.position - transform.position);
			RaycastHit hit;
			if (Physics.Raycast(origin, direction, out hit, weaponRange)) {
				if (hit.transform == targetObject.transform) {
					target = targetObject.transform;
				}
			}
			if (target != null) {
				sciFiTurret.target = target;
			}
		}
	}

	private void Fire () {
		playSound = false;
		if (target == null) {return;}
		// With ticks about a second apart, a new target is held for one tick: RemoveSafety fires
		// at 0.9 s, so the next tick at about 1 s fires.
		if (previousTarget != target) {
			previousTarget = target;
			safetyOn = true;
			Invoke("RemoveSafety", 0.9f);
		}
		if (safetyOn) {return;}
		playSound = true;
		audioSource.Play();
		if (muzzleFlashTimer >= -0.1f) {
			muzzleFlashTimer = 0f;
			if (target != null) {
				ParticleSystem muzzleFlash;
				Quaternion spawnRotation = Quaternion.Euler(BarrelTip.rotation.eulerAngles);
				muzzleFlash = Instantiate(MuzzleFlash, BarrelTip.position, spawnRotation) as ParticleSystem;
				muzzleFlash.transform.parent = transform;
				spawnRotation = Quaternion.Euler(BarrelTip2.rotation.eulerAngles);
				muzzleFlash = Instantiate(MuzzleFlash, BarrelTip2.position, spawnRotation) as ParticleSystem;
				muzzleFlash.transform.parent = transform;
			}
		} else {
			muzzleFlashTimer += Time.deltaTime;
		}
		ParticleSystem hitFlash;
		RaycastHit hit;
		Vector3 direction = Vector3.Normalize(target.position + Vector3.up/2 - BarrelTip.position);
		// The ray starts half a unit along the aim line from BarrelTip and aims half a unit above
		// the target's origin.
		Ray ray = new Ray(BarrelTip.position + direction/2, direction);
		if (Physics.Raycast(ray, out hit, weaponRange)) {
			string tag = hit.transform.tag;
			if (muzzleFlashTimer >= -0.1f) {
				// Unit and shield hits get HitFlash, and generator and base hits get BaseHitFlash,
				// each parented to the hit object so it follows it.
				if (tag == "BlueAI" || tag == "BluePlayer" || tag == "BlueShield") { 
					hitFlash = Instantiate(HitFlash, hit.point, transform.rotation) as ParticleSystem;
					hitFlash.transform.parent = hit.transform;
				}
				if (tag == "BlueGen" || tag == "BlueBase") { 
					hitFlash = Instantiate(BaseHitFlash, hit.point, transform.rotation) as ParticleSystem;
					hitFlash.transform.parent = hit.transform;
				}
			}
			
			if (tag.StartsWith("Blue")) {
				hit.collider.GetComponentInParent<HealthScript>().TakeDamage(Stats.redTurretDPS);
			}
		}
	}

	void ManageSound () {
		if (playSound) {
			if (!audioSource.isPlaying) {
				audioSource.volume = Stats.soundEffectsVolume * 0.7f;
				audioSource.Play();
			}
		} else {
			audioSource.Stop();
		}
	}

	void RemoveSafety() {
		safetyOn = false;
	}
}
