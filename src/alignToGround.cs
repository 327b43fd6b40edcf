using UnityEngine;

public class alignToGround : MonoBehaviour { //placed on trees, signs and other things clipping in terrain slopes

	void Awake () {
		RaycastHit hit;
		// Casts down up to 1000 units; objects with nothing below keep their position.
		if(Physics.Raycast(transform.position, -Vector3.up, out hit, 1000)) {
			if(GetComponent<Collider>()){
				// Raises the object by half its collider height so its bounds rest on the hit
				// point.
				transform.position = hit.point + Vector3.up*GetComponent<Collider>().bounds.extents.y;
				}else{
				transform.position = hit.point + Vector3.up;
				}
		}
	}
	
}
