/*
 * Drives a red vehicle's twin-barrel gun and homing rockets. Update runs AcquireTarget, Fire,
 * FireMissiles and ManageSound in that order. AcquireTarget picks a visible target from the red
 * player target list and shares it with the SciFiTurret component, and Fire and FireMissiles then
 * read that target. ManageSound plays or stops the looping gun sound from the playSound flag that
 * Fire set in the same frame. Invoke callbacks clear the firing safety, the rocket reload and the
 * boost.
 */
using UnityEngine;

public class RedJeepFire : MonoBehaviour {

	private TargetListManager targetListManager;
	private SciFiTurret sciFiTurret;
	private NavMeshAgent agent;
	private AudioSource audioSource;
	private HealthScript HS;

	public ParticleSystem MuzzleFlash;
	public ParticleSystem HitFlash;
	public ParticleSystem BaseHitFlash;

	public LayerMask layerMask;

	public AudioClip rocketFire;
	public GameObject rocket;

	private Transform target;
	private Transform previousTarget;
	private Transform BarrelTip;
	private Transform BarrelTip2;
	private float muzzleFlashTimer;
	private float weaponRange = 40f;

	private bool safetyOn;

	private bool playSound;

	private Transform RL1;
	private Transform RL2;
	private float reloadTime = 0.75f;
	private bool reloading;
	private int missileCount;
	/// <summary>
	/// Chooses the launcher for the next rocket and flips after each shot; it starts false, so the
	/// first rocket leaves from RL2, then RL1, and so on.
	/// </summary>
	private bool fireFromRight;

	private Vector3 redBasePos;

	private bool SuperBlastersActive;

