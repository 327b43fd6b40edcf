using UnityEngine;

public class crashedCar : MonoBehaviour { //old script

	public float thrust;
	public Rigidbody rb;

	// Use this for initialization
	void Start () {
		if(!rb)rb = GetComponent<Rigidbody>();
		// A single impulse along forward on start, scaled by thrust.
		rb.AddForce(transform.forward*thrust, ForceMode.Impulse);	
	}
}
