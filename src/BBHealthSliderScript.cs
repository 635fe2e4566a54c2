/*
 * Drives a UI Slider from the HealthScript on the object tagged BlueBase, which is found once in
 * Awake; every frame copies that script's maxHealth and health into the slider, so damage shows at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BBHealthSliderScript : MonoBehaviour {
  
    private Slider slider;
    private GameObject player;
    private HealthScript playerHealthScript;

    void Awake () {
        slider = GetComponent<Slider>();
        GetPlayerHealthScript();
    }

    void GetPlayerHealthScript () {
      player = GameObject.FindGameObjectWithTag("BlueBase");
      if (player != null) {
        playerHealthScript = player.GetComponent<HealthScript>();
      }
    }
    void Update () {
        slider.maxValue = playerHealthScript.maxHealth;
        slider.value = playerHealthScript.health;
    }
}
