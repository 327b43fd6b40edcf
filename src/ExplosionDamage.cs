/*
 * Deals one burst of area damage, with an optional physics push, when the object starts. Every
 * collider within radius of a point near the object is considered, except those on layer 14 or
 * belonging to myMaster. Each one may get a GotShot message and an explosion impulse. SetMaster
 * has to be called in the same frame as Instantiate, before Start runs, so that the shooter is
 * skipped; GunControl does this.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour {

	public float radius = 5.0f;
	public float power = 10.0f;
	public int damage = 1;
	public Transform myMaster;
	public bool randomDamage;

	public float heightOffset = -0.1f;

	public bool useForce;


	public void SetMaster (Transform newMaster) {

		myMaster = newMaster;

	}

	// Use this for initialization
	void Start () {
	
		// Random.value is uniform in 0..1, so about seven explosions in ten deal no damage, though
		// they can still push.
		if (randomDamage && Random.value > 0.3f) {

			damage = 0;
		
		}

		// With the default heightOffset of -0.1, the centre sits 0.1 above the object.
		Vector3 explosionPos = transform.position - Vector3.up * heightOffset;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		foreach (Collider hit in colliders) {

			// dont hit self or my shooter
			if (hit.gameObject.layer == 14 || hit.transform == myMaster || hit.transform.root == myMaster) continue;

			if (damage > 0) {

				// The collider's own tag is checked first; otherwise its root decides, so a hit on
				// a child part still damages the whole body once.
				if (hit.gameObject.tag == "Enemy" || hit.gameObject.tag == "Obstacle" || hit.gameObject.layer == 12 || hit.gameObject.tag == "Civilian") {
					
					hit.gameObject.SendMessage("GotShot", damage, SendMessageOptions.DontRequireReceiver);
				
				} else if (hit.transform.root.gameObject.tag == "Player" || hit.transform.root.gameObject.tag == "Enemy" || hit.transform.root.gameObject.tag == "Obstacle" || hit.transform.root.gameObject.layer == 12 || hit.transform.root.gameObject.tag == "Civilian") {
					
					hit.transform.root.gameObject.SendMessage("GotShot", damage, SendMessageOptions.DontRequireReceiver);
					
				}
			
			}

			// apply explosion force
			if (useForce) {

				Rigidbody rb = null;

				// A rigidbody on the root wins over one on the hit collider itself.
				if (hit.transform.root.gameObject.GetComponent<Rigidbody>()) {

					rb = hit.transform.root.gameObject.GetComponent<Rigidbody>();

				} else if (hit.transform.gameObject.GetComponent<Rigidbody>()) {

					rb = hit.transform.gameObject.GetComponent<Rigidbody>();
					
				} 

				if (rb != null) {

					// Unground goes to the root before the impulse, which uses an upwards modifier
					// of 3.
					hit.transform.root.gameObject.SendMessage("Unground", SendMessageOptions.DontRequireReceiver);
					rb.AddExplosionForce(power, explosionPos, radius, 3.0F, ForceMode.Impulse);

				}

			}

		}
	
	}

}
