/*
 * Moves a red tank along its NavMeshAgent path by copying the agent's next position to the
 * transform and turning toward the movement, with the tank animator's speed set to half the
 * agent's. Units tagged RedPlayer keep moving while firing, while others stop whenever the
 * animator has a target. Engine sound follows speed, except on units tagged Enemy.
 */
using UnityEngine;

public class MoveRedAI : MonoBehaviour {
    private NavMeshAgent agent;
    private TankAnimator tankAnimator;
	
	private bool moveWhileFiring;

    private AudioSource audioSource;

    void Start () {
        audioSource = GetComponent<AudioSource>();
        tankAnimator = GetComponent<TankAnimator>();
        agent = GetComponent<NavMeshAgent>();

        agent.updateRotation = false;
        agent.updatePosition = false;

        if (transform.tag == "RedPlayer") {
            moveWhileFiring = true;
        }
    }

    void Update() {
        EngageTarget();
        MoveAndRotate();
        ManageSound();
    }

    void ManageSound() {
        if (transform.tag == "Enemy")
            return;
        // The speed factor is 1 at rest and 1.8 at speed 8, which gives a pitch from 1.0 to 1.4
        // and a volume from 0.9 to 1.62 times the effects volume.
        float speed = Vector3.Magnitude(agent.velocity) / 8 * 0.8f + 1;
        audioSource.pitch = 0.5f + speed * 0.5f;
        audioSource.volume = Stats.soundEffectsVolume * speed * 0.9f;
    }

    public void SetDestination(Vector3 pos) {
        if (GetComponent<MoveRedAI>().enabled && agent != null)
            agent.SetDestination(pos);
    }

    void EngageTarget() {
		if (moveWhileFiring) {
			return;
		}
	        if (tankAnimator.target == null) {
        	    agent.Resume();
	            return;
        	}
       		agent.Stop();
    }

    void MoveAndRotate() {
        tankAnimator.forwardSpeed = agent.velocity.magnitude / 2;
        Vector3 worldDeltaPos = agent.nextPosition - transform.position;
        Vector3 movement = Vector3.RotateTowards(transform.forward, worldDeltaPos, Time.deltaTime, 0);

        transform.position = agent.nextPosition;
        if (agent.velocity.magnitude > 0) {
            transform.rotation = Quaternion.LookRotation(movement, transform.up);
        }
    }
}
