using UnityEngine;

public class MouseShoot : MonoBehaviour {

	public Transform target;

	void Update()
	{
		// Move the box to the mouse left click position in the world
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// With no length or layer mask, the first collider hit on any layer moves the target.
			if(Physics.Raycast(ray, out hit))
			{
				target.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
			}
		}
	}
}
