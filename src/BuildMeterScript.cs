/*
 * Shows a fill meter on its parent canvas for a short time after each SetActive call, and keeps it
 * hidden while Hide is in effect.
 */
using UnityEngine;
using UnityEngine.UI; 

public class BuildMeterScript : MonoBehaviour {
	Canvas canvas;
	Image image;
	
	float activeTimer;
	bool hide; 
	// Use this for initialization
	void Awake () {
		canvas = transform.parent.gameObject.GetComponent<Canvas>();
		image = GetComponent<Image>(); 
	}
	
	// Update is called once per frame
	void Update () {
		if(activeTimer > 0) {
			activeTimer -= Time.deltaTime;
		} 
		else {
			canvas.enabled = false; 
		}
		
		if(hide) {
			canvas.enabled = false; 	
		}
	}
	
	public void Hide() {
		hide = true; 	
	}
	
	public void Show() {
		hide = false; 	
	}
	
	public void SetActive(float x) {
		if(hide) {
			return; 	
		}
		
		canvas.enabled = true; 
		image.fillAmount = x;
		
		// A fill between 0.3 and 0.35, just past one third, keeps the meter up for 1.2 seconds.
		// Any other value keeps it up for 0.1 seconds, so it vanishes soon after calls stop.
		if(x > .3f && x < .35f) {
			activeTimer = 1.2f; 	
		} else {
			activeTimer = .1f; 	
		}
	}
}
