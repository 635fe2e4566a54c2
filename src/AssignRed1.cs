/*
 * Puts the red1 texture from Resources on child renderers, ending at the first one tagged Turret.
 */
using UnityEngine;

public class AssignRed1 : MonoBehaviour 
{
	void Start () 
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) 
		{
			if (r.tag == "Turret") return;
			r.material.mainTexture = Resources.Load("red1") as Texture2D;
		}
	}
}
