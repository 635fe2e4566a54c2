/*
 * Mirrors the blue player's turbo on a UI slider, setting its maximum and value each frame; while
 * no object tagged BluePlayer exists, it retries the lookup and shows zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurboSliderScript : MonoBehaviour {

	private Slider slider;
	private GameObject player;
	private BlueJeepScript jeepScript;
	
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
	
	void Update() {
		if (player == null) {
			GetJeepScript();
			slider.value = 0f;
			return;
		}

		slider.maxValue = jeepScript.GetMaxTurbo();
		slider.value = jeepScript.GetTurbo();
	}

}
