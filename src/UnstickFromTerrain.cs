/*
 * Rights an object tipped onto its side or roof, checking every 0.2 s, and kills it once it falls
 * below the map, checking every second; both checks start after 1 s.
 */
using UnityEngine;

public class UnstickFromTerrain : MonoBehaviour {

	// START

	void Start () {

		InvokeRepeating("Unstick", 1.0f, 0.2f);

		InvokeRepeating("FallThroughMapEqualsKill", 1.0f, 1.0f);
	}

	// FUNCTIONS

	void Unstick() {

		// unstick z
		if (((transform.eulerAngles.z > 80.0f) && (transform.eulerAngles.z < 110.0f))
			||                              
			((transform.eulerAngles.z < 280.0f) && (transform.eulerAngles.z > 260.0f)))
		{
			// eulerAngles range from 0 to 360, so 260 to 280 is a tilt of about -90; z = 95 resets
			// to 0, while z = 60 is left.
			Vector3 stickz = transform.eulerAngles;
			stickz.z = 0;
			transform.eulerAngles = stickz;
		}

		// unstick x
		if (((transform.eulerAngles.x > 80.0f) && (transform.eulerAngles.x < 110.0f))
			||                              
			((transform.eulerAngles.x < 280.0f) && (transform.eulerAngles.x > 260.0f)))
		{
			Vector3 stickx = transform.eulerAngles;
			stickx.x = 0;
			transform.eulerAngles = stickx;
		}

		//backup unstick for when it is upsidedown
		if (transform.eulerAngles.z > 170.0f)
		{
			if (transform.eulerAngles.z < 190.0f)
			{
				Vector3 stickz = transform.eulerAngles;
				stickz.z = 0;
				transform.eulerAngles = stickz;
			}
		}
	}

	void FallThroughMapEqualsKill() {
		if (transform.position.y < -15.0f ) {
			// Below y = -15 it takes 1000000 damage through its HealthScript at every check.
			gameObject.GetComponent<HealthScript>().TakeDamage(1000000f);
		}
	}
}
