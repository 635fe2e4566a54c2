/*
 * Kills the blue player registered in this object's TargetListManager when it is at or below
 * KillHeight, dealing 1000000 damage every frame it stays there; a KillHeight of zero disables the
 * component.
 */
using UnityEngine;

public class WaterDeath : MonoBehaviour {
	public float KillHeight;

	// private 
	private TargetListManager targetListManager;
	// AWAKE
	void Awake () {
		targetListManager = GetComponent<TargetListManager>();
		if (KillHeight == 0.0f) 
		{
			GetComponent<WaterDeath>().enabled = false;
		}
	}
	
	// UPDATE
	
	void Update () {
		if (targetListManager.BluePlayer == null)
		{
			return;
		}
		if (targetListManager.BluePlayer.transform.position.y <= KillHeight) 
		{
			targetListManager.BluePlayer.GetComponent<HealthScript>().TakeDamage(1000000f);
		}
	
	}

}
