using UnityEngine;

/// <summary>
/// Spins the wheels about their axles by speed (degrees a second, mirrored on the right side) and
/// turns the front wheels' pivots to steerAngle.
/// </summary>
public class WheelAnimator : MonoBehaviour {
	public AnimatedWheel[] wheels;
	public float speed;
	public float steerAngle;

	void Start () {
		// Each wheel gets a pivot parent at its own place, so steering turns the pivot and spinning
		// turns the wheel inside it.
		foreach (AnimatedWheel wheel in wheels) {
			wheel.parent = new GameObject(wheel.transform.name + "Pivot").transform;
			wheel.parent.parent = wheel.transform.parent;
			wheel.parent.localPosition = wheel.transform.localPosition;
			wheel.parent.localRotation = Quaternion.identity;
			wheel.transform.parent = wheel.parent;
		}
	}

	void Update () {
		foreach (AnimatedWheel wheel in wheels) {
			float spin = speed * Time.deltaTime;
			wheel.transform.Rotate(new Vector3(wheel.side == WheelSide.Left ? spin : -spin, 0, 0));
			if (wheel.front && wheel.parent != null) {
				wheel.parent.localEulerAngles = new Vector3(0, steerAngle, 0);
			}
		}
	}
}
