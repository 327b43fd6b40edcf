using System.Collections.Generic;
using UnityEngine;

// Hands out the cash pickups that deaths and money explosions scatter.
public class ScorePooler : MonoBehaviour {
	public static ScorePooler current;
	public GameObject pooledObject;
	public int pooledAmount = 40;
	List<GameObject> pooledObjects = new List<GameObject>();

	void Awake() {
		current = this;
	}

	// A free (inactive) pickup, or null when all of them are in use.
	public GameObject GetPooledObject() {
		return Take(pooledObject, pooledObjects, pooledAmount);
	}

	// An inactive instance of the prefab from the pool, made on demand while the pool is smaller than its size;
	// null when every one is active.
	public static GameObject Take(GameObject prefab, List<GameObject> pool, int size) {
		pool.RemoveAll(pooled => pooled == null);
		foreach (GameObject pooled in pool) {
			if (!pooled.activeInHierarchy) {
				return pooled;
			}
		}
		if (prefab == null || pool.Count >= size) {
			return null;
		}
		GameObject made = Instantiate(prefab);
		made.SetActive(false);
		pool.Add(made);
		return made;
	}
}
