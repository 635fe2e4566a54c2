using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player jeep controller: merges touch buttons, the on-screen joystick and gamepad input, then
/// drives movement, turbo, zoom, targeting and both weapons.
/// </summary>
public class BlueJeepScript : MonoBehaviour {

	TargetListManager targetListManager;
	float steerAngleMultiplier = 1.25f;

	private WheelAnimator wheelAnimator;
	private SciFiTurret sciFiTurret;

	private SmoothFollowCSharp smoothFollow; //Variable used to call function from the main camera script

	float speed = 10f, turnSpeed = 55f;
	AudioSource audioSource;
	AudioSource audioSource2;
	private Rigidbody rigidBody;
	GameObject superHud;

	//Joystick stuff
	public SimpleJoystick joystick;
	Vector2 joystickPos;

	UnityEngine.UI.Button GunButton;
	UnityEngine.UI.Button MissileButton;
	UnityEngine.UI.Button TurboButton;
	UnityEngine.UI.Button ZoomButton;
	UnityEngine.UI.Button PauseButton;

	Color GunButtonColor;
	Color MissileButtonColor;
	Color TurboButtonColor;
	Color ZoomButtonColor;
	Color PauseButtonColor;

	bool ZoomSafety = true;
	bool PauseSafety = true;


	//Variables for FIRINCs MAH LAZORZ
    public GameObject rocket; //The rocket that will be fire from this vehicle, on surface scenese only
	public ParticleSystem MuzzleFlash; //Prefab instantiated when the player's jeep fires machine guns
	public ParticleSystem HitFlash;	//Prefab instantiated when a player's machine gun shots hit red targets
    public ParticleSystem BaseHitFlash;
	public LayerMask layerMask;
	float weaponRange = 40f;
	float coneOfFire = 22f;
	float muzzleFlashTimer;
	Transform t1; //The two gun barrels
	Transform t2;
	Ray newRay;
	float modV;
	float zoomLevel;

	//More variables for firing stuffs
	Transform LLP;	//Empty object placed on the ship's rocket launcher bay, to indicate where the
            //Proper rocket should spawn
    Transform RLP;
    bool fireFromRight;
	public AudioClip rocketFire; //Sound effect played for ordnance
	int missileCount;
	float reloadTime = 0.75f;
	bool reloading;

	public AudioClip pickUpPowerup;

    //Variables for turboz
    float turboMeter;

    Vector3 prevPos;
    bool turboLocked;

    //Variables for power-ups
    bool SuperBlastersActive = false;


	/// <summary>
	/// Ammo and turbo are filled in Awake so HUD readers see full values from the first frame.
	/// </summary>
	void Awake(){

        rigidBody = gameObject.GetComponent<Rigidbody>();
        t1 = transform.Find("body/rlaunch01/rlaunch02/Guns/t1");
        t2 = transform.Find("body/rlaunch01/rlaunch02/Guns/t2");

        missileCount = Stats.playerMaxMissiles;
        turboMeter = Stats.playerMaxTurbo;

        audioSource = GetComponent("AudioSource") as AudioSource;
        audioSource2 = transform.Find("body").GetComponent("AudioSource") as AudioSource;

    }

