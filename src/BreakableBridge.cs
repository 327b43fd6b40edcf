/*
 * Keeps a rigidbody frozen and without gravity until the bridge breaks. Breaking happens after
 * more than 2 seconds of unbroken contact, either from an object with a Player-tagged root staying
 * in its trigger or from an object on layer 19 touching it, or when ManualCollision is called.
 * Once broken, Update lifts every constraint and eases drag toward 0.01.
 */
using UnityEngine;

public class BreakableBridge : MonoBehaviour 
{

	public bool broken;

	public Rigidbody rb;

	/// <summary>
	/// Seconds of continuous contact; reset to zero whenever a contact ends before the bridge
	/// breaks.
	/// </summary>
	public float collisionTime = 0;
	private Quaternion deltaRot;

	void Start () {
		if (rb)
		{
			rb.useGravity = false;
		}
		rb.Sleep();
		broken = false;
		rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY;
	}

	void Update () 
	{
		if (broken && rb)
		{
			rb.constraints = RigidbodyConstraints.None;
			// Moves drag a fraction of the way each frame, so the fall starts damped and speeds
			// up.
			rb.drag = Mathf.Lerp(rb.drag , 0.01f , Time.deltaTime*10);
		}
	}

	public void ManualCollision()
	{
		broken = true;
		rb.useGravity = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (broken) return;
	}

	void OnTriggerStay(Collider other)
	{
		if (broken || other.transform.root.gameObject.tag != "Player") return;
		collisionTime += Time.deltaTime;
		if (collisionTime > 2)
		{
			broken = true;
			rb.useGravity = true;
		}
	}

	void OnTriggerExit(Collider other )
	{
		if (broken) return;
		collisionTime = 0;
	}

	void OnCollisionEnter (Collision collision)
	{
		print ("dsadsa sad " + collision.gameObject.name);
	}

	void OnCollisionStay (Collision collisionInfo)
	{
		if (broken || collisionInfo.gameObject.layer != 19) return;
		collisionTime += Time.deltaTime;
		if (collisionTime > 2)
		{
			broken = true;
			rb.useGravity = true;
		}
	}

	void OnCollisionExit (Collision collisionInfo)
	{
		if (broken) return;
		collisionTime = 0;
	}
}
