/*
 * Each frame sets CommandTracker's red target to 2 while the blue generator's status is true, and
 * to 1 otherwise.
 */
using UnityEngine;

public class Level1Cmd : MonoBehaviour {
    private CommandTracker commandTracker;
    private BlueGenScript blueGenScript;

    // Use this for initialization
    void Awake () {
        commandTracker = GameObject.Find("ScriptHolder").GetComponent<CommandTracker>();
        // Requires TargetListManager.BlueGen to be assigned by the time this Awake runs.
        blueGenScript = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>().BlueGen.GetComponent<BlueGenScript>();
    }
	
	// Update is called once per frame
	void Update () {
	    if(blueGenScript.GetStatus())
        {
            commandTracker.SetRedTarget(2);
        } else
        {
            commandTracker.SetRedTarget(1);
        }
	}
}
