/*
 * Shows the blue player's missile count on this object's slider, scaled to the jeep's maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissileSliderScript : MonoBehaviour {
    Slider slider;
    GameObject player;
    BlueJeepScript jeepScript;

    void Awake() {
        slider = GetComponent<Slider>();
        GetJeepScript();
    }

    void GetJeepScript() {
        player = GameObject.FindGameObjectWithTag("BluePlayer");
        if (player != null) {
            jeepScript = player.GetComponent<BlueJeepScript>();
        }
    }
	
	/// <summary>
	/// Until an object tagged BluePlayer exists, the lookup is retried every frame and the bar
	/// shows empty.
	/// </summary>
	void Update () {
        if (player == null) {
            GetJeepScript();
            slider.value = 0;
            return;
        }

        slider.maxValue = jeepScript.GetMaxMissiles();
        slider.value = jeepScript.GetMissileCount();
	}
}
