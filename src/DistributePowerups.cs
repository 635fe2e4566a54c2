/*
 * Places one health and one ammo powerup at each neutral outpost when the scene starts, then
 * disables itself.
 */
using UnityEngine;

public class DistributePowerups : MonoBehaviour {
	GameObject Health;
	GameObject Ammo;
	// Use this for initialization
	void Start () {
		Health = Resources.Load<GameObject>("HealthPowerup");
		Ammo = Resources.Load<GameObject>("AmmoPowerup");
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NeutralOutpost")) {
			// Health sits 8.5 units along the outpost's up axis and ammo 8.5 the other way, each
			// raised half a unit in world space.
			Instantiate(Health, obj.transform.position + obj.transform.up * 8.5f + Vector3.up * .5f, Quaternion.identity);
			Instantiate(Ammo, obj.transform.position + obj.transform.up * -8.5f + Vector3.up * .5f, Quaternion.identity);
		}
		this.enabled = false;
	}
}
