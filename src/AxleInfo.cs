using UnityEngine;

// One axle of a CarControl: its two wheels and whether they drive and steer.
[System.Serializable]
public class AxleInfo {
	public WheelCollider leftWheel;
	public WheelCollider rightWheel;
	public bool motorized;
	public bool steering;
}
