/*
 * Drives a newly spawned red AI tank forward out of its spawn point, then switches it over to its
 * red AI, NavMeshAgent and movement components.
 */
using UnityEngine;

public class InitRedAI : MonoBehaviour {
    private Vector3 startPos;

    // Use this for initialization
    void Start () {
        startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        MoveForward();
        ActivateScripts();
	}

    private void MoveForward()
    {
        transform.position += transform.forward * Time.deltaTime * 1.4f;
    }

    /// <summary>
    /// Runs each frame after the move. Nothing happens until the tank is 12 units from where Start
    /// recorded it, about 8.6 seconds at 1.4 units per second; disabling this component last ends
    /// the forward motion.
    /// </summary>
    private void ActivateScripts()
    {
        if (Vector3.Distance(transform.position, startPos) < 12f)
        {
            return;
        }
        GetComponent<TankAnimator>().forwardSpeed = 0f;
        GetComponent<RedAIScript>().enabled = true;
        GetComponent<NavMeshAgent>().enabled = true;
        GetComponent<MoveRedAI>().enabled = true;
        GetComponent<InitRedAI>().enabled = false;
    }
}
