using UnityEngine;

/// <summary>
/// Chase camera with three presets: 1 is 3.5/0.45, 2 is 4/0.7, 3 is 0.85/0.21. The back button
/// cycles through them and the choice is saved.
/// </summary>
public class SmoothFollowCSharp : MonoBehaviour {
	
	public Transform target;
	public float distance = 5.0f;
	public float height = 1;
	public float heightDamping = 3.0f;
	float rotationDamping = 3.0f;
	private float origDistance;
	int viewMode = 1;
	
	TargetListManager targetListManager;
	
	void Awake ()
	{
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
		distance = 3.5f;
		height = 0.45f;
		origDistance = distance;
		//set my viewmode
		viewMode = PlayerPrefs.GetInt("viewMode", 1);
		if (viewMode == 1)
		{
			distance = 3.5f;
			height = 0.45f;
		}
		if (viewMode == 2)
		{
			distance = 4f;
			height = 0.7f;
		}
		if (viewMode == 3)
		{
			distance = 0.85f;
			height = 0.21f;	
		}
		// origDistance must follow each preset change, because ResetDistance restores this value.
		origDistance = distance;	
	}
	
	void Update ()
	{
		//step through viewmodes	
		if (GetButton.BackButtonPushed == true)
		{
			viewMode ++;
			if (viewMode >3)
				viewMode = 1;
			if (viewMode == 1)
			{
				distance = 3.5f;
				height = 0.45f;
			}
			if (viewMode == 2)
			{
				distance = 4f;
				height = 0.7f;
			}
			if (viewMode == 3)
			{
				distance = 0.85f;
				height = 0.21f;	
			}
			origDistance = distance;	
			PlayerPrefs.SetInt("viewMode", viewMode);
		}
	}
	
	public float GetOrigDistance ()
	{
		return origDistance;
	}
	
	public void ResetDistance ()
	{
		distance = origDistance;
	}
	
	/// <summary>
	/// Snaps the camera to its goal in one step, using a lerp factor of 1 instead of damping.
	/// </summary>
	public void Zoom ()
	{
		if (!target)
			return;
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		 
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		 
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, 1);
		 
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, 1);
		 
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target	
		transform.LookAt (target);
	}
	
	void FixedUpdate () {

		
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float rsX = GetButton.RightStickXAxis;
		if (Mathf.Abs(rsX) > 0.05f)
		{
			// Full right-stick deflection swings the camera up to 90 degrees around the target;
			// the 0.05 dead zone ignores stick drift.
			wantedRotationAngle += rsX * 90;
		}
		
		float rsY = GetButton.RightStickYAxis;
		if (Mathf.Abs (rsY) > 0.05f)
		{
			// The stick raises or lowers the camera by up to 2 units, kept between the blue
			// player's elevation and 100.
			wantedHeight = Mathf.Clamp(wantedHeight + rsY *2, targetListManager.GetBluePlayerElevation(), 100);
		}
		
		 
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		 
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		 
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		 
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target

		transform.LookAt (target);
	}
}
