/*
 * Drives the blue player's tank from keyboard or gamepad, picks a cannon target and fires on the R
 * key. Update runs movement, turning, tilt clamping, targeting, zoom and firing in that order, so
 * FireCannon uses the target chosen in the same frame. The keyboard and gamepad methods share modV
 * and the animator speeds. Each gamepad method returns early while its keyboard keys are held, so
 * only one input source moves the tank in a frame. Targets come from the TargetListManager's blue
 * target list.
 */
using UnityEngine;

public class BlueTankScript : MonoBehaviour {
	private TargetListManager targetListManager;
	private TankAnimator tankAnimator;
	private SmoothFollowCSharp smoothFollow;
	public ParticleSystem MuzzleFlash; 
	public ParticleSystem HitFlash; 
	public ParticleSystem BaseHitFlash; 
	
	public float damage = 100f;

	/// <summary>
	/// Smoothed throttle between -1 and 1, shared by Move and GamepadMove so speed eases in and out
	/// rather than jumping.
	/// </summary>
	private float modV;
	private float speed = 8f;
	private float turnSpeed = 30f;
	private float zoomLevel; 
	
	private float weaponRange = 40f;
	private float coneOfFire = 35f;
	private float cannonDamage = 200f; 
	
	private Transform LP;
	
	void Start () {
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>(); 
		tankAnimator = GetComponent<TankAnimator>(); 
		smoothFollow = Camera.main.GetComponent<SmoothFollowCSharp>(); 
		smoothFollow.Zoom(); 
		smoothFollow.distance = 5;
		smoothFollow.height = .7f;
		// Muzzle point on the barrel, used as the origin for flashes and shots.
		LP = transform.Find("body/tower/barrel/LP"); 
	}

	void Update () {
		Move();
		GamepadMove();
		Turn(); 
		GamepadTurn(); 
		PreventFlipping(); 
		AcquireTarget(); 
		EnableZoom(); 
		FireCannon(); 
	}
	
	void AcquireTarget() {
		if(tankAnimator == null) {
			return; 
		}
		
		// The target is cleared every frame and set again only if a candidate passes the range,
		// cone and line-of-sight checks.
		tankAnimator.target = null;
		
		float currentDot = 0;
		float highestLevel = 0;
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		foreach(GameObject target in targetListManager.BlueTargets) {
			if(target == null) {
				// A destroyed entry in the list is skipped; the targets after it are still checked.
				continue; 
			}
			if(target.transform.GetComponent<InitializeAI>() != null) {
				// Each listed target's health bar is hidden first; only the chosen target's bar is
				// shown again.
				target.transform.GetComponent<InitializeAI>().HideHealthbar(); 
			}
			if(Vector3.Distance(target.transform.position,transform.position) > weaponRange) {
				continue; 
			}
			
			// cos 35° ≈ 0.82, so a target counts as inside the cone when the dot product of
			// forward and its direction is at least 0.82.
			float viewAngle = Mathf.Cos(coneOfFire * Mathf.Deg2Rad); 
			Vector3 directionToTarget = (target.transform.position - transform.position).normalized;
			currentDot = Vector3.Dot(transform.forward,directionToTarget); 
			if(currentDot < viewAngle) {
						continue; 
				}
			
			// Candidates less centred than the best confirmed one are skipped, and highestLevel
			// rises only after a raycast confirms a target, so the most centred visible target
			// wins.
			if(currentDot < highestLevel) {
				continue; 
			}
			
			Vector3 position = transform.position + Vector3.up/2; 
			Vector3 forward = Vector3.Normalize(target.transform.position - transform.position); 
			RaycastHit hit;
			
			// The ray, cast from half a unit up, must hit the target itself rather than something
			// in between.
			if(Physics.Raycast(position,forward,out hit, weaponRange) && hit.transform == target.transform) {
				tankAnimator.target = target.transform;
				
				foreach(GameObject enemy in enemies) {
					enemy.transform.GetComponent<InitializeAI>().HideHealthbar(); 
					}
				if(target.transform.GetComponent<InitializeAI>() != null) target.transform.GetComponent<InitializeAI>().ShowHealthbar(); 
				
				highestLevel = currentDot; 
			}
		}
	}
	
	void FireCannon() {
	
		Vector3 position;
		ParticleSystem flare;
		RaycastHit hitInfo; 
		Vector3 forward;
		Ray ray; 
		
		if(Input.GetKeyDown(KeyCode.R) && tankAnimator.target != null) {
			position = LP.position;
			flare = (ParticleSystem)Instantiate(MuzzleFlash,position,LP.rotation);
			flare.transform.parent = transform; 
				
			// The aim vector is not normalized, so the ray starts halfway to the target: for a
			// target 20 units away it begins 10 units out.
			forward =  (tankAnimator.target.position + Vector3.up/2 - LP.position);
			ray = new Ray(position + forward/2,forward);
			// Only an object tagged exactly Enemy takes damage here, while the untargeted shot
			// below accepts any tag beginning with Enemy.
			if(Physics.Raycast(ray,out hitInfo,weaponRange) && hitInfo.transform.tag == "Enemy") {
				hitInfo.transform.gameObject.GetComponent<HealthScript>().TakeDamage(cannonDamage); 
				Instantiate(HitFlash,hitInfo.point,transform.rotation);
			}
			
		}
		
		if(Input.GetKeyDown(KeyCode.R) && tankAnimator.target == null) {
			position = LP.position;
			flare = (ParticleSystem)Instantiate(MuzzleFlash,position,LP.rotation);
			flare.transform.parent = transform; 
				
			forward = transform.forward;
			// Here forward is a unit vector, so the ray starts half a unit ahead of the muzzle.
			ray = new Ray(position + forward/2,forward);
			if(Physics.Raycast(ray,out hitInfo,weaponRange) && hitInfo.transform.tag.StartsWith("Enemy")) {
				hitInfo.transform.gameObject.GetComponent<HealthScript>().TakeDamage(cannonDamage); 
				Instantiate(HitFlash,hitInfo.point,transform.rotation);
			}
		}
	}
	
