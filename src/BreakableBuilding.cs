/*
 * Holds every listed part kinematic and without gravity until an object with a Player-tagged root
 * collides. Rumble then turns off the main collider and lets physics take all the parts.
 */
using UnityEngine;

public class BreakableBuilding : MonoBehaviour 
{
	public Rigidbody[] myParts;

	public bool broken;

	public Collider colli;

	void Awake () 
	{
		foreach (Rigidbody part in myParts)
		{
			part.isKinematic = true;
			part.useGravity = false;
		}
	}


	void Rumble () 
	{
		broken = true;
		colli.isTrigger = true;
		colli.enabled = false;
		foreach (Rigidbody part in myParts)
		{
			part.isKinematic = false;
			part.useGravity = true;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (broken || collision.transform.root.gameObject.tag != "Player") return;
		Rumble();
	}
}
