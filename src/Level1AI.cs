/*
 * Steers a NavMeshAgent toward the outpost closest to the red base. Each frame the best distance
 * is reset, and neutral, blue and red outposts are scanned in that order. Every candidate at least
 * as close as the best so far calls SetDestination again, so the last call wins. Red outposts at
 * stage 3 are passed over.
 */
using UnityEngine;

public class Level1AI : MonoBehaviour {
    private NavMeshAgent agent;
    private TargetListManager targetListManager;
    private Vector3 redBasePos;
    private float dist;

    // Use this for initialization
    void Start () {
        redBasePos = GameObject.FindGameObjectWithTag("EnemyBase").transform.position;
        targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
        agent = GetComponent<NavMeshAgent>();
        
        
    }
	
	// Update is called once per frame
	void Update () {
        // Reset so each frame's choice ignores earlier frames; with no eligible outposts the agent
        // keeps its last destination.
        dist = 10000f;
        CheckNeutralOutposts();
        CheckBlueOutposts();
        CheckRedOutposts();
    }

    private void CheckNeutralOutposts()
    {
        foreach (GameObject x in targetListManager.NeutralOutpost)
        {
            // Leaving the loop right after the removal keeps the foreach from advancing over a
            // collection it has just changed; the remaining outposts are checked next frame.
            if (x == null)
            {
                targetListManager.RemoveNeutralOutpost(x);
                break;
            }
            float testDist = Vector3.Distance(x.transform.position, redBasePos);
            // With <=, a tie goes to the later entry, including one from a list scanned later.
            if (testDist <= dist)
            {
                agent.SetDestination(x.transform.position);
                dist = testDist;
            }
        }
    }

    private void CheckBlueOutposts()
    {
        foreach (GameObject x in targetListManager.BlueOutpost)
        {
            if (x == null)
            {
                continue;
            }
            float testDist = Vector3.Distance(x.transform.position, redBasePos);
            if (testDist <= dist)
            {
                agent.SetDestination(x.transform.position);
                dist = testDist;
            }
        }
    }

    private void CheckRedOutposts()
    {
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
            float testDist = Vector3.Distance(x.transform.position, redBasePos);
            if (testDist <= dist)
            {
                agent.SetDestination(x.transform.position);
                dist = testDist;
            }
        }
    }
}
