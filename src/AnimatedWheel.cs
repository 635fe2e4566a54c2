using UnityEngine;

/// <summary>
/// Serializable so wheel entries can be set in the Inspector on an owning component.
/// </summary>
[System.Serializable]
public class AnimatedWheel
{
    public Transform transform;         // Refernce to wheel object.
    public bool front;                  // Is this a front wheel (i.e. affected by steering?)
    public WheelSide side;       // Is this on the left or right hand side of the car?
    [HideInInspector] public Transform parent;   // Pivot transform's creation, to simplity car rotation
}
