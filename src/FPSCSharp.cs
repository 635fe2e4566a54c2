/*
 * Keeps one FPS counter alive across scenes and shows the average frame rate and the graphics
 * device name once per interval.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FPSCSharp : MonoBehaviour
{
	float accum = 0.0f;
	float frames = 0;
	float timeLeft;
	private float updateInterval = 1f;
	Text text;
	#region Singleton
	void Awake() 
	{
		DontDestroyOnLoad (this.gameObject);
		Type type = GetType();
		if (FindObjectsOfType(type).Length > 1)
		{
			Destroy(gameObject);
		}
	}
	#endregion
	void Start()
	{
		timeLeft = updateInterval;
		text = GetComponent<Text> ();
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		// timeScale / deltaTime gives the unscaled rate, for example 1 / (1/60) = 60; the guard
		// avoids dividing by a zero delta.
		accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
		++frames;
		if (timeLeft <= 0.0)
		{
			text.text = "FPS: " + (accum / frames).ToString("f0") + " : " + SystemInfo.graphicsDeviceName;
			
			timeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
