using UnityEngine;

/// <summary>
/// Aims the tank's turret as SciFiTurret does and spins each track's wheels from forwardSpeed, with
/// turnSpeed added on the left track and taken off the right one.
/// </summary>
public class TankAnimator : SciFiTurret {
	public Transform[] leftWheels;
	public Transform[] rightWheels;
	public float forwardSpeed;
	public float turnSpeed;

	float TrackSpeed(TrackSide side) {
		return side == TrackSide.Left ? forwardSpeed + turnSpeed : forwardSpeed - turnSpeed;
	}

	protected override void Update () {
		base.Update();
		Spin(leftWheels, TrackSpeed(TrackSide.Left));
		Spin(rightWheels, TrackSpeed(TrackSide.Right));
	}

	void Spin(Transform[] trackWheels, float degreesPerSecond) {
		foreach (Transform wheel in trackWheels) {
			wheel.Rotate(new Vector3(degreesPerSecond * Time.deltaTime, 0, 0));
		}
	}
}
