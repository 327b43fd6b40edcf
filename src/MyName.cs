/*
 * Names the object from the inspector string when setManually is on. Otherwise it takes the name
 * of the first collider within 25 units whose object is Untagged, which can be its own collider.
 */
using UnityEngine;

public class MyName : MonoBehaviour {

	public bool setManually;
	public string myName = "Evergreen Terrace";

	private void Start () {

		if (setManually) {
			gameObject.name = myName;
		}

		if (!setManually) {
			SeekSurroundings(transform.position, 25f);
		}

	}

	public string getMyName () {
		return myName;
	}

	private void SeekSurroundings (Vector3 center, float radius) {

		Collider[] hitColliders = Physics.OverlapSphere(center, radius);

		if (hitColliders.Length > 0 && hitColliders[0].gameObject.tag == "Untagged") {
			myName = hitColliders[0].gameObject.name;
		}

	}

}
