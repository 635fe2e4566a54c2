/*
 * Drives a blue turret that, about once a second, picks a visible target from the blue target list
 * and fires at it. Update gates both calls on weaponTimer, so each confirmed hit deals
 * Stats.blueTurretDPS roughly once per second. A newly chosen target starts a 0.9-second safety,
 * cleared through an Invoke of RemoveSafety, before damage begins. Awake tags all child renderers
 * as Turret.
 */
using UnityEngine;

public class BlueTurretScript : MonoBehaviour {
	private SciFiTurret sciFiTurret; 
	private TargetListManager targetListManager;
	private AudioSource audioSource;
	
	public ParticleSystem MuzzleFlash; 
	public ParticleSystem HitFlash; 
	public ParticleSystem BaseHitFlash; 
	
	private float weaponRange = 40f;
	private float weaponTimer; 
	
	private Transform target; 
	private Transform previousTarget; 
	private Transform BarrelTip;
	private Transform BarrelTip2;
	private float muzzleFlashTimer;
	
	private bool safetyOn;
	private bool playSound; 

	
	void Awake() {
		audioSource = GetComponent<AudioSource>(); 
		// Turret sound plays at 70% of the sound-effects volume.
		audioSource.volume = Stats.soundEffectsVolume*.7f;
		
		foreach(Renderer child in gameObject.GetComponentsInChildren<Renderer>()) {
            child.tag = "Turret";
    	}
	}
	
	void Start () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>(); 
		sciFiTurret = GetComponent<SciFiTurret>(); 
		sciFiTurret.SetRaiseBy(90);
		BarrelTip = transform.Find("base/part-01/barrels/BarrelTip"); 
		BarrelTip2 = transform.Find("base/part-01/barrels/BarrelTip2"); 
	}

	void Update () {
		if(weaponTimer < 1) {
			weaponTimer += Time.deltaTime; 
			return; 
		}
		
		weaponTimer = 0f; 
		AcquireTarget(); 
		Fire();
		
	}
	
	void AcquireTarget() {
		
		sciFiTurret.target = null; 
		target = null; 
		
		foreach(GameObject enemyToCheck in targetListManager.BlueTargets) {
			if(enemyToCheck == null) {
				continue; 
			}
		
			// Range is measured from the parent object's position, not the turret's own.
			if(Vector3.Distance(enemyToCheck.transform.position,transform.parent.position) > weaponRange) {
				continue;
			}
			
			Vector3 position = transform.position + Vector3.up/2; 
			Vector3 forward = Vector3.Normalize(enemyToCheck.transform.position - transform.position); 
			RaycastHit hit;
			
			// Later entries overwrite earlier ones, so the last visible target in range becomes
			// the target.
			if(Physics.Raycast(position,forward,out hit, weaponRange) && hit.transform == enemyToCheck.transform) {
				target = enemyToCheck.transform; 
			}
			
			if(target != null) {
				sciFiTurret.target = target;
			}
		}
	}
	
	
	void Fire() {
		playSound = false;
		if(target == null) {
			return; 	
		}
		
		// Switching to a new target holds fire for 0.9 seconds; the timer is not restarted while
		// the target stays the same.
		if(previousTarget != target) {
			previousTarget = target; 
			safetyOn = true; 
			Invoke("RemoveSafety",.9f); 
		}
		
		if(safetyOn) {
			return; 	
		}
		
		playSound = true; 
		audioSource.Play(); 
		
		if(muzzleFlashTimer >= -.1f) {
			muzzleFlashTimer = 0; 
			
			if(target != null) {
				Quaternion rotation = Quaternion.Euler(BarrelTip.rotation.eulerAngles); 
				ParticleSystem flare = (ParticleSystem)Instantiate(MuzzleFlash,BarrelTip.position,rotation);
				flare.transform.parent = transform; 
				
				rotation = Quaternion.Euler(BarrelTip2.rotation.eulerAngles); 
				flare = (ParticleSystem)Instantiate(MuzzleFlash,BarrelTip2.position,rotation);
				flare.transform.parent = transform; 
			}
		}
		else {
			muzzleFlashTimer += Time.deltaTime; 
		}
		
		// Aims at half a unit above the target and starts the ray half a unit past the barrel tip.
		Vector3 forward = Vector3.Normalize(target.position + Vector3.up/2 - BarrelTip.position);
		Ray ray = new Ray(BarrelTip.position + forward/2, forward); 
		RaycastHit hitInfo;
		if(Physics.Raycast(ray,out hitInfo,weaponRange)) {
			string targetTag = hitInfo.transform.tag;
			// Hit particles
			if(muzzleFlashTimer >= -.1f) {
				// Unit and red-player hits get HitFlash, while generator and base hits get
				// BaseHitFlash, each parented to the object that was hit.
				if(targetTag == "Enemy" || targetTag == "RedPlayer" || targetTag == "RedShield") { 
					ParticleSystem hit = (ParticleSystem)Instantiate(HitFlash,hitInfo.point,transform.rotation);
					hit.transform.parent = hitInfo.transform; 
				}
				if(targetTag == "EnemyGen" || targetTag == "EnemyBase") {
					ParticleSystem hit = (ParticleSystem)Instantiate(BaseHitFlash,hitInfo.point,transform.rotation);
					hit.transform.parent = hitInfo.transform; 
				}
			}
			
			if(targetTag.StartsWith("Enemy") || targetTag.StartsWith("Red")) {
				// Health is looked up from the hit collider upward, so hitting a child part still
				// damages its owner.
				HealthScript h = hitInfo.collider.GetComponentInParent<HealthScript>();
				if(h != null) {
					h.TakeDamage(Stats.blueTurretDPS);
				} 
			}
		}
	}
	
	void ManageSound() {
		if(playSound) {
			if(!audioSource.isPlaying) {
				audioSource.volume = Stats.soundEffectsVolume*.7f;
				audioSource.Play(); 
			}
		}
		else {
			audioSource.Stop(); 
		}
	}
	
	void RemoveSafety() {
		safetyOn = false; 	
	}
}
