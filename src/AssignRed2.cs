/*
 * Gives each child renderer's material the red2 texture from Resources at start.
 */
using UnityEngine;

public class AssignRed2 : MonoBehaviour 
{
	void Start () 
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) 
		{
			r.material.mainTexture = Resources.Load("red2") as Texture2D;
		}
	}
}
