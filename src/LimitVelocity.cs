using UnityEngine;

public class LimitVelocity : MonoBehaviour {
	public float velLimit = 40f;
	public Rigidbody rb;

	// Use this for initialization
	void Start () {
		if(rb == null){
			rb = GetComponent<Rigidbody>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Caps speed at velLimit and keeps the direction, so a speed of 50 becomes 40.
		if(rb.velocity.magnitude > velLimit){
			rb.velocity = rb.velocity.normalized * velLimit;
		}
	}
}
