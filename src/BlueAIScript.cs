/*
 * Runs a blue AI tank's weapon: about once per second it picks a visible enemy from the shared
 * TargetListManager list, aims the SciFiTurret at it, and fires a hitscan ray that spawns flashes
 * and deals Stats.blueAIDPS through the hit object's HealthScript. Start registers the tank with
 * TargetListManager, whose lists other AI also read. A separate sound routine compares this tank
 * with other AI near the blue player to limit how many engine and firing sounds play.
 */
using UnityEngine;
using System;

public class BlueAIScript : MonoBehaviour
{
    TargetListManager targetListManager;
    SciFiTurret sciFiTurret;
    NavMeshAgent agent;
    public AudioSource audioSource;
    AudioSource audioSource2;
    public ParticleSystem MuzzleFlash;
    public ParticleSystem HitFlash;
    public ParticleSystem BaseHitFlash;
    private Transform target;
    private Transform previousTarget;
    public LayerMask layerMask;
    private Transform BarrelTip;
    private float muzzleFlashTimer;
    private bool safetyOn;
    bool playSound;
    float weaponTimer;
    public bool isFiring;
    /// <summary>
    /// Both the target search and the shot ray stop at this distance in world units.
    /// </summary>
    float weaponRange = 40;


    void Start()
    {
        targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
        targetListManager.AddBlueAI(gameObject);
        sciFiTurret = GetComponent<SciFiTurret>();
        sciFiTurret.SetRaiseBy(88);
        BarrelTip = transform.Find("body/turret01/Object01/BarrelTip");
        agent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = Stats.soundEffectsVolume * .7f;
        audioSource2 = transform.Find("body").GetComponent<AudioSource>();
    }

    void Update()
    {
        // weaponTimer accumulates frame time, so acquisition and firing happen roughly once per
        // second, which makes Stats.blueAIDPS the damage per shot.
        if (weaponTimer >= 1)
        {
            weaponTimer = 0;
            AcquireTarget();
            Fire();
        }
        else weaponTimer += Time.deltaTime;
    }

    void AcquireTarget()
    {
        // Targets are cleared first, so with no visible enemy in range the turret has no target
        // and Fire returns at once.
        sciFiTurret.target = null;
        target = null;
        foreach (GameObject enemy in targetListManager.BlueTargets)
        {
            if (enemy == null) continue;
            if (Vector3.Distance(enemy.transform.position, transform.position) > weaponRange) continue;

            // The ray starts half a unit above this tank's pivot; an enemy counts as visible only
            // if the first hit on layerMask is the enemy itself or a child of it not tagged
            // Shield.
            Vector3 position = transform.position + Vector3.up / 2;
            Vector3 direction = Vector3.Normalize(enemy.transform.position - transform.position);
            RaycastHit hit;
            if (Physics.Raycast(position, direction, out hit, weaponRange, layerMask))
            {
                if (hit.transform == enemy.transform) target = enemy.transform;
                else if (hit.transform.parent != null && hit.transform.tag != "Shield" && hit.transform.parent.transform == enemy.transform) target = enemy.transform;
            }
            // Later visible enemies overwrite earlier ones, so the last qualifying entry in
            // BlueTargets becomes the target.
            if (target != null) sciFiTurret.target = target;
        }
    }

