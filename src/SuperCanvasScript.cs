/*
 * Runs a 30-second countdown shown on a child Slider. StartSupersTimer starts it, Update counts it
 * down and hides the canvas at zero, and EnableCanvas shows the canvas again only while time
 * remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperCanvasScript : MonoBehaviour {
	
	Canvas canvas;
	Slider slider;
	float supersTimer;
	
	void Awake ()
	{
		slider = GetComponentInChildren<Slider>();
		canvas = GetComponent<Canvas>();
		slider.maxValue = 30;
	}
	
	void Update ()
	{
		if (supersTimer >0)
			supersTimer -= Time.deltaTime;
		if (supersTimer <= 0)
		{
			canvas.enabled = false;
			supersTimer = 0;
		}
		slider.value = supersTimer;
	}
	
	public void EnableCanvas ()
	{
		if (supersTimer >0)
			canvas.enabled = true;
	}
	
	public void DisableCanvas ()
	{
		if (canvas==null)
			return;
		canvas.enabled = false;
	}
	
	public void StartSupersTimer ()
	{
		supersTimer = 30;
		// The canvas is shown at start only when the main camera's depth is above 0.
		if (Camera.main.depth > 0) canvas.enabled = true;
	}
}
