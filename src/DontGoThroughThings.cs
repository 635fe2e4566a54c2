using UnityEngine;

/// <summary>
/// Raycasts along each physics step so a fast rocket cannot pass through a collider between steps.
/// </summary>
public class DontGoThroughThings : MonoBehaviour {
	RocketScript rocketScript;
	public LayerMask layerMask = -1; //make sure we aren't in this layer 
	public float skinWidth = 0.1f; //probably doesn't need to be changed 
	public bool sendTriggerMessage = false; 
	private float minimumExtent; 
	private float partialExtent; 
	private float sqrMinimumExtent; 
	private Vector3 previousPosition; 
	private Rigidbody myRigidbody; 
	//cache the collider 
	private Collider myCollider; 
	
	void Awake () {
		rocketScript = GetComponent<RocketScript> ();
	}

	//initialize values 
	void Start() { 
		myRigidbody = GetComponent<Rigidbody>(); 
		myCollider = GetComponent<Collider>(); 
		previousPosition = myRigidbody.position; 
		minimumExtent = Mathf.Min (Mathf.Min (myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z); 
		// Places the rocket slightly short of the hit point; with extent 1 and skin 0.1 it stops
		// 0.9 before it.
		partialExtent = minimumExtent * (1.0f - skinWidth); 
		sqrMinimumExtent = minimumExtent * minimumExtent; 
	} 
		
	//have to use fixed update for rigidbody 
	void FixedUpdate () { 
		//have we moved more than our minimum extent? 
		Vector3 movementThisStep = myRigidbody.position - previousPosition; 
		float movementSqrMagnitude = movementThisStep.sqrMagnitude; 
		// A raycast runs only when the step exceeds the smallest collider half-size, since shorter
		// steps cannot skip a collider.
		if (movementSqrMagnitude > sqrMinimumExtent) { 
			float movementMagnitude = Mathf.Sqrt (movementSqrMagnitude); 
			RaycastHit hitInfo;
			//check for obstructions we might have missed 

			if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value)) 
			{
				if(!hitInfo.collider)
					return; 
				
				// Hits on the blue player or untagged objects are ignored, and the rocket keeps
				// flying; the next step's ray starts from where it is now.
				if (hitInfo.collider.tag == "BluePlayer" || hitInfo.collider.tag == "Untagged") {
					previousPosition = myRigidbody.position;
					return;
				}

				myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent; 
				rocketScript.BlowUp(hitInfo.transform.gameObject);
				

			} 
			
		} 
		previousPosition = myRigidbody.position; 
	} 
}
