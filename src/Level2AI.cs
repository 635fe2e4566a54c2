/*
 * Chooses a destination each frame for a red jeep driven by a NavMeshAgent. Update starts from the
 * blue base and runs a fixed chain of checks, each of which may overwrite targetT, so later checks
 * win. The order is generators and outposts, then nearby threats, pickups and base defence. After
 * SetDestination, EliminateJitters can halt the jeep near its target.
 */
using UnityEngine;

public class Level2AI : MonoBehaviour {
    private NavMeshAgent agent;
    private TargetListManager targetListManager;
    private Transform BlueBaseT;
    private Transform blueGen;
    private Transform redGen;
    private BlueGenScript blueGenScript;
    private RedGenScript redGenScript;
    private Vector3 redBasePos;
    private Vector3 blueGenPos;
    private HealthScript healthScript;
    private RedJeepFire redJeepFire;
    private MoveRedJeep movementScript;
    private WheelAnimator wheelAnimator;
    private SciFiTurret sciFiTurret;
    private Vector3 testLoc;
    private CommandTracker commandTracker;

    private Transform targetT;
    // Use this for initialization
    void Start () {
        commandTracker = GameObject.Find("ScriptHolder").GetComponent<CommandTracker>();
        redJeepFire = GetComponent<RedJeepFire>();
        redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
        targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
        // Generators come from TargetListManager when it has them, otherwise from their tags.
        if (targetListManager.BlueGen != null)
        {
            blueGen = targetListManager.BlueGen.transform;
            redGen = targetListManager.RedGen.transform;
            blueGenScript = targetListManager.BlueGen.GetComponent<BlueGenScript>();
            redGenScript = targetListManager.RedGen.GetComponent<RedGenScript>();

        }
        else
        {
            blueGen = GameObject.FindGameObjectWithTag("BlueGen").transform;
            redGen = GameObject.FindGameObjectWithTag("EnemyGen").transform;
            blueGenScript = GameObject.FindGameObjectWithTag("BlueGen").GetComponent<BlueGenScript>();
            redGenScript = GameObject.FindGameObjectWithTag("EnemyGen").GetComponent<RedGenScript>();
        }
        BlueBaseT = GameObject.FindGameObjectWithTag("BlueBase").GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        healthScript = GetComponent<HealthScript>();
        movementScript = GetComponent<MoveRedJeep>();
        wheelAnimator = GetComponent<WheelAnimator>();
        sciFiTurret = GetComponent<SciFiTurret>();
        // Reads the generator found above, from the target list or by its tag.
        blueGenPos = blueGen.position;
        // Outpost distances are measured from the red base, not from the jeep.
        testLoc = redBasePos;
    }
	
	// Update is called once per frame
	void Update () {
        // Order matters: each call below can replace targetT, so moving a check later raises its
        // priority.
        targetT = BlueBaseT;
        CheckBlueGen();
        CheckBlueOutposts();
        CheckNeutralOutposts();
        CheckRedOutposts();
        CheckRedGen();
        CheckForNearbyThreats();

        GetTurbo();
        GetMissilePowerup();
        GetHealth();
        GetSupers();
        ClearOutGen();
        SaveBase();
        
        
        // EliminateJitters must run after this call so that its stop can override this
        // destination.
        agent.SetDestination(targetT.position);

        EliminateJitters();
    }

    /// <summary>
    /// Applies only while the jeep is within 50 units of its own generator. It targets a blue AI
    /// near that generator; with several, the last one in the list wins.
    /// </summary>
    private void ClearOutGen()
    {
        if (Vector3.Distance(transform.position, redGen.position) > 50f)
        {
            return;
        }
        foreach (GameObject x in targetListManager.BlueAI)
        {
            if (Vector3.Distance(x.transform.position, redGen.position) < 50f)
            {
                targetT = x.transform;
            }
        }
    }

    private void EliminateJitters()
    {
        // Movement is re-enabled every frame and turned off again only while the stop conditions
        // hold, so the jeep drives on once the target moves away.
        movementScript.enabled = true;
        if(targetT.tag.Contains("Outpost"))
        {
            // Within 16 units of an outpost the jeep stops: movement and wheel animation go off,
            // and the agent's destination is set to its own position.
            if(Vector3.Distance(targetT.position, transform.position) < 16f)
            {
                movementScript.enabled = false;
                wheelAnimator.speed = 0f;
                agent.SetDestination(transform.position);
            }
        }
        if (targetT.tag == "BluePlayer")
        {
            // Players and blue AI stop the jeep only when the turret already aims at them, so it
            // keeps closing in until it can fire.
            if (sciFiTurret.target == targetT)
            {
                if (Vector3.Distance(targetT.position, transform.position) < 16f)
                {
                    movementScript.enabled = false;
                    wheelAnimator.speed = 0f;
                    agent.SetDestination(transform.position);
                }
            }            
        }
        if (targetT.tag == "BlueAI")
        {
            if (sciFiTurret.target == targetT)
            {
                if (Vector3.Distance(targetT.position, transform.position) < 16f)
                {
                    movementScript.enabled = false;
                    wheelAnimator.speed = 0f;
                    agent.SetDestination(transform.position);
                }
            }            
        }
    }

    private void CheckBlueGen()
    {
        if (blueGenScript.GetStatus())
        {
            targetT = blueGen;
        }
    }

    /// <summary>
    /// Picks the blue outpost nearest the red base, within 1000 units; when one exists, it
    /// overrides the blue generator chosen just before.
    /// </summary>
    private void CheckBlueOutposts()
    {
        float dist = 1000f;
        foreach (GameObject x in targetListManager.BlueOutpost)
        {
            if (x == null)
            {
                continue;
            }
            float testDist = Vector3.Distance(x.transform.position, testLoc);
            if (testDist <= dist)
            {
                targetT = x.transform;
                dist = testDist;
            }
        }
    }

