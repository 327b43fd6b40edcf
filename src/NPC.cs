using UnityEngine;

// A traffic vehicle that Waypoint hands its next target to.
public abstract class NPC : MonoBehaviour {
	public abstract void ChangeTarget(Transform next);
	public abstract void TeleportTarget(Transform next);
}
