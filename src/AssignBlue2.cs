/*
 * Gives each child renderer's material the blue2 texture from Resources at start.
 */
using UnityEngine;

public class AssignBlue2 : MonoBehaviour 
{
	void Start () 
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) 
		{
			r.material.mainTexture = Resources.Load("blue2") as Texture2D;
		}
	}
}
