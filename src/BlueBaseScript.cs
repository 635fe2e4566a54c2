/*
 * Manages the blue base: it swaps damage-stage meshes and colliders as the base's HealthScript
 * drops, calls EndGameScript.Lose at zero, and handles the blue player's death view, jeep respawn
 * and the base shield. Awake caches the DamageStage1 to DamageStage3 children and scene objects,
 * Start fixes the spawn point and loads the BlueJeep prefab, and the player flow runs KillPlayer,
 * the respawn countdown, then SpawnBlueJeep.
 */
using UnityEngine;

public class BlueBaseScript : MonoBehaviour 
{
	RespawnTextScript respawnTextScript;
	AudioSource audioSource;
	Transform Shield;
    Vector3 spawnLoc;
    GameObject BlueJeep;
    Vector3 spawnRot;
    bool spawnInProgress;
    bool BluePlayerAlive;
    public bool mapHasShields = true;
    MeshCollider mainCol;
    MeshCollider dmgLevel3Col;
    MeshCollider dmgLevel2Col;
    MeshCollider dmgLevel1Col;
    MeshRenderer mainMesh;
    MeshRenderer dmgLevel3Mesh;
    MeshRenderer dmgLevel2Mesh;
    MeshRenderer dmgLevel1Mesh;
    MeshExploder mainMeshExploder;
    HealthScript healthScript;
    /// <summary>
    /// Goes from 4 (intact) down to 1 (destroyed), one step at a time in Update.
    /// </summary>
    int damageStage = 4;
    EndGameScript endGameScript;
	
    void Awake() {
		audioSource = GetComponent<AudioSource>();
		respawnTextScript = GameObject.FindGameObjectWithTag("RespawnText").GetComponent<RespawnTextScript>();
        healthScript = GetComponent<HealthScript>();
        mainMeshExploder = GetComponent<MeshExploder>();
        mainCol = GetComponent<MeshCollider>();
        dmgLevel3Col = transform.Find("DamageStage3").GetComponent<MeshCollider>();
        dmgLevel2Col = transform.Find("DamageStage2").GetComponent<MeshCollider>();
        dmgLevel1Col = transform.Find("DamageStage1").GetComponent<MeshCollider>();
        mainMesh = GetComponent<MeshRenderer>();
        dmgLevel3Mesh = transform.Find("DamageStage3").GetComponent<MeshRenderer>();
        dmgLevel2Mesh = transform.Find("DamageStage2").GetComponent<MeshRenderer>();
        dmgLevel1Mesh = transform.Find("DamageStage1").GetComponent<MeshRenderer>();
        endGameScript = GameObject.Find("ScriptHolder").GetComponent<EndGameScript>();
    }
    void Start() 
    {
        Shield = transform.Find("BlueShield");
        // The jeep spawn point is 20 units along the base's negative right axis.
        spawnLoc = transform.position + (transform.right * -20);
        BlueJeep = Resources.Load<GameObject>("BlueJeep");
        spawnRot = new Vector3(transform.rotation.x - 270, transform.rotation.y, transform.rotation.z);
    }

	void Update() {
        // Thresholds are two thirds and one third of max health, then zero; with max 300 that is
        // below 200, below 100, then 0 or less. Each frame advances at most one stage, so a hit
        // from full health to zero takes three frames to reach Lose.
        switch(damageStage) {
            case 4: if (healthScript.GetHealth() < ((healthScript.GetMaxHealth()*2)/3)) {
                GetComponent<AudioSource>().volume = Stats.soundEffectsVolume;
                GetComponent<AudioSource>().Play();
                mainMeshExploder.Explode();
                mainMesh.enabled = false;
                mainCol.enabled = false;
                dmgLevel3Col.enabled = true;
                dmgLevel3Mesh.enabled = true;
                damageStage = 3; 
            } break;
            case 3: if (healthScript.GetHealth() < (healthScript.GetMaxHealth()/3)) {
                GetComponent<AudioSource>().volume = Stats.soundEffectsVolume;
                GetComponent<AudioSource>().Play();
                VoiceManager.Say(6);
                mainMeshExploder.Explode();
                dmgLevel3Col.enabled = false;
                dmgLevel3Mesh.enabled = false;
                dmgLevel2Col.enabled = true;
                dmgLevel2Mesh.enabled = true; 
                damageStage = 2; 
            } break;
            case 2: if (healthScript.GetHealth() <= 0) {
                mainMeshExploder.Explode();
                dmgLevel2Col.enabled = false;
                dmgLevel2Mesh.enabled = false;
                dmgLevel1Col.enabled = true;
                dmgLevel1Mesh.enabled = true; 
                damageStage = 1; 
                endGameScript.Lose();
            } break;
            // Stage 1 is final, so Lose is called only once.
            case 1: break;
        }
	}


    public void KillPlayer() 
    {
        // Nothing changes for 2.5 s; then KillPlayer2 switches to the overhead view.
        Invoke("KillPlayer2", 2.5f);
    }

    void KillPlayer2() {
        // Puts the main camera high above the map origin looking straight down, and hides the HUD
        // canvas before the respawn countdown starts.
        Camera.main.transform.position = new Vector3(0,312,0);
        Camera.main.transform.localEulerAngles = new Vector3(90, 0, 0);
        GameObject.FindGameObjectWithTag("HUD").GetComponent<Canvas>().enabled = false;
        SetBluePlayerDead();
    }

    public void SetBluePlayerDead() {
        BluePlayerAlive = false;
        respawnTextScript.StartCountdown();
    }

    public bool GetBluePlayerAlive() { return BluePlayerAlive; }

    void QueTank () 
    {
        // spawnInProgress makes repeated calls during the 10 s wait schedule only one spawn.
        if (!spawnInProgress) 
        {
            Invoke("SpawnBlueJeep", 10);
            spawnInProgress = true;
        }
    }

    public void SpawnBlueJeep() 
    {
        GameObject newJeep = (GameObject)Instantiate(BlueJeep, spawnLoc, transform.rotation);
        // The jeep gets spawnRot, then a further -90 degree yaw.
        newJeep.transform.Rotate(spawnRot);
        newJeep.transform.Rotate(new Vector3(0, -90, 0));
         
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = true;
        // Places the camera 5 units behind and 1.2 units above the new jeep, facing the same way.
        Camera.main.transform.position = newJeep.transform.position + (newJeep.transform.forward * -5) + Vector3.up * 1.2f;
        Camera.main.transform.rotation = newJeep.transform.rotation;

        // The jeep's HealthScript is given this base's position for its unique ID.
        newJeep.GetComponent<HealthScript>().SetUniqueID(transform.position);
        spawnInProgress = false;
        BluePlayerAlive = true;
    }

    public void LowerShield() 
    {
        if (mapHasShields) VoiceManager.Say(10);
        // The shield is moved 200 units below the base rather than disabled, and RaiseShield puts
        // it back; this voice line plays only on maps with shields.
        Shield.position = transform.position + (Vector3.down * 200);
    }

    public void RaiseShield() 
    {
        VoiceManager.Say(9);
        Shield.position = transform.position;
    }
}
