/*
 * Drives a vehicle from its NavMeshAgent by hand. Each frame it first pauses or resumes the agent
 * depending on whether its turret has a target, then copies the agent's next position onto the
 * transform, turns toward it and sets the wheel animation, and finally sets engine pitch and
 * volume from speed. Vehicles tagged RedPlayer never pause for targets, and ones tagged Enemy get
 * no engine sound.
 */
using UnityEngine;

public class MoveRedJeep : MonoBehaviour {

	NavMeshAgent agent;
	SciFiTurret sciFiTurret;
	WheelAnimator wheelAnimator;
	public bool moveWhileFiring;
	AudioSource audioSource;
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		sciFiTurret = GetComponent<SciFiTurret>();
		wheelAnimator = GetComponent<WheelAnimator>();
		agent = GetComponent<NavMeshAgent>();
		// Don’t update position automatically
		agent.updateRotation = false;
		agent.updatePosition = false;
		
		if(transform.tag == "RedPlayer")
		{
			moveWhileFiring = true;
		}
	}
	
	
	void Update () {
		EngageTarget();
		MoveAndRotate();
		ManageSound();
	}
	
	void ManageSound(){
		if(transform.tag == "Enemy"){
			return;
		}

		// At speed 8, vol is 1.8, giving pitch 1.4 and volume 1.62 times the effects setting; at
		// rest, pitch is 1 and volume is 0.9 times that setting.
		float vol = (Vector3.Magnitude(agent.velocity)/8f)*0.8f+1f;
		audioSource.pitch = 0.5f+vol*0.5f;
		audioSource.volume = Stats.soundEffectsVolume*vol*0.9f;
	}
	
	void EngageTarget()
	{
		if(moveWhileFiring) return;
		if(sciFiTurret.target == null )
		{
			agent.Resume ();
		} else {
			agent.Stop ();
		}
	}
	
	void MoveAndRotate()
	{
		wheelAnimator.speed = agent.velocity.magnitude*120;
		Vector3 desiredMove = agent.nextPosition - transform.position;
		// Turns at most Time.deltaTime radians per frame, which is about one radian per second.
		Vector3 newFwd = Vector3.RotateTowards(transform.forward, desiredMove, Time.deltaTime, 0);
		
		// Update position to agent position
		transform.position = agent.nextPosition;		
		
		if(agent.velocity.magnitude > 0)
		{
			transform.rotation = Quaternion.LookRotation(newFwd, transform.up);
		}
		
		Vector3 fwd = transform.forward;
		Vector3 perp = Vector3.Cross(Vector3.up, fwd);
		float angle = Vector3.Angle(desiredMove, fwd);
		float sign = Mathf.Sign(Vector3.Dot(desiredMove, perp));
		float angleSigned = sign * angle;
		float dB = 10;
		// A 10-degree deadband: a move 25 degrees to the right gives steerAngle 30, and an angle
		// of exactly ±10 keeps the last value.
		if (angleSigned < dB && angleSigned > -dB)
		{
			wheelAnimator.steerAngle = 0;
		}
		if (angleSigned > dB)
		{
			wheelAnimator.steerAngle = 30;
		}
		if (angleSigned < -dB)
		{
			wheelAnimator.steerAngle = -30;
		}
	}
}
