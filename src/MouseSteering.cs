/*
 * Adds Mouse Turning axis input, divided by 300, into a static steering value clamped to -1..1 and
 * shown on a slider; the object is destroyed when mouse steering is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseSteering : MonoBehaviour {
    public static float mouseAxis;
    float x;

    Slider slider;

    float resetTimer;
    void Awake() {
        slider = GetComponent<Slider>();
        mouseAxis = 0f;
        if (!Stats.mouseSteeringOn)
            Destroy(gameObject);
    }
	
	void Update () {
        mouseAxis += Input.GetAxis("Mouse Turning") / 300;
        mouseAxis = Mathf.Clamp(mouseAxis, -1f, 1f);
        slider.value = mouseAxis;
	}
}
