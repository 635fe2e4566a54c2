/*
 * Makes the main camera's SmoothFollowCSharp follow this object's transform, set once at Start.
 */
using UnityEngine;

public class SetAsCameraTarget : MonoBehaviour {
	void Start () 
	{
		Camera.main.GetComponent<SmoothFollowCSharp>().target = transform;
	}
}
