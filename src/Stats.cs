/*
 * Holds game-wide balance values, input flags and volume settings in static fields so they carry
 * across scene loads. Blue stats are base values scaled by PerkManager percentage bonuses, and red
 * stats are base values multiplied by redPlayerLevel; RecalcStats and Awake compute the same
 * formulas. Awake also keeps one instance alive across scenes and loads saved volumes from
 * PlayerPrefs, and Update sets supportsTouch once any touch is seen.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
	
	//no need to actually set these initial values, they get overwritten by the perkManager
	//used by perkManager
	public static float playerHealth;
	public static float playerDPS;
	public static float playerMaxShields;
	public static float playerMissileDamage;
	
	//used for red leveling
	public static float redGunDPS;
	public static float redPlayerMissileDamage;
	public static float redPlayerHealth;
	public static float blueAIDPS;
	public static float blueAIHealth;
	public static float redAIDPS;
	public static float redAIHealth;
	public static float blueTurretDPS;
	public static float blueOutpostHealth;
	public static float redTurretDPS;
	public static float redOutpostHealth;
	//RED
	public static float redPlayerLevel = 1;
	public static float playerSpeed = 10;
	
	public static int playerMaxMissiles = 10;
	public static float playerMaxTurbo = 7;
	
	public static float redPlayerDamage = 375;
	
	public static int redPlayerMaxMissiles = 10;
	public static float redPlayerMaxTurbo = 7;
	public static float redPlayerMaxShields = 250;
	
	//BASES & AI
	
	public static float blueBaseHealth = 20000;
	public static float redBaseHealth = 20000;
	public static float blueOutpostBuildTime = 8;
	public static float blueAISpawnTime = 16;
	public static float redOutpostBuildTime = 8;
	public static float redAISpawnTime = 16;
	public static float blueGenRepairTime = 20;
	public static float redGenRepairTime = 20;
	
	//INFO THAT PERSISTS ACROSS SCENE LOAD	
	public static bool supportsTouch;
	public static bool disableMenuselect;
	public static bool shouldPause;
	public static bool mouseSteeringOn;
	public static bool shouldResetGame;
	public static bool showMap;
	
	//options	
	public static float soundEffectsVolume = 1;
	public static float voiceVolume = 1;
	public static float musicVolume = 1;
	
	
	public static void RecalcStats ()
	{
		// A bonus is a percentage: a gunBonus of 25 gives 60 × 1.25 = 75 DPS.
		playerDPS = 60 * (1+PerkManager.gunBonus / 100.0f);
		playerMissileDamage = 200 * (1+PerkManager.missileBonus / 100.0f);
		blueAIDPS = 60 * (1+PerkManager.aiDamageBonus / 100.0f);
		blueTurretDPS = 35 * (1+ PerkManager.turretBonus / 100.0f);
		playerHealth = 1500 * (1+ PerkManager.playerHealthBonus / 100.0f);
		playerMaxShields = 250 * (1+PerkManager.playerShieldBonus / 100.0f);
		blueAIHealth = 1000 * (1+PerkManager.aiHealthBonus / 100.0f);
		blueOutpostHealth = 1100 *(1+ PerkManager.baseHealthBonus / 100.0f);
				
		// Red values scale linearly with level, so level 2 gives 120 gun DPS and 3000 health.
		redGunDPS = 60 * redPlayerLevel;
		redPlayerMissileDamage = 200 * redPlayerLevel;
		redAIDPS = 60* redPlayerLevel;
		redTurretDPS = 35* redPlayerLevel;
		redPlayerHealth = 1500* redPlayerLevel;
		redPlayerMaxShields = 250* redPlayerLevel;
		redAIHealth = 1000 *redPlayerLevel;
		redOutpostHealth = 1100 * redPlayerLevel;
	}
	
	void Awake () {
	
		//initializing these stats here because perkmanager hasn't grabbed them yet
		//NOTE: must always change this to match what is in playerperkmanager
		playerDPS = 60 * (1+PerkManager.gunBonus / 100.0f);
		playerMissileDamage = 200 * (1+PerkManager.missileBonus / 100.0f);
		blueAIDPS = 60 * (1+PerkManager.aiDamageBonus / 100.0f);
		blueTurretDPS = 35 * (1+ PerkManager.turretBonus / 100.0f);
		playerHealth = 1500 * (1+ PerkManager.playerHealthBonus / 100.0f);
		playerMaxShields = 250 * (1+PerkManager.playerShieldBonus / 100.0f);
		blueAIHealth = 1000 * (1+PerkManager.aiHealthBonus / 100.0f);
		blueOutpostHealth = 1100 *(1+ PerkManager.baseHealthBonus / 100.0f);
		
		redGunDPS = 60 * redPlayerLevel;
		redPlayerMissileDamage = 200 * redPlayerLevel;
		redAIDPS = 60* redPlayerLevel;
		redTurretDPS = 35* redPlayerLevel;
		redPlayerHealth = 1500* redPlayerLevel;
		redPlayerMaxShields = 250* redPlayerLevel;
		redAIHealth = 1000 *redPlayerLevel;
		redOutpostHealth = 1100 * redPlayerLevel;
		
		
		// The object is made persistent first, then destroyed if another Stats already exists.
		// Because the fields are static, the values above are computed either way.
		DontDestroyOnLoad(gameObject);
		if (FindObjectsOfType(GetType()).Length > 1) {
			Destroy(gameObject);
		}	
		
		//load persisted option values
		if (PlayerPrefs.HasKey("soundVolume"))
		    soundEffectsVolume = PlayerPrefs.GetFloat("soundVolume");
		// Each volume keeps its default of 1 when no value has been saved under its key.
		if (PlayerPrefs.HasKey("musicVolume"))
		    musicVolume = PlayerPrefs.GetFloat("musicVolume");
		if (PlayerPrefs.HasKey("voiceVolume"))
		    voiceVolume = PlayerPrefs.GetFloat("voiceVolume");
	}
	
	void Update ()
	{
		// supportsTouch is only set here and not cleared, so a single touch marks the device as
		// touch-capable for the rest of the run.
		if(Input.touchCount > 0 )
		{
			supportsTouch = true;
		}
	
		
	}
}
