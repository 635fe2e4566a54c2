/*
 * Keeps a UI slider showing the health of the object tagged EnemyBase. Awake finds that object and
 * its HealthScript once. Update copies maxHealth and health every frame, so the bar follows
 * changes to either value.
 */
using UnityEngine;
using UnityEngine.UI;

public class RBHealthSliderScript : MonoBehaviour {

	private Slider slider;
	private GameObject player;
	private HealthScript playerHealthScript;

	void Awake () {
		slider = GetComponent<Slider>();
		GetPlayerHealthScript();
	}

	void GetPlayerHealthScript(){ 
		player = GameObject.FindGameObjectWithTag("EnemyBase");
		if (player != null) {
			playerHealthScript = player.GetComponent<HealthScript>();
		}
	}

	void Update () { 
		slider.maxValue = playerHealthScript.maxHealth;
		slider.value = playerHealthScript.health;
	}
}
