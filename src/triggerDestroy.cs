using UnityEngine;

public class triggerDestroy : MonoBehaviour { //kinda drifting test script, unchanged many months

	private void OnTriggerEnter(Collider other) {
		// Enemy roots must handle "Kill"; SendMessage without options errors if nothing receives
		// it.
		if(other.transform.root.gameObject.tag=="Enemy"){
		other.transform.root.gameObject.SendMessage("Kill");
		print ("Kill: " + other.gameObject.transform.root.gameObject.name);
		}
	}
}
