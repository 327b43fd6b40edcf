/*
 * Steers a Rigidbody toward a target each physics step: it turns part of the way toward the
 * target, then moves along its current facing, so paths curve rather than aim straight.
 */
using UnityEngine;

public class Civilian : NPC {

    public Transform target;
    public float speed = 5f;
    public float turnSpeed = 5f;
    public Rigidbody rb;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}

    public override void ChangeTarget(Transform next) {
        target = next;
    }

    public override void TeleportTarget(Transform next) {
        transform.position = next.position;
        target = next;
    }


    void FixedUpdate()
    {
        
        // target must be set before the first FixedUpdate.
        Quaternion _lookRotation = Quaternion.LookRotation((target.position - transform.position), Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime*turnSpeed);
        rb.MovePosition(transform.position + transform.forward * Time.deltaTime * speed);

    }
}