	void EnableZoom() {
		if(Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.Z)) {
			// Each press toggles between 0 (60° field of view) and 1 (20° field of view, camera
			// height 0).
			zoomLevel ++; 
			if(zoomLevel > 1) {
				zoomLevel = 0; 
			}
			if(zoomLevel == 0) {
				Camera.main.fieldOfView = 60; 
				smoothFollow.height = .4f;
			}
			if(zoomLevel == 1) {
				Camera.main.fieldOfView = 20;
				smoothFollow.height = 0f;
			}
			if(zoomLevel == 2) {
				Camera.main.fieldOfView = 10;
				smoothFollow.height = 0f;
			}
			
			// While zoomed, all child renderers are hidden; they reappear at zoom 0.
			if(zoomLevel > 0) {
				foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
					r.enabled = false; 
				}
			}
			else {
				foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
					r.enabled = true; 
				}				
			}
			
			smoothFollow.Zoom(); 
		}
	}
	
	void PreventFlipping() {
		// Roll is clamped to 45° either side of level: angles from 45 up to 180 snap to 45, and
		// angles from 180 up to 315 snap to 315 (−45).
		float localZ = transform.localEulerAngles.z;
		if(localZ > 45 && localZ < 180) {
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,45); 
			return; 
		}
		if(localZ < 315 && localZ >= 180) {
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,315); 	
			return; 
		}
	}
	
	void Move() {
		// Move forward / backward
		if(!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S))
			return; 
			
		tankAnimator.forwardSpeed = 0; 
		float modVMax = 0f; 
		
		if(Input.GetKey(KeyCode.W))
			modVMax = 1f; 
		if(Input.GetKey(KeyCode.S))
			modVMax = -1f; 
		
		
		float localX = transform.localRotation.eulerAngles.x;
		// Forward throttle is refused while the x angle lies between 90 and 310 degrees; reversing
		// is still allowed.
		if(modVMax > 0 && localX < 310 && localX > 90) {
			return; 
		}
		// Lerp by 0.02 per frame: holding W from rest gives 0.02, then about 0.04, then 0.059, so
		// movement starts on the third frame. With no keys held, GamepadMove lerps modV back
		// toward the axis value, 0 at rest.
		modV = Mathf.Lerp(modV, modVMax,.02f); 
		if(Mathf.Abs(modV) > .05f) {
			transform.Translate(Vector3.forward*speed*Time.deltaTime*modV);
			tankAnimator.forwardSpeed = speed*20*modV; 
		}
	}

	void GamepadMove() {
		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S))
			return; 
			
		tankAnimator.forwardSpeed = 0; 
		float modVMax = Input.GetAxisRaw("Vertical"); //1 = Up; -1 = Down; 0 = Neutral
		
		float localX = transform.localRotation.eulerAngles.x;
		if(modVMax > 0 && localX < 310 && localX > 90) {
			return; 
		}

		modV = Mathf.Lerp(modV, modVMax,.02f); 
		if(Mathf.Abs(modV) > .05f) {
			transform.Translate(Vector3.forward*speed*Time.deltaTime*modV);
			tankAnimator.forwardSpeed = speed*20*modV; 
		}
	}
	
	void Turn() {
		if(!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
			return; 
		
		tankAnimator.turnSpeed = 0; 
		
		if(Input.GetKey(KeyCode.A)) {
			transform.Rotate(Vector3.up * Time.deltaTime * turnSpeed * -1);
			tankAnimator.turnSpeed = turnSpeed*-1; 
		}
		if(Input.GetKey(KeyCode.D)) {
			transform.Rotate(Vector3.up * Time.deltaTime * turnSpeed);
			// Right turns set the animator turn speed only when not driving, while left turns
			// always set it.
			if(tankAnimator.forwardSpeed == 0) {
				tankAnimator.turnSpeed = turnSpeed; 
			}
		}
	}
	
	void GamepadTurn() {
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
			return; 
		
		tankAnimator.turnSpeed = 0; 
		
		float turnAmount = Input.GetAxisRaw("Horizontal");
		
		// Axis values of 0.1 or less count as no turn.
		if(Mathf.Abs(turnAmount) > .1) {
			transform.Rotate(Vector3.up * Time.deltaTime * turnSpeed * turnAmount);
			if(tankAnimator.forwardSpeed == 0) {
				tankAnimator.turnSpeed = turnSpeed*turnAmount; 
			}
		}
	}
}
