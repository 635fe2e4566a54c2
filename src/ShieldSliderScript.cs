using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shield bar for the blue player. It reads zero while no "BluePlayer" tagged object exists.
/// </summary>
public class ShieldSliderScript : MonoBehaviour {
	
	Slider slider;
	GameObject player;
	HealthScript playerHealthScript;
	
	void Awake ()
	{
		slider = GetComponent<Slider>();
		GetPlayerHealthScript();
	}
	
	void GetPlayerHealthScript ()
	{
		//find the player
		player = GameObject.FindGameObjectWithTag("BluePlayer");
		//will be false if the player is in the jeep
		if (player != null)
		{
			playerHealthScript = player.GetComponent<HealthScript>();
		}		
	}

	void Update ()
	{
		//look for player if the player stops existing
		if (player == null)
		{
			// Searches again every frame until the player reappears.
			GetPlayerHealthScript();
			slider.value = 0;
			return;
		}

		//set health value based on any perk bonuses
		slider.maxValue = playerHealthScript.maxShield;
		
		//set the fill rate
		slider.value = playerHealthScript.shield;
	}
}
