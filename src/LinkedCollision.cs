/*
 * Holds a linked rigidbody frozen (kinematic, no gravity) until this object first collides with
 * something, then hands that body to physics.
 */
using UnityEngine;


public class LinkedCollision : MonoBehaviour {
	public Rigidbody linkedRB = null;
	public bool collided;
	
	// Use this for initialization
	void Start () {
		if(linkedRB == null){
			return;
		}

			linkedRB.isKinematic = true;
			linkedRB.useGravity = false;
	}
	
	void OnCollisionEnter(Collision collision){
		if(collided || linkedRB == null){
			return;
		}

		// Hits from layer 15 and from the linked body itself are ignored; collided keeps the
		// release to a single event.
		if(collision.gameObject.layer != 15 && collision.gameObject != linkedRB.gameObject){
			linkedRB.isKinematic = false;
			linkedRB.useGravity = true;
			
			collided = true;
		}
	}
}
