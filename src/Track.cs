/*
 * Two enums, each naming a left and a right side.
 */
using UnityEngine;

public enum TrackSide { Left, Right }

public enum WheelSide { Left, Right }
