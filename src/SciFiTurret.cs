using UnityEngine;

/// <summary>
/// Turns the turret part toward the target while there is one; with no target it holds still.
/// The models stand up about x, so the part keeps its rest tilt (SetRaiseBy) while it turns.
/// </summary>
public class SciFiTurret : MonoBehaviour {
	public Transform turret;
	public Transform target;
	float raiseBy;

	/// <summary>The tilt about x that the part's model stands at; it is kept while the part turns.</summary>
	public void SetRaiseBy(float degrees) {
		raiseBy = degrees;
	}

	protected virtual void Update () {
		if (target == null || turret == null) return;
		// Only the heading follows the target; the tilt stays at the rest value.
		Vector3 toTarget = target.position - turret.position;
		toTarget.y = 0;
		if (toTarget.sqrMagnitude < 0.0001f) return;
		turret.rotation = Quaternion.LookRotation(toTarget) * Quaternion.Euler(-raiseBy, 0, 0);
	}
}
