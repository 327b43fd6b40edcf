/*
 * Scatters each child rigidbody once at startup: an impulse spin of random size about this
 * object's forward axis, then an outward explosion impulse from this object's position.
 */
using UnityEngine;

public class AddExplosionForce : MonoBehaviour
{
	public float power=60.0f;
	public float radius=2.7f;
	public float torque=2f;
	Rigidbody[] children;
	// Use this for initialization
	void Start ()
	{
		children = GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in children){
		rb.AddTorque(transform.forward*Random.Range(-torque,torque),ForceMode.Impulse);
		rb.AddExplosionForce(power,transform.position,radius,3f,ForceMode.Impulse);
		}
	}
}