    void Fire()
    {
        playSound = false;
        if (target == null) return;
        // A new target arms the safety and this tick returns; RemoveSafety runs after 0.9 s,
        // before the next one-second tick, so the first shot at a fresh target comes one tick
        // later.
        if (previousTarget != target)
        {
            previousTarget = target;
            safetyOn = true;
            Invoke("RemoveSafety", .9f);
        }
        if (safetyOn) return;
        playSound = true;
        
        audioSource.Play();
        if (muzzleFlashTimer >= -.1f)
        {
            muzzleFlashTimer = 0;
            if (target != null)
            {
                Quaternion rot = Quaternion.Euler(BarrelTip.rotation.eulerAngles);
                ParticleSystem flash = Instantiate(MuzzleFlash, BarrelTip.position, rot) as ParticleSystem;
                flash.transform.parent = transform;
            }
        }
        else muzzleFlashTimer += Time.deltaTime;

        // The shot aims half a unit above the target's pivot and starts half a unit out from the
        // barrel tip along that line.
        Vector3 raydir = Vector3.Normalize((target.position + Vector3.up/2) - BarrelTip.position);
        Ray ray = new Ray(BarrelTip.position + raydir/2, raydir);
        RaycastHit hitRay;
        if (Physics.Raycast(ray, out hitRay, weaponRange, layerMask))
        {
            string hitTag = hitRay.transform.tag;
            if (muzzleFlashTimer >= -.1f)
            {
                if ((hitTag == "Enemy") || (hitTag == "RedPlayer") || (hitTag == "RedShield"))
                {
                    ParticleSystem flash2 = Instantiate(HitFlash, hitRay.point, transform.rotation) as ParticleSystem;
                    // Flashes are parented to the hit transform so they move with it.
                    flash2.transform.parent = hitRay.transform;
                }
                if ((hitTag == "EnemyGen") || (hitTag == "EnemyBase") || (hitTag == "EnemyOutpost") || (hitTag == "RedStage"))
                {
                    ParticleSystem flash2 = Instantiate(BaseHitFlash, hitRay.point, transform.rotation) as ParticleSystem;
                    flash2.transform.parent = hitRay.transform;
                }
            }
            // Damages any tag starting with Enemy or Red except RedShield and RedPlayer; RedPlayer
            // is damaged by the next block, and RedShield only gets a hit flash.
            if (hitTag.StartsWith("Enemy") || (hitTag.StartsWith("Red") && !hitTag.Equals("RedShield") && !hitTag.Equals("RedPlayer")))
            {
                // Searches the hit collider's object and its ancestors, so a child collider
                // damages the unit that owns it.
                HealthScript healthScript = hitRay.collider.GetComponentInParent<HealthScript>();
                
                if (healthScript != null)
                {
                    healthScript.TakeDamage(Stats.blueAIDPS);
                }
                else if (hitRay.collider.GetComponent<HealthScript>() != null) hitRay.collider.GetComponent<HealthScript>().TakeDamage(Stats.blueAIDPS);
            }
            if (hitTag.Equals("RedPlayer"))
            {
                HealthScript healthScript = hitRay.collider.GetComponentInParent<HealthScript>();
                if (healthScript != null)
                {
                    healthScript.TakeDamage(Stats.blueAIDPS);
                }
                else if (hitRay.collider.GetComponent<HealthScript>() != null) hitRay.collider.GetComponent<HealthScript>().TakeDamage(Stats.blueAIDPS);
            }
        }
    }

    void RemoveSafety() { safetyOn = false; }

   

    /// <summary>
    /// Returns at zero effect volume; otherwise it starts the ambient body sound, then needs the
    /// blue player to compare distances.
    /// </summary>
    void ManageSound()
    {
        if (Stats.soundEffectsVolume == 0) return;
        if (!audioSource2.isPlaying) audioSource2.Play();
        int numberFiring = 0;
        int numberNearby = 0;
        if (targetListManager.BluePlayer == null) return;
        Vector3 playerPosition = targetListManager.BluePlayer.transform.position;
        float distanceToPlayer = Vector3.Distance(transform.position, playerPosition);
        
        if (playSound) 
        {
            if (!audioSource.isPlaying) 
            {
                audioSource.volume = Stats.soundEffectsVolume * .7f;
                audioSource.Play();
                isFiring = true;
            }
        }
        else 
        {
            audioSource.Stop();
            isFiring = false;
        }

        // Counts blue and red AI closer to the blue player than this tank; with two or more
        // closer, this tank's ambient sound stops, and with two or more of those firing, its
        // firing sound stops.
        foreach (GameObject friendly in targetListManager.BlueAI)
        {
            if (Vector3.Distance(friendly.transform.position, playerPosition) < distanceToPlayer)
            {
                numberNearby++;
                if (friendly.GetComponent<BlueAIScript>().isFiring) numberFiring++;
            }
        }
        foreach (GameObject enemy in targetListManager.RedAI)
        {
            if (Vector3.Distance(enemy.transform.position, playerPosition) < distanceToPlayer)
            {
                numberNearby++;
                if (enemy.GetComponent<RedAIScript>().isFiring) numberFiring++;
            }
        }
        if (numberNearby > 1) audioSource2.Stop();
        if (numberFiring > 1) audioSource.Stop();
    }
}
