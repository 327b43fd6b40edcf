/*
 * On awake, spawns one random prefab, taken from the list that rarity selects, at this transform,
 * then deactivates this placeholder.
 */
using UnityEngine;

public class ParkedCar : MonoBehaviour {

	public int rarity;

	public GameObject[] common;
	public GameObject[] uncommon;
	public GameObject[] rare;


	void Awake () 
	{
		// If any list is unassigned, nothing spawns and the placeholder stays active.
		if (common == null || uncommon == null || rare == null) return;

		int i = 0; 

		// Rarity 0 or below means common, 1 means uncommon, and 2 or more means rare.
		if (rarity <= 0)
		{
			// common
			i = Random.Range(0, common.Length);
			if (i < common.Length && common[i] != null) Instantiate(common[i], transform.position, transform.rotation);
	
		} 
		else if (rarity == 1)
		{
			// uncommon
			i = Random.Range(0, uncommon.Length);
			if (i < uncommon.Length && uncommon[i] != null) Instantiate(uncommon[i], transform.position, transform.rotation);
		}
		else
		{
			// rare
			i = Random.Range(0, rare.Length);
			if (i < rare.Length && rare[i] != null) Instantiate(rare[i], transform.position, transform.rotation);
		}


		gameObject.SetActive(false);
	}

	
}