	void Start(){

        PauseButton = GameObject.Find("PauseButton").GetComponent<Button>();
        // Each button's pressed colour is stored so AddTouchControls can tell a press by comparing
        // the live rendered colour to it.
        PauseButtonColor = PauseButton.colors.pressedColor * PauseButton.colors.colorMultiplier;
        ZoomButton = GameObject.Find("ZoomButton").GetComponent<Button>();
        ZoomButtonColor = ZoomButton.colors.pressedColor * ZoomButton.colors.colorMultiplier;
        TurboButton = GameObject.Find("TurboButton").GetComponent<Button>();
        TurboButtonColor = TurboButton.colors.pressedColor * TurboButton.colors.colorMultiplier;
        GunButton = GameObject.Find("GunButton").GetComponent<Button>();
        GunButtonColor = GunButton.colors.pressedColor * GunButton.colors.colorMultiplier;
        MissileButton = GameObject.Find("MissileButton").GetComponent<Button>();
        MissileButtonColor = MissileButton.colors.pressedColor * MissileButton.colors.colorMultiplier;

        joystick = GameObject.Find("GamepadCanvas").GetComponentInChildren<SimpleJoystick>();


			targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
			targetListManager.AddBluePlayer(gameObject);

			GameObject.FindGameObjectWithTag("HUD").GetComponent<Canvas>().enabled = true; //Enable Jeep HUD


			wheelAnimator = GetComponent("WheelAnimator") as WheelAnimator;	//Calls the WheelAnimator

			sciFiTurret = GetComponent("SciFiTurret") as SciFiTurret; //Turret Script

			smoothFollow = Camera.main.GetComponent("SmoothFollowCSharp") as SmoothFollowCSharp; //Gets the smoothFollow script
			// Zoom is called before distance and height are set; swapping this order may change
			// the starting camera.
			smoothFollow.Zoom();
			smoothFollow.distance = 4f;
			smoothFollow.height = 0.6f;

			LLP = transform.Find("body/rlaunch01/rlaunch02/LLP");
			RLP = transform.Find("body/rlaunch01/rlaunch02/RLP");


			GameObject.Find("HUDCanvas/ScopeIcon").GetComponent<CommandIndicator>().SetBluePlayer(gameObject);

	}
	void Update(){

        // The gamepad canvas is searched for and hidden every frame while touch is unsupported.
        if (!Stats.supportsTouch)
        {
            GameObject.Find("GamepadCanvas").GetComponent<Canvas>().enabled = false;
        }

        // Touch input must run first so its GetButton flags are set before the weapon, zoom and
        // turbo steps read them.
        AddTouchControls();
		AcquireTarget();
		ShowTargetHealthBar();
		EnableZoom();
		FireRockets();
		FireMachineGuns();
        ManageTurbo();
		PreventCameraClipping();
		ManageEngineSound();
        LimitHeight();
        PreventFlipping();
    }

    void AddTouchControls()
    {
        if (!Stats.supportsTouch)
        {
            return;
        }

        // A button counts as held only while its rendered colour exactly equals the stored pressed
        // colour, so a change to the button's colour transition settings stops detection.
        if (GunButton.GetComponentInParent<CanvasRenderer>().GetColor() == GunButtonColor)
        {
			GetButton.AHeld = true;
		}

        if (MissileButton.GetComponentInParent<CanvasRenderer>().GetColor() == MissileButtonColor)
        {
            // The missile button also sets AHeld, so firing rockets from touch also fires the
            // machine guns.
            GetButton.XHeld = true;
            GetButton.AHeld = true;
        }

        if (TurboButton.GetComponentInParent<CanvasRenderer>().GetColor() == TurboButtonColor)
        {
            GetButton.BHeld = true;
        }

        if (ZoomButton.GetComponentInParent<CanvasRenderer>().GetColor() == ZoomButtonColor)
        {
            // ZoomSafety makes a held zoom button fire once; it has to be released, which clears
            // the flag, before it can fire again.
            if (!ZoomSafety)
            {
                GetButton.YPushed = true;
                ZoomSafety = true;
            }
        }
        else
        {
            ZoomSafety = false;
        }

        //Deal with pausing functions
        if (PauseButton.GetComponentInParent<CanvasRenderer>().GetColor() == PauseButtonColor)
        {
            // shouldPause is true only on the first pressed frame and false on later held frames,
            // so holding pause does not keep retriggering it.
            if (!PauseSafety)
            {
                Stats.shouldPause = true;
                PauseSafety = true;
            }
            else
            {
                Stats.shouldPause = false;
            }
        }
        else
        {
            PauseSafety = false;
        }
    }

    //Power-up: stronger machine guns for a while
    public void ActivateSuperBlasters()
    {
        SuperBlastersActive = true;
        // A second pickup during the effect cancels the earlier reset, so it lasts 30 s from then.
        CancelInvoke("DeactivateSuperBlasters");
        Invoke("DeactivateSuperBlasters", 30.0f);
    }

    void DeactivateSuperBlasters()
    {
        SuperBlastersActive = false;
    }

    void LimitHeight()
    {
        // At or above terrainHeight the jeep is put back where it was last frame; prevPos is
        // updated after the check so it always holds the last allowed position.
        if (transform.position.y >= targetListManager.terrainHeight)
        {
            transform.position = prevPos;
        }

        prevPos = transform.position;
    }

    void ManageEngineSound()
    {
        // ratio runs from 1 upward: wheel speed 900 gives 1.8, so pitch 2.26 and volume 0.81 times
        // the effects volume.
        float ratio = (Mathf.Abs(wheelAnimator.speed) / 900f) * .80f + 1f;
        audioSource.pitch = 1.0f + ratio * 0.7f;
        audioSource.volume = Stats.soundEffectsVolume * ratio * 0.45f;
    }