	void Start () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		targetListManager.AddRedPlayer(gameObject);
		sciFiTurret = GetComponent<SciFiTurret>();
		sciFiTurret.SetRaiseBy(87f);
		BarrelTip = transform.Find("Object01/BarrelTip1");
		BarrelTip2 = transform.Find("Object01/BarrelTip2");
		audioSource = GetComponent<AudioSource>();
		RL1 = transform.Find("Object01/RL1");
		RL2 = transform.Find("Object01/RL2");
		missileCount = Stats.redPlayerMaxMissiles;
		redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
		HS = GetComponent<HealthScript>();
	}
	
	void Update () {
		AcquireTarget();
		Fire();
		FireMissiles();
		ManageSound();
	}

	/// <summary>
	/// Boost lasts 30 seconds; calling again while active cancels the earlier deactivation, so it
	/// lasts 30 seconds from the new call.
	/// </summary>
	public void ActivateSuperBlasters () {
		SuperBlastersActive = true;
		CancelInvoke("DeactivateSuperBlasters");
		Invoke("DeactivateSuperBlasters", 30f);
	}

	void DeactivateSuperBlasters () {
		SuperBlastersActive = false;
	}

	/// <summary>
	/// target is not cleared between entries, so the last entry in list order that is in range and
	/// in line of sight wins. A ray from half a unit above the vehicle counts as clear when it hits
	/// the target itself, or any child of it except one tagged Shield.
	/// </summary>
	private void AcquireTarget () {
		sciFiTurret.target = null;
		target = null;
		foreach (GameObject targetObject in targetListManager.RedPlayerTargets) {
			if (targetObject == null) {continue;}
			//Skip if out of range
			if (Vector3.Distance(targetObject.transform.position, transform.position) > weaponRange) {continue;}
			Vector3 origin = transform.position + Vector3.up/2;
			Vector3 direction = Vector3.Normalize(targetObject.transform.position - transform.position);
			RaycastHit hit;
			if (Physics.Raycast(origin, direction, out hit, weaponRange, layerMask)) {
				if (hit.transform == targetObject.transform) {
					target = targetObject.transform;
				} else if (hit.transform.parent != null && hit.transform.tag != "Shield" && hit.transform.parent.transform == targetObject.transform) {
					target = targetObject.transform;
				}
			}
			if (target != null) {
				sciFiTurret.target = target;
			}
		}
	}

	/// <summary>
	/// Each guard returns without firing: while reloading or out of rockets, with no turret target,
	/// or, against a BlueAI unit, while RedGen's GetStatus is true or the unit is over 75 units
	/// from the EnemyBase position. Rockets are also held when the target has under 100 health
	/// while this vehicle has over 500.
	/// </summary>
	private void FireMissiles () {
		if (reloading || missileCount < 1) {return;}
		if (sciFiTurret.target == null) {return;}
		if (sciFiTurret.target.tag == "BlueAI") {
			if (targetListManager.RedGen.GetComponent<RedGenScript>().GetStatus()) {return;}
			if (Vector3.Distance(sciFiTurret.target.transform.position, redBasePos) > 75f) {return;}
		}
		if (sciFiTurret.target.GetComponent<HealthScript>().GetHealth() < 100f && HS.GetHealth() > 500f) {return;}
		if (targetListManager.BluePlayer != null) { 	
			float distance = Vector3.Distance(transform.position, targetListManager.BluePlayer.transform.position);
			if (distance < 50f) {
				// Volume falls linearly to zero at 50 units from the blue player; at 20 units it
				// is 0.6 of the effects volume.
				AudioSource.PlayClipAtPoint(rocketFire, transform.position, Stats.soundEffectsVolume * (50f - distance)/50f);
			}
		}
		Vector3 spawnPos;
		if (fireFromRight) {
			spawnPos = RL1.position;
		} else {
			spawnPos = RL2.position;
		}
		fireFromRight = !fireFromRight;
		Quaternion lookRotation = Quaternion.LookRotation(sciFiTurret.target.position - spawnPos);
		GameObject rocketInstance = (GameObject)Instantiate(rocket, spawnPos, transform.rotation);
		Physics.IgnoreCollision(rocketInstance.GetComponent<Collider>(), GetComponent<Collider>());
		rocketInstance.GetComponent<RocketScript>().SetTarget(sciFiTurret.target);
		missileCount--;
		// Blocks the next rocket for reloadTime, 0.75 s, until LoadMissile clears the flag.
		Reload();
	}

	public int GetMissileCount() {
		return missileCount;
	}

	public int GetMaxMissiles() {
		return Stats.redPlayerMaxMissiles;
	}

	public void FillMissiles () {
		missileCount = Stats.redPlayerMaxMissiles;
	}

	private void Reload () {
		reloading = true;
		Invoke("LoadMissile", reloadTime);
	}

	private void LoadMissile () {
		reloading = false;
	}

	private void Fire () {
		// Cleared first so that any early return leaves ManageSound to stop the gun sound this
		// frame.
		playSound = false;
		if (target == null) {return;}
		// A newly acquired target holds fire for 0.9 s; switching targets within that time
		// cancels the earlier RemoveSafety, so the new target gets its full 0.9 s.
		if (previousTarget != target) {
			previousTarget = target;
			safetyOn = true;
			CancelInvoke("RemoveSafety");
			Invoke("RemoveSafety", 0.9f);
		}
		if (safetyOn) {return;}
		playSound = true;
		// Muzzle flashes spawn at both barrel tips about every 0.1 s; under boost the timer gains
		// twice the frame time, so they spawn about every 0.05 s.
		if (muzzleFlashTimer >= 0.1f) {
			muzzleFlashTimer = 0f;
			if (target != null) {
				ParticleSystem muzzleFlash;
				Quaternion spawnRotation = Quaternion.Euler(BarrelTip.rotation.eulerAngles);
				muzzleFlash = Instantiate(MuzzleFlash, BarrelTip.position, spawnRotation) as ParticleSystem;
				muzzleFlash.transform.parent = transform;
				muzzleFlash = Instantiate(MuzzleFlash, BarrelTip2.position, spawnRotation) as ParticleSystem;
				muzzleFlash.transform.parent = transform;
			}
		} else {
			muzzleFlashTimer += Time.deltaTime;
			if (SuperBlastersActive) {muzzleFlashTimer += Time.deltaTime;}
		}
		ParticleSystem hitFlash;
		RaycastHit hit;
		Vector3 direction = Vector3.Normalize(target.position + Vector3.up/2 - BarrelTip.position);
		Ray ray = new Ray(BarrelTip.position + direction/2, direction);
		if (Physics.Raycast(ray, out hit, weaponRange, layerMask)) {
			string tag = hit.transform.tag;
			// Hit flashes appear only on the frame the timer crosses 0.1, which is one frame
			// before the muzzle flash resets it.
			if (muzzleFlashTimer >= 0.1f) {
				if (tag == "BlueAI" || tag == "BluePlayer" || tag == "BlueShield") { 
					hitFlash = Instantiate(HitFlash, hit.point, transform.rotation) as ParticleSystem;
					hitFlash.transform.parent = hit.transform;
				}
				if (tag == "BlueGen" || tag == "BlueBase" || tag == "BlueStage" || tag == "BlueOutpost") { 
					hitFlash = Instantiate(BaseHitFlash, hit.point, transform.rotation) as ParticleSystem;
					hitFlash.transform.parent = hit.transform;
				}
			}
			
			// Damage scales with frame time, so it totals redGunDPS per second. With boost a hit
			// gains twice that again, and BlueAI gains another 0.2, so a boosted hit on BlueAI
			// takes 3.2 times redGunDPS per second.
			if (tag.StartsWith("Blue")) {
				hit.collider.GetComponentInParent<HealthScript>().TakeDamage(Stats.redGunDPS * Time.deltaTime);
				if (SuperBlastersActive) {
					hit.collider.GetComponentInParent<HealthScript>().TakeDamage(Stats.redGunDPS * Time.deltaTime * 2f);
				}
			}
			if (tag == "BlueAI") {
				//AI are more vulnerable to this outdated tank weapon
				hit.collider.GetComponentInParent<HealthScript>().TakeDamage(Stats.redGunDPS * Time.deltaTime * 0.2f);
			}
		}
	}

	void RemoveSafety() {
		safetyOn = false;
	}

	void ManageSound() {
		if (playSound) {
			if (!audioSource.isPlaying) {
				audioSource.volume = Stats.soundEffectsVolume * 0.7f;
				audioSource.Play();
			}
		} else {
			audioSource.Stop();
		}
	}

}
