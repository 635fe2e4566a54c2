/*
 * Rolls a freshly spawned blue AI straight ahead, then hands control to its navigation and AI
 * scripts once it has moved 12 units from its spawn point.
 */
using UnityEngine;

public class InitBlueAI : MonoBehaviour {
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
        // At 1.4 units per second, the 12-unit exit in ActivateScripts takes about 8.6 seconds.
        transform.position += transform.forward * Time.deltaTime * 1.4f;
    }

    private void ActivateScripts()
    {
        if(Vector3.Distance(transform.position, startPos) < 12f)
        {
            return;
        }
        // Disabling this component last stops MoveForward, so the NavMeshAgent alone moves the
        // unit from here on.
        GetComponent<WheelAnimator>().speed = 0f;
        GetComponent<BlueAIScript>().enabled = true;
        GetComponent<NavMeshAgent>().enabled = true;
        GetComponent<MoveBlueAI>().enabled = true;
        GetComponent<InitBlueAI>().enabled = false;
    }
}
