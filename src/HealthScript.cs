/*
 * Tracks hit points and an optional regenerating shield for any tagged unit, base, outpost,
 * generator or player. Awake picks the starting health from Stats by tag and records it as the
 * maximum. TakeDamage spends shield before health and pauses shield regrowth, which Update resumes
 * after three seconds. When health reaches zero, NoHealth plays effects and then acts by tag: it
 * destroys and unregisters units and players, lowers an outpost stage or drops a generator shield.
 * Bases only stay clamped at zero.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour
{

    /// <summary>
    /// Used only when the tag matches none of the cases in Awake; whatever value is left then
    /// becomes maxHealth.
    /// </summary>
    public float health = 1000f;
    public float maxHealth = 1f;

    private TargetListManager targetListManager;
    public ParticleSystem Explosion;
    public AudioClip explosionSound;

    public bool HasShield;
    public float shield;
    public float maxShield;
    private Vector3 uniqueID;
    private MeshExploder meshExploder;
    private bool muteBBUA;
    private bool muteRBUA;

    /// <summary>
    /// Seconds left before the shield starts regrowing; TakeDamage sets it to 3 and Update counts
    /// it down.
    /// </summary>
    private float shieldTimer;

    /// <summary>
    /// Tags are checked one by one, so an object with none of these tags keeps its inspector
    /// health. Player tags also fill the shield to its maximum. The health left at the end becomes
    /// maxHealth, which ResetHealth and Heal scale from.
    /// </summary>
    public void Awake()
    {
        if (transform.tag == "BlueBase")
        {
            health = Stats.blueBaseHealth;
        }
        if (transform.tag == "EnemyBase")
        {
            health = Stats.redBaseHealth;
        }
        if (transform.tag == "BlueOutpost")
        {
            health = Stats.blueOutpostHealth;
        }
        if (transform.tag == "EnemyOutpost")
        {
            health = Stats.redOutpostHealth;
        }
        if (transform.tag == "BlueAI")
        {
            health = Stats.blueAIHealth;
        }
        if (transform.tag == "Enemy")
        {
            health = Stats.redAIHealth;
        }
        if (transform.tag == "BluePlayer")
        {
            maxShield = Stats.playerMaxShields;
            shield = maxShield;
            health = Stats.playerHealth;
        }
        if (transform.tag == "RedPlayer")
        {
            maxShield = Stats.redPlayerMaxShields;
            shield = maxShield;
            health = Stats.redPlayerHealth;
        }
        maxHealth = health;
        // Requires an object named ScriptHolder carrying TargetListManager; NoHealth uses it to
        // unregister destroyed units and players.
        targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();

        // Only objects with a MeshExploder child get the mesh burst in NoHealth.
        if (GetComponentInChildren<MeshExploder>() != null)
        {
            meshExploder = GetComponentInChildren<MeshExploder>();
        }
    }

    public bool CheckHasShield()
    {
        return HasShield;
    }

    /// <summary>
    /// True once at least one whole point of shield remains; a fractional remainder counts as no
    /// shield.
    /// </summary>
    public bool CheckShield()
    {
        if (shield >= 1f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The shield regrows only when HasShield is set. After the damage timer runs out it gains 25
    /// points per second, capped at maxShield. Example: from 0 with maxShield 100, it is full 4
    /// seconds after the 3-second pause ends.
    /// </summary>
    private void Update()
    {
        if (!HasShield)
        {
            return;
        }
        if (shieldTimer <= 0)
        {
            shieldTimer = 0;
            shield += Time.deltaTime * 25f;
        } else
        {
            shieldTimer -= Time.deltaTime;
        }

        if (shield > maxShield)
        {
            shield = maxShield;
        }
    }

    /// <summary>
    /// The voice line for each base plays at most once every 12 seconds. The mute flag is cleared
    /// by Invoke using the method name, so renaming UnmuteBBUA or UnmuteRBUA stops the reset
    /// without any compile error.
    /// </summary>
    public void TakeDamage(float damageAmount)
    {
        if (gameObject.tag == "BlueBase" && !muteBBUA)
        {
            VoiceManager.Say(5);
            muteBBUA = true;
            Invoke("UnmuteBBUA", 12f);
        }
        if (gameObject.tag == "EnemyBase" && !muteRBUA)
        {
            VoiceManager.Say(7);
            muteRBUA = true;
            Invoke("UnmuteRBUA", 12f);
        }
        // The shield absorbs damage first. Example: shield 50 and damage 80 leave shield 0 and 30
        // for health; shield 50 and damage 20 leave shield 30 and nothing for health. Any hit
        // restarts the 3-second regrowth pause.
        if (HasShield)
        {
            shieldTimer = 3f;
            if (damageAmount >= shield)
            {
                damageAmount -= shield;
                shield = 0.0f;
            }
            if (damageAmount < shield)
            {
                shield -= damageAmount;
                damageAmount = 0f;
            }
        }

        health -= damageAmount;
        
        // Outposts keep their negative overflow so NoHealth can carry it into the next stage
        // through ResetHealth(health); every other tag is clamped to 0.
        if (health <= 0f) {
            if (!gameObject.tag.Contains("Outpost"))
            {
                health = 0f;
            }
            NoHealth();
        }
    }

    public void ResetHealth()
    {
        health = maxHealth;
    }

    /// <summary>
    /// Adds x to the maximum. NoHealth calls it with a negative remainder: maxHealth 500 and health
    /// -20 restart the outpost at 480.
    /// </summary>
    public void ResetHealth(float x)
    {
        health = maxHealth + x;
    }

    public float GetHealth()
    {
        return health;
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    /// <summary>
    /// Bases never explode or get destroyed here; their health just stays at 0.
    /// </summary>
    private void NoHealth()
    {
        if (gameObject.tag.Contains("Base"))
        {
            return;
        }

        if (meshExploder != null)
        {
            meshExploder.Explode();
        }        

        // play explosion sound if clip is assigned
        if (explosionSound != null)
        {
            // Needs Camera.main. Volume falls linearly with camera distance: at 20 units it is
            // (50-20)/50 = 0.6. From 50 units outward the clamp gives 0, and beyond 70 nothing is
            // played.
            float dist = Vector3.Distance(transform.position, Camera.main.transform.position);
            float value = Mathf.Clamp((50f - dist) / 50f, 0f, 1f);
            if (dist < 70f)
            {
                AudioSource.PlayClipAtPoint(explosionSound, transform.position, value * Stats.soundEffectsVolume);
            }
        }

        // create cool explosion 
        if (Explosion != null)
        {
            Instantiate(Explosion, transform.position, transform.rotation);
        }

        // The tag decides the outcome. AI units and players are removed from TargetListManager
        // before Destroy, so the target lists drop them. Generators and outposts survive and only
        // change state.
        if (gameObject.tag.Equals("BlueAI"))
        {
            targetListManager.RemoveBlueAI(gameObject);
            Destroy(gameObject);
        }
        else if (gameObject.tag.Equals("Enemy"))
        {
            targetListManager.RemoveRedAI(gameObject);
            Destroy(gameObject);
        }
        else if (gameObject.tag.StartsWith("EnemyGen"))
        {
            gameObject.GetComponent<RedGenScript>().ShieldDown();
        }
        else if (gameObject.tag.StartsWith("BlueGen"))
        {
            gameObject.GetComponent<BlueGenScript>().ShieldDown();
        }        
        else if (gameObject.tag.Equals("BlueOutpost"))
        {
            gameObject.GetComponent<BlueOutpostScript>().DecrementStages();
            // Restores health for the outpost's next stage, minus the overflow from the killing
            // hit.
            ResetHealth(health);
        }
        else if (gameObject.tag.Equals("EnemyOutpost"))
        {
            gameObject.GetComponent<RedOutpostScript>().DecrementStages();
            ResetHealth(health);
        }
        else if (gameObject.tag.Equals("BluePlayer"))
        {
            targetListManager.RemoveBluePlayer();
            // Needs the matching base tag to be present; its base script is told the player died.
            GameObject b = GameObject.FindGameObjectWithTag("BlueBase");
            b.GetComponent<BlueBaseScript>().KillPlayer();
            Destroy(gameObject);
        }
        else if (gameObject.tag.Equals("RedPlayer"))
        {
            targetListManager.RemoveRedPlayer();
            GameObject b = GameObject.FindGameObjectWithTag("EnemyBase");
            b.GetComponent<RedBaseScript>().SetPlayerDead();
            Destroy(gameObject);
        }
        else
        {        
            Destroy(gameObject);
        }
    }

    private void UnmuteBBUA()
    {
        muteBBUA = false;
    }

    private void UnmuteRBUA()
    {
        muteRBUA = false;
    }

    public void SetUniqueID(Vector3 vec3)
    {
        uniqueID = vec3;
    }

    public Vector3 GetUniqueID()
    {
        return uniqueID;
    }

    /// <summary>
    /// Restores a quarter of maxHealth, capped at the maximum: with maxHealth 400, health 350
    /// becomes 400, not 450.
    /// </summary>
    public void Heal()
    {
        health += maxHealth / 4f;
        if (health > maxHealth)
        {
            health = maxHealth;
        }
    }
}
