/*
 * A hidden trigger that asks GameManager for bullet time of duration seconds. It fires the first
 * time a Player-tagged object, or a child of one, enters, and ignores later entries.
 */
using UnityEngine;

public class BulletTimeTrigger : MonoBehaviour 
{
	bool triggered;
	public float duration = 2;

	void Awake () 
	{
		if (GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (triggered) return;
		if (other.transform.root.gameObject.tag == "Player" ||  other.gameObject.tag == "Player")
		{
			triggered = true;
			GameManager.Instance.BulletTime(duration);
		}
	}


}
