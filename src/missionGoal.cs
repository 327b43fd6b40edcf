/*
 * Keeps only the goal object matching the saved "Mission" index and logs when the player touches
 * it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class missionGoal : MonoBehaviour
{
	public virtual void Start()
	{
		// Indexes 0, 1 and 2 keep "easyB", "mediumB" and "hardB"; any other index destroys
		// nothing.
		if (PlayerPrefs.GetInt("Mission") == 0 && gameObject.name != "easyB")
			Destroy(gameObject);
		if (PlayerPrefs.GetInt("Mission") == 1 && gameObject.name != "mediumB")
			Destroy(gameObject);
		if (PlayerPrefs.GetInt("Mission") == 2 && gameObject.name != "hardB")
			Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.gameObject.tag == "Player")
			Debug.Log("Player reached goal.");
	}
}
