/*
 * Drives a blue wheeled unit along its NavMeshAgent path by hand. The agent plans and simulates,
 * while this script copies its next position to the transform, turns the body at most one radian
 * per second toward the move direction, and feeds speed and a coarse steering angle to the wheel
 * animator. The agent halts while the turret has a target and resumes when it has none.
 */
using UnityEngine;

public class MoveBlueAI : MonoBehaviour {
    private NavMeshAgent agent;
    private WheelAnimator wheelAnimator;
    private SciFiTurret sciFiTurret;

    private Vector3 redBasePos;

    void Start () {
        wheelAnimator = GetComponent<WheelAnimator>();
        agent = GetComponent<NavMeshAgent>();
        sciFiTurret = GetComponent<SciFiTurret>();

        // With both updates off, the agent never moves the transform, so MoveAndRotate must apply
        // nextPosition each frame.
        agent.updateRotation = false;
        agent.updatePosition = false;
        SetInitialTarget();
        redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
    }
    void FixDestGlitch() {
    }
	
	void Update () {
        EngageTarget();
        MoveAndRotate();
	}

    /// <summary>
    /// The unit's unique ID is a position that matches the outpost it spawned from, and that
    /// outpost supplies the first destination; a neutral match overrides a blue one.
    /// </summary>
    void SetInitialTarget() {
        Vector3 myID = GetComponent<HealthScript>().GetUniqueID();
        GameObject[] gens = GameObject.FindGameObjectsWithTag("BlueOutpost");
        foreach (GameObject g in gens) {
            if (g.transform.position == myID) {
                agent.SetDestination(g.GetComponent<BlueOutpostScript>().GetUnitDest());
            }
        }
        gens = GameObject.FindGameObjectsWithTag("NeutralOutpost");
        foreach (GameObject g in gens) {
            if (g.transform.position == myID) {
                agent.SetDestination(g.GetComponent<NeutralOutpostScript>().GetBlueUnitDest());
            }
        }
    }
    public void SetDestination(Vector3 pos) {
        if (GetComponent<MoveBlueAI>().enabled)
            agent.SetDestination(pos);
    }

    void EngageTarget() {
        if (sciFiTurret.target == null) {
            agent.Resume();
            return;
        }
            
        agent.Stop();
    }

    void MoveAndRotate() {
        wheelAnimator.speed = agent.velocity.magnitude * 120;
        Vector3 worldDeltaPos = agent.nextPosition - transform.position;
        Vector3 movement = Vector3.RotateTowards(transform.forward, worldDeltaPos, Time.deltaTime, 0);

        transform.position = agent.nextPosition;
        if (agent.velocity.magnitude > 0) {
            transform.rotation = Quaternion.LookRotation(movement, transform.up);
        }
        Vector3 dir = transform.forward;
        Vector3 refVector = Vector3.Cross(Vector3.up, dir);
        // Signed angle from facing to movement, positive to the unit's right. Beyond 15 degrees
        // either way the wheels turn 30, so 20 degrees right gives 30; exactly 15 keeps the
        // previous angle.
        float angle = Vector3.Angle(worldDeltaPos, dir);
        float sign = Mathf.Sign(Vector3.Dot(worldDeltaPos, refVector));
        float finalAngle = sign * angle;
        float threshold = 15;

        if (finalAngle < threshold &&  finalAngle > -threshold)
        {
            wheelAnimator.steerAngle = 0;
        }
        if (finalAngle > threshold)
        {
            wheelAnimator.steerAngle = 30;
        }
        if (finalAngle < -threshold)
        {
            wheelAnimator.steerAngle = -30;
        }
    }
}
