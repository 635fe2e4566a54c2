/*
 * Raises a NavMeshAgent's speed from 10 to 15 while it moves at 6 or more and turbo remains,
 * spending one unit per second and regaining a fifth of a unit per second otherwise.
 */
using UnityEngine;

public class UseTurbo : MonoBehaviour {

	// VARIABLES

	// private
	private NavMeshAgent agent;
	private float maxTurbo;
	private float turbo;
	private bool turboActive;
	private bool turboLocked;

	// AWAKE

	void Awake () {
		agent = GetComponent<NavMeshAgent>();
		maxTurbo = Stats.redPlayerMaxTurbo;
		turbo = maxTurbo;
	}

	// UPDATE

	void Update() {

		agent.speed = 10.0f;
		turboActive = true;

		turbo = Mathf.Clamp(turbo, 0.0f, maxTurbo);

		if (turbo == 0.0f) 
		{
			// Once emptied, the boost stays locked until turbo refills to a quarter; with a
			// maximum of 8 that is 2, reached after 10 s.
			turboLocked = true;
		}

		if (agent.velocity.magnitude < 6.0f || turboLocked)
		{
			turboActive = false;
		}

		if (turboActive) 
		{
			agent.speed = 15.0f;
			turbo = turbo - Time.deltaTime;
		}

		if (!turboActive) 
		{
			turbo = turbo + (Time.deltaTime / 5.0f);

			if (turbo >= maxTurbo * 0.25f)
			{
				turboLocked = false;
			}
		}
	}

	// FUNCTIONS

	public void FillTurbo() {
		turbo = maxTurbo;
	}

}
