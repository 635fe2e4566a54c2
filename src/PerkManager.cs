/*
 * Keeps one perk holder alive across scene loads. It loads the saved perk points and bonus values
 * from PlayerPrefs into static fields, which other code reads through the class without needing a
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerkManager : MonoBehaviour
{
    public static int points = 0;

    public static float gunBonus;
    public static float missileBonus;
    public static float aiDamageBonus;
    public static float turretBonus;
    public static float playerHealthBonus;
    public static float playerShieldBonus;
    public static float aiHealthBonus;
    public static float baseHealthBonus;
    

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Runs after DontDestroyOnLoad, so an instance carried over from an earlier scene is
        // counted, and a newly loaded copy removes itself.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        
        // PlayerPrefs returns 0 for keys that were never saved.
        points = PlayerPrefs.GetInt("points");
        gunBonus = PlayerPrefs.GetFloat("gunBonus");
        missileBonus = PlayerPrefs.GetFloat("missileBonus");
        aiDamageBonus = PlayerPrefs.GetFloat("aiDamageBonus");
        turretBonus = PlayerPrefs.GetFloat("turretBonus");
        playerHealthBonus = PlayerPrefs.GetFloat("playerHealthBonus");
        playerShieldBonus = PlayerPrefs.GetFloat("playerShieldBonus");
        aiHealthBonus = PlayerPrefs.GetFloat("aiHealthBonus");
        baseHealthBonus = PlayerPrefs.GetFloat("baseHealthBonus");
    }
}