    void ShowTargetHealthBar()
    {
		if(sciFiTurret.target == null){return;}

        if (sciFiTurret.target.transform.GetComponent<InitializeAI>() != null)
        {
            sciFiTurret.target.transform.GetComponent<InitializeAI>().ShowHealthbar();
        }
    }

    void PreventCameraClipping()
    {
        // A ray is cast backward from camera height; if something blocks it, the camera is pulled
        // 0.05 in front of the hit so it never sits inside geometry.
        Vector3 raystart = transform.position + Vector3.up * smoothFollow.height;
        Vector3 ray = transform.forward * -1f;
        float dist = smoothFollow.GetOrigDistance();
        RaycastHit hit;


        if (Physics.Raycast(raystart, ray, out hit, dist, layerMask))
        {
            smoothFollow.distance = Vector3.Distance(raystart, hit.point) - 0.05f;
        }
        else
        {
            smoothFollow.ResetDistance();
        }
    }

	public void FillMissiles (){
		missileCount = Stats.playerMaxMissiles;
		AudioSource.PlayClipAtPoint(pickUpPowerup, transform.position, Stats.soundEffectsVolume * 0.8f);
	}

	void ManageTurbo(){ //Controls turbo meter depletion

		//See if we should lock turbo
		if(!GetButton.BHeld || turboMeter > Stats.playerMaxTurbo * 0.25f)
        {
        	turboLocked = false;
        }
        //If so, enable turbo locked (can't turbo until fully recharged)
        if (turboLocked) {
			// While locked, the meter refills at one fifth of real time and speed is not reset, so
			// the last speed stays in effect.
			turboMeter += Time.deltaTime / 5f; //Do charging and quit out
			return;
		}


        //Ordinary Changes
        turboMeter = Mathf.Clamp(turboMeter, 0f, Stats.playerMaxTurbo);

        //Make sure we check for turbo locking whem empty
        if (turboMeter == 0f)
        {  //lock it
        	turboLocked = true;
        }

        speed = Stats.playerSpeed;
        if (GetButton.BHeld)
        {

        	if (turboMeter > 0f)
            {
            	// Turbo gives 1.5 times base speed and drains one unit per second; recharge is
            	// five times slower.
            	speed = Stats.playerSpeed * 1.5f;
            	turboMeter -= Time.deltaTime;
        	}
        	else
            {
            	speed = Stats.playerSpeed;
        	}
        }
    	else { //if turbo is not held
    		turboMeter = Mathf.Min(turboMeter + Time.deltaTime / 5f, Stats.playerMaxTurbo);
    	}
    }

    void ReplenishMissiles()
    {
        if (missileCount < Stats.playerMaxMissiles)
        {
            missileCount++;
        }
    }

    public float GetTurbo()
    { //Used by the HUD meter
        return turboMeter;
    }

    public float GetMaxTurbo()
    {
        return Stats.playerMaxTurbo;
    }

    //Refill turbo meter
    public void FillTurbo()
    {
        turboMeter = Stats.playerMaxTurbo;
        AudioSource.PlayClipAtPoint(pickUpPowerup, transform.position, Stats.soundEffectsVolume * 0.8f);
    }

    public int GetMissileCount()
    {
        return missileCount;
    }

    public int GetMaxMissiles()
    {
        return Stats.playerMaxMissiles;
    }


    void Reload()
    {
        reloading = true;
        Invoke("LoadMissile", reloadTime);
    }

    void LoadMissile()
    {
        reloading = false;
    }

