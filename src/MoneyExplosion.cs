/*
 * Scatters up to value pooled pickups in a square around this object and pushes them outward with
 * an explosion force. It can alert the cops, then deactivates this object after two seconds.
 */
using UnityEngine;

public class MoneyExplosion : MonoBehaviour {

	public int value = 1;
	public float spawnArea = 3f;
	public float exploForce = 3500f;

	public bool alertCops = true;

	void Start () 
	{
		for (int i = 0; i < value; i++)
		{
			GameObject pickup = ScorePooler.current.GetPooledObject();
			// An exhausted pool just yields fewer pickups rather than stopping the loop.
			if (pickup == null) continue;
			pickup.transform.position = transform.position + Random.Range(-spawnArea, spawnArea) * Vector3.right + Random.Range(-spawnArea, spawnArea) * Vector3.forward;
			pickup.SetActive(true);

			// add explosion force
			Rigidbody pickupBody = pickup.GetComponent<Rigidbody>();
			// The blast centre sits half a unit below this object with radius spawnArea, and the
			// upward modifier of 3 lifts pickups as they fly out.
			if (pickupBody != null) pickupBody.AddExplosionForce(exploForce, transform.position - Vector3.up * 0.5f, spawnArea, 3.0F);
		}

		// alert cops
		if (alertCops) GameManager.Instance.AlertCops();

		Invoke("Remove", 2f); // remove destroyable truck
	}

	void Remove()
	{
		gameObject.SetActive(false);
	}

}
