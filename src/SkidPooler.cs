/*
 * Serves the skid mark quad and the tire smoke, sand, gravel and snow effects from one list per
 * prefab, and each getter passes its own prefab, its own list and pooledAmount to
 * ScorePooler.Take.
 */
using System.Collections.Generic;
using UnityEngine;

// Hands out the skid mark quads and the tire smoke, sand, gravel and snow dust that SkidmarkerCS lays.
public class SkidPooler : MonoBehaviour {
	public static SkidPooler current;
	public GameObject skidMark, tireSmoke, sand, gravel, snow;
	public int pooledAmount = 100;
	List<GameObject> skidMarks = new List<GameObject>();
	List<GameObject> tireSmokes = new List<GameObject>();
	List<GameObject> sands = new List<GameObject>();
	List<GameObject> gravels = new List<GameObject>();
	List<GameObject> snows = new List<GameObject>();

	void Awake() {
		// Each Awake overwrites current, so callers reach whichever instance woke last, and
		// current stays null until one has woken.
		current = this;
	}

	public GameObject GetPooledObject() {
		return ScorePooler.Take(skidMark, skidMarks, pooledAmount);
	}

	public GameObject GetPooledTireSmoke() {
		return ScorePooler.Take(tireSmoke, tireSmokes, pooledAmount);
	}

	public GameObject GetPooledSand() {
		return ScorePooler.Take(sand, sands, pooledAmount);
	}

	public GameObject GetPooledGravel() {
		return ScorePooler.Take(gravel, gravels, pooledAmount);
	}

	public GameObject GetPooledSnow() {
		return ScorePooler.Take(snow, snows, pooledAmount);
	}
}