	void FireRockets(){
		// One rocket per call; Reload blocks the next shot for reloadTime, so holding fire gives
		// one rocket per 0.75 s.
		if(reloading || missileCount < 1) {return;} //Quit if we are either already reloading or don't have any ammunition

		if(GetButton.XHeld){
			// The launch sound plays on every ready call with fire held, and it plays before any
			// rocket is spawned.
			AudioSource.PlayClipAtPoint(rocketFire, transform.position, Stats.soundEffectsVolume);
		}

		//If we can fire a SAM, do so from where the ship's pointed
		if(GetButton.XHeld && sciFiTurret.target != null){

			Vector3 instantiatePoint;
			if(fireFromRight){
				instantiatePoint = RLP.position;
			}
			else {
				instantiatePoint = LLP.position;
			}

			// Alternates between the left and right launch points on each shot.
			fireFromRight = !fireFromRight;

			Quaternion targetRotation = Quaternion.LookRotation(sciFiTurret.target.position - instantiatePoint);

			// The rocket starts facing the jeep's direction even with a target; targetRotation is
			// computed but not applied, so homing comes from SetTarget.
			GameObject instance = (GameObject)Instantiate(rocket, instantiatePoint, transform.rotation);
				Physics.IgnoreCollision(instance.GetComponent<Collider>(), GetComponent<Collider>()); //Make them never collide
				instance.GetComponent<RocketScript>().SetTarget(sciFiTurret.target);
				missileCount--;
				Reload();
		}

		//If there's no target, fire straight ahead
		if(GetButton.XHeld && sciFiTurret.target == null){

			Vector3 instantiatePoint;
			if(fireFromRight){
				instantiatePoint = RLP.position;
			}
			else {
				instantiatePoint = LLP.position;
			}

			fireFromRight = !fireFromRight;

			GameObject instance = (GameObject)Instantiate(rocket, instantiatePoint, transform.rotation);
				Physics.IgnoreCollision(instance.GetComponent<Collider>(), GetComponent<Collider>()); //Make them never collide
				instance.transform.rotation = transform.rotation;
				missileCount--;
				Reload();

			//Send a jink vector if there's an enemy base in front of us within weapon range
			Vector3 origin = transform.position + Vector3.up / 2f;
			Vector3 direction = transform.forward;
			RaycastHit baseHit;

			if(Physics.Raycast(origin, direction, out baseHit, weaponRange) 
				&& baseHit.transform.tag == "EnemyBase"){

				// The backup point is 0.4 past the base surface along the line from the launcher,
				// so the rocket aims slightly into it, not just short.
				Vector3 JinkPoint = baseHit.point + Vector3.Normalize(baseHit.point - instantiatePoint) * 0.4f; //Acquire HP just behind target
				instance.GetComponent<RocketScript>().SetBackupTarget(JinkPoint);
			}
		}
	}

	void FireMachineGuns(){
		if (!GetButton.AHeld)
        {
			audioSource2.Stop();
			return;
		}

		if (!audioSource2.isPlaying)
        {
			audioSource2.volume = Stats.soundEffectsVolume;
			audioSource2.Play();
		}

        //Pitch
        audioSource2.pitch = 1.0f;
        if (SuperBlastersActive)
        {
            audioSource2.pitch = 1.2f;
        }


		// The timer both spaces out the effects and marks the frame for impact flashes; with Super
		// Blasters it fills twice as fast, so effects come twice as often.
		if(muzzleFlashTimer >= 0.1f){ //Spawn one puff of smoke per 0.1 seconds
			muzzleFlashTimer = 0;

			//Only play flashes when we aren't zoomed in
			//Use two barrels per jeep
			if(zoomLevel == 0){
				ParticleSystem Flash;
				Quaternion finalRotation  = Quaternion.Euler(t1.rotation.eulerAngles);
				Flash = Instantiate(MuzzleFlash, t1.position, finalRotation) as ParticleSystem;
				Flash.transform.parent = transform;

				finalRotation  = Quaternion.Euler(t2.rotation.eulerAngles);
				Flash = Instantiate(MuzzleFlash, t2.position, finalRotation) as ParticleSystem;
				Flash.transform.parent = transform;
			}
		}
		else {
			muzzleFlashTimer += Time.deltaTime;
            if (SuperBlastersActive)
            {
                muzzleFlashTimer += Time.deltaTime;
            }
		}
			//If there's a target, hone in on it, else, fire straight

			Ray newRay;
			// Shots start between the two barrels and aim half a unit above the target's origin.
			Vector3 muzzlePoint = (t1.position + t2.position)/2f;

			if(sciFiTurret.target != null){

				Vector3 targetVector = sciFiTurret.target.position;
				Vector3 projectVector = Vector3.Normalize((targetVector + Vector3.up / 2f) - muzzlePoint);

				newRay = new Ray(muzzlePoint, projectVector);

			}

			else { //No target? Fire straight ahead instead
				newRay = new Ray(muzzlePoint, transform.forward);
			}

			RaycastHit newHit;
			if (Physics.Raycast(newRay,out newHit, weaponRange, layerMask)){

				string label = newHit.transform.tag; //Easier to call this way a number of times

					//Enough time's passed, spawn an impact flash.. only for red players,
			        //each ship's jeep, and red bases

					if(muzzleFlashTimer >= 0.1f)
					{
						if(label == "Enemy" || label == "RedPlayer"|| label == "RedShield")
						{
							ParticleSystem Flash;
							Flash = Instantiate(HitFlash, newHit.point, transform.rotation) as ParticleSystem;
							Flash.transform.parent = newHit.transform;
						}

                        if (label == "EnemyGen" || label == "EnemyBase" || label == "EnemyOutpost" || label == "RedStage")
                        {
                            ParticleSystem Flash;
                            Flash = Instantiate(BaseHitFlash, newHit.point, transform.rotation) as ParticleSystem;
                            Flash.transform.parent = newHit.transform;
                        }

					}

				// && binds tighter than ||, so every "Enemy" tag takes damage, and "Red" tags do
				// unless they are "RedShield".
				if(label.StartsWith("Enemy") || label.StartsWith("Red") && !label.Equals("RedShield")){
					HealthScript enemyHealthScript = newHit.collider.GetComponentInParent(typeof(HealthScript)) as HealthScript;
					if(enemyHealthScript != null){
						// Damage scales with frame time, giving playerDPS per second; Super
						// Blasters add twice that again, three times in total.
						enemyHealthScript.TakeDamage(Stats.playerDPS * Time.deltaTime);
                        if (SuperBlastersActive)
                        {
                            enemyHealthScript.TakeDamage(Stats.playerDPS * Time.deltaTime * 2f);
                        }
                    }
				}
			}
	}