    private void CheckNeutralOutposts()
    {
        // A neutral outpost replaces the current target only if it is at least as close to the red
        // base. Example: the current blue outpost is 300 away; a neutral one 250 away is taken,
        // one 350 away is not. While the blue generator is the target, the limit is 1000 instead.
        float dist = Vector3.Distance(testLoc, targetT.position);
        if (targetT == blueGen)
        {
            dist = 1000f;
        }
        foreach (GameObject x in targetListManager.NeutralOutpost)
        {
            if (x == null)
            {
                targetListManager.RemoveNeutralOutpost(x);
                break;
            }
            float testDist = Vector3.Distance(x.transform.position, testLoc);
            if (testDist <= dist)
            {
                targetT = x.transform;
                dist = testDist;
            }
        }
    }

    private void CheckRedOutposts()
    {
        // Red outposts count only if below stage 3, within 50 units of the jeep, and no farther
        // from the red base than the current target.
        float dist = Vector3.Distance(testLoc, targetT.position);
        if (targetT == blueGen)
        {
            dist = 1000f;
        }
        foreach (GameObject x in targetListManager.RedOutpost)
        {
            if (x == null)
            {
                continue;
            }

            if (x.GetComponent<RedOutpostScript>().GetStage() == 3)
            {
                continue;
            }
            if(Vector3.Distance(transform.position, x.transform.position) > 50f)
            {
                continue;
            }
            float testDist = Vector3.Distance(x.transform.position, testLoc);
            if (testDist <= dist)
            {
                targetT = x.transform;
                dist = testDist;
            }
        }
    }

    private void DealWithEmergency()
    {
        if(targetT.tag == "EnemyOutpost")
        {
            if(targetT.GetComponent<RedOutpostScript>().GetStage() == 2 && Vector3.Distance(targetT.position, transform.position) < 50f)
            {
                return;
            }
        }
        float dist = Vector3.Distance(redBasePos, targetT.position);
        foreach (GameObject x in targetListManager.BlueOutpost)
        {
            if (x == null)
            {
                continue;
            }
            float testDist = Vector3.Distance(x.transform.position, redBasePos);
            if (testDist < dist * 0.9f)
            {
                targetT = x.transform;
                dist = testDist;
            }
        }
    }

    /// <summary>
    /// Retakes its own generator when all three hold: its status is false, the jeep is on roughly
    /// the same level and it is within 100 units. Same level means a height difference under 1: y
    /// 2.0 against 2.6 passes, 2.0 against 3.5 does not.
    /// </summary>
    private void CheckRedGen()
    {
        if (redGenScript.GetStatus())
        {
            return;
        }
        if(Mathf.Abs(redGen.position.y - transform.position.y) >= 1f)
        {
            return;
        }
        if(Vector3.Distance(redGen.position, transform.position) > 100f)
        {
            return;
        }
        targetT = redGen;
    }

    private void CheckForNearbyThreats()
    {
        // Measures the player's distance to the current target, not to the jeep: a player within
        // 40 units of wherever the jeep is heading becomes the target.
        if (targetListManager.BluePlayer == null)
        {
            return;
        }
        if (Vector3.Distance(targetListManager.BluePlayer.transform.position, targetT.position) < 40f)
        {
            targetT = targetListManager.BluePlayer.transform;
        }
    }

    /// <summary>
    /// Takes the last orb in the list within range rather than the nearest. A stopping distance of
    /// 0 lets the agent drive onto the orb instead of halting short of it.
    /// </summary>
    private void GetTurbo()
    {
        foreach (GameObject x in targetListManager.TurboOrbs)
        {
            float dist = Vector3.Distance(transform.position, x.transform.position);
            if (dist < 25f)
            {
                agent.stoppingDistance = 0;
                targetT = x.transform;
            }
        }
    }

    private void GetMissilePowerup()
    {
        // Skipped when the missile count is already at its maximum.
        if (redJeepFire.GetMissileCount() == redJeepFire.GetMaxMissiles())
        {
            return;
        }
        foreach (GameObject x in targetListManager.MissileOrbs)
        {
            float dist = Vector3.Distance(transform.position, x.transform.position);
            if (dist < 60f)
            {
                agent.stoppingDistance = 0f;
                targetT = x.transform;
            }
        }
    }

    private void GetHealth()
    {
        // Seeks health only at 90% or less: with maxHealth 200, it looks for orbs at 180 and
        // below.
        if(healthScript.health > healthScript.maxHealth * .9f)
        {
            return;
        }
        foreach(GameObject x in targetListManager.HealthOrbs)
        {
            float dist = Vector3.Distance(transform.position, x.transform.position);
            if(dist < 50f)
            {
                agent.stoppingDistance = 0f;
                targetT = x.transform;
            }
        }
    }

    private void GetSupers()
    {
        foreach (GameObject x in targetListManager.SuperOrbs)
        {
            float dist = Vector3.Distance(transform.position, x.transform.position);
            if (dist < 75f)
            {
                agent.stoppingDistance = 0;
                targetT = x.transform;
            }
        }
    }

    /// <summary>
    /// Runs last, so it can override every pickup and threat. When its generator's status is false
    /// and any blue AI is within 80 units of the red base, the jeep heads for the generator.
    /// </summary>
    private void SaveBase()
    {
        if (redGenScript.GetStatus())
        {
            return;
        }
        foreach (GameObject x in targetListManager.BlueAI)
        {
            if (Vector3.Distance(x.transform.position, redBasePos) < 80f)
            {
                targetT = redGen;
            }
        }
    }
}
