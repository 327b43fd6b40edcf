/*
 * An object stays frozen as kinematic until its first contact with a Player or Enemy tagged
 * object, or a part of one. Then it is handed to physics and gravity for good.
 */
using UnityEngine;

public class Pushable : MonoBehaviour {

    Rigidbody rb;
    bool collided;
    // Use this for initialization
    void Start() {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    void OnCollisionEnter(Collision collision) {
        if ( collided ) {
            return;
        }


        // The root is checked as well, so colliders on child parts of a tagged vehicle also count.
        if ( collision.gameObject.tag == "Player" ||
             collision.gameObject.tag == "Enemy" ||
             collision.transform.root.gameObject.tag == "Player" || 
             collision.transform.root.gameObject.tag == "Enemy" ) {
            collided = true;
            rb.isKinematic = false;
            rb.useGravity = true;
        }
    }
}
