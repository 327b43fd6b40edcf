using UnityEngine;

public class WaterSplash : MonoBehaviour {

	public GameObject splashParticle;

	private void OnTriggerEnter(Collider other) { //play ps on triggerinside water (vehicle)

		// Splashes for any tagged object or its root, or wheel colliders on layer 12; untagged
		// scenery is ignored.
		if(other.gameObject.tag!="Untagged" //not so undefined
		   ||other.transform.root.gameObject.tag!="Untagged" //not so undefined
		   ||other.transform.root.gameObject.layer==12)//wheelcolliders
		 {//scoring area except for cars and other more complex objects
			// Objects tagged Score never splash.
			if(other.gameObject.tag!="Score"){
			Instantiate(splashParticle, other.transform.position, Quaternion.identity);
				// Player and traffic vehicles take 100 damage on entering the water.
				if (other.transform.root.gameObject.tag == "Player" //tag of player vehicles
				    || other.transform.root.gameObject.tag == "Enemy") { //tag of traffic vehicles
						if (other.transform.root.gameObject.GetComponent<Hitpoints> () != null) {
						other.transform.root.gameObject.GetComponent<Hitpoints> ().GotHit (100);//destroy
						}
					}
			}
		}
	}
	
}
