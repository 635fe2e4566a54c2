/*
 * Drives a UI Slider from the blue player's HealthScript each frame. While no player is found, or
 * the found one has been destroyed, it shows 0 and searches again by the BluePlayer tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSliderScript : MonoBehaviour {
    private Slider slider;
    private GameObject player;
    private HealthScript playerHealthScript;


	// Use this for initialization
	void Awake () {
        slider = GetComponent<Slider>();
        GetPlayerHealthScript();
	}
	
    private void GetPlayerHealthScript()
    {
        player = GameObject.FindGameObjectWithTag("BluePlayer");
        if(player != null)
        {
            playerHealthScript = player.GetComponent<HealthScript>();
        }
    }
	// Update is called once per frame
	void Update () {
        // Unity's null check is also true once the player object is destroyed, so this branch
        // picks up a respawned player. maxValue is set before value so the new value is clamped
        // against the current maximum.
        if (player == null)
        {
            GetPlayerHealthScript();
            slider.value = 0;
        }
        else
        {
            slider.maxValue = playerHealthScript.maxHealth;
            slider.value = playerHealthScript.health;
        }
    }
}
