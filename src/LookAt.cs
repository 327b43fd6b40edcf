/*
 * Each frame after movement, turns the object to face the target in the horizontal plane only.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {
	public Transform target;
	Quaternion initialRotation;
	public float yOffset;

	void Start() {
		initialRotation = transform.localRotation;
	}
	
	void LateUpdate () {
		Vector3 relativePos = target.position - transform.position;
		// Zeroing y keeps the object upright whatever the height difference.
		relativePos.y = 0;
		Quaternion rotation = Quaternion.LookRotation(relativePos);
		transform.rotation = rotation;
	}
}