	void EnableZoom(){
		if(GetButton.YPushed){ //Jeep button's blocked out, there's a Y button detection for PC

			zoomLevel++;
			// zoomLevel only toggles between 0 and 1; wrapping above 1 means the level 2 branch is
			// never reached.
			if(zoomLevel > 1f){
				zoomLevel = 0f;
			}

			if(zoomLevel == 0f){ //Standard level of field of view
				Camera.main.fieldOfView = 60;
				smoothFollow.height = 0.4f;
			} 

			if(zoomLevel == 1f){ //First zoom level
				Camera.main.fieldOfView = 20;
				smoothFollow.height = 0f;
			} 

			if(zoomLevel == 2f){ //Second zoom level
				Camera.main.fieldOfView = 10;
				smoothFollow.height = 0f;
			}

			//Give the player a nice clear view by disabling the renderers
			if(zoomLevel > 0){
				// While zoomed the jeep's own renderers are hidden so they do not block the narrow
				// view.
				Renderer[] components = gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer g in components){
					g.enabled = false;
				}
			}
			else {
				Renderer[] components = gameObject.GetComponentsInChildren<Renderer>();
				foreach(Renderer g in components){
					g.enabled = true;
				}
			}

			smoothFollow.Zoom(); //Now zoom
		}
	}

	void AcquireTarget(){ //Identifies target red players or headquarters, based on proximity and direction
		if(sciFiTurret == null) { return; }

		// The target is cleared every frame and chosen again, so a target that leaves range, the
		// cone or line of sight is dropped at once.
		sciFiTurret.target = null;

		float bestScore = 0;
		float dotscore = 0;

		//Finding a target is only a positional operation
		foreach(GameObject thing in targetListManager.BluePlayerTargets)
        {

			if(thing == null){continue;} //Saunt check for null elements of a list
			
			if(thing.transform.GetComponent<InitializeAI>() != null)
            {
				// All health bars are hidden here; ShowTargetHealthBar later shows only the chosen
				// target's bar.
				thing.transform.GetComponent<InitializeAI>().HideHealthbar(); //Not rendering if not watching
			}

			if(Vector3.Distance(thing.transform.position, transform.position) > weaponRange)
            {
				continue;
			}

			//See if it's in a cone of fire
			float threshold = Mathf.Cos (coneOfFire * Mathf.Deg2Rad);
			Vector3 projVector = (thing.transform.position - transform.position).normalized;
			dotscore = Vector3.Dot(transform.forward, projVector);

			if(dotscore < threshold){ continue;}

			//See if it has the best dot product away from straight, if so continue, if not, next guy
			if(dotscore < bestScore){
				continue;
			}

			//See if it's in range and visible
			Ray beam = new Ray(transform.position + Vector3.up / 2f, //Target imaginary victim from turret  + HP
				Vector3.Normalize(thing.transform.position - transform.position));

				RaycastHit beamHit;
				if(Physics.Raycast(beam,out beamHit, weaponRange, layerMask)){ //Only target within range

					// A hit on the target or on a direct child counts as line of sight; deeper
					// children do not.
					if(beamHit.transform == thing.transform){
						sciFiTurret.target = thing.transform;
						bestScore = dotscore;
					}
					if(beamHit.transform.parent != null){
						if(beamHit.transform.parent == thing.transform){
							sciFiTurret.target = thing.transform;
							bestScore = dotscore;
						}
				}
			}
		}
	}

	void PreventFlipping(){ //Keeps rocket jeep from flipping over on its side when sloping

		float rot = transform.localEulerAngles.z;
		// Roll is held between -45 and 45 degrees; Euler z is given from 0 to 360, so 180 to 315
		// is the negative side.
		if(rot > 45f && rot < 180f){
			//Snap back to edge of realm of possibility
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 45f);
			return;
		}
		if(rot < 315f && rot >= 180f){
			//Snap back to edge of realm of possibility
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 315f);
			return;

		}
	}

	void FixedUpdate ()
	{

        if (wheelAnimator == null) { return; } //Ensure the wheel animator exists before doing any work

        joystickPos = joystick.JoystickPosition;

		Vector3 posBeforeMove = transform.position; //For easy reversal if out of bounds

		//FORWARD / BACKWARD
		Vector3 origin = transform.position + transform.up * 0.1f - transform.forward * 0.48f;
		RaycastHit newrayhit;
		Vector3 direction = -transform.up;
		float searchrange = 0.31f;
		float acceleration = GetButton.LeftStickYAxis;

            // The on-screen joystick replaces the gamepad axis only beyond a 0.2 dead zone.
            if (joystick.JoystickDistance > 0.2f)
            {
                acceleration = joystickPos.y;
            }

        // A short ray down from behind the centre checks for ground; when airborne a large
        // downward force is applied and drive is cut to a fifth.
        if (!Physics.Raycast(origin, direction, searchrange))
        {
			rigidBody.AddForce(-Vector3.up * 1000000f);
			acceleration /= 5f; //Damp down acceleration when not on the ground
		}

		//Keep it from driving on crazy structures it shouldn't
		float rot = transform.localRotation.eulerAngles.x;
		// Forward drive is refused when the x pitch is between 90 and 310 degrees, so forward
		// force stops on slopes steeper than about 50 degrees; reverse still works.
		if(acceleration > 0f && rot < 310f && rot > 90f){
			acceleration = 0f;
		}

        // Force is added only below the speed cap, so turbo raises the top speed rather than the
        // thrust.
        if (rigidBody.velocity.magnitude < speed){ 
            rigidBody.AddForce(transform.forward * acceleration * 280000f);
        }

		if (transform.InverseTransformDirection(rigidBody.velocity).z < 0) {
			wheelAnimator.speed = rigidBody.velocity.magnitude * -54f;		
		} else {
			wheelAnimator.speed = rigidBody.velocity.magnitude * 54f;	
		}
		Turn();

	}

	void Turn(){ //Manages steering input and steering animation

		if (wheelAnimator == null)
        {
            return;
        }

		wheelAnimator.steerAngle = 0;
		float rotationValue = GetButton.LeftStickXAxis;

        if (joystick.JoystickDistance > 0.2f)
        {
            rotationValue = joystickPos.x;
        }

		//CAREFUL: if going in reverse, reverse all steering inputs
		float goingReverse = 1f;
		// Velocity is re-aimed along the heading with its sign kept, so steering while reversing
		// does not flip the jeep forward.
		if(transform.InverseTransformDirection(rigidBody.velocity).z < 0){
			goingReverse = -1;
		}

		if (Mathf.Abs(rotationValue) > 0.1) {
            //Tweak steer angle for new physics, circumstances
			transform.Rotate(Vector3.up * Time.deltaTime * turnSpeed * rotationValue * steerAngleMultiplier);
			wheelAnimator.steerAngle = 30 * rotationValue * steerAngleMultiplier;

			//Also adjust forward velocity (still same car) so that it points straight
			float velocity = rigidBody.velocity.magnitude;
			// Turning fully redirects velocity along the new heading, so the jeep does not slide
			// sideways.
			rigidBody.velocity = transform.forward * velocity * goingReverse;
		}
		//Give a little more wheel spin
		if(wheelAnimator.steerAngle != 0 && Mathf.Abs(wheelAnimator.speed) < 80){
			wheelAnimator.speed = 80f;
		}
	}

}
