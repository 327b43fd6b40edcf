/*
 * Every delay seconds, unless the game is over, spawns one enemy at the spawn point nearest the
 * player, facing the player. The nearest point is the index of the smallest squared distance.
 */
using System;
using UnityEngine;

[System.Serializable]
public class spawnerJS : MonoBehaviour
{
	public GameObject enemy;
	public Transform[] spawnpoint;
	public float[] distances;
	float delay;
	int mones;
	Transform player;
	int closestSpawnpoint;
	public spawnerJS()
	{
		delay = 5f;
	}

	public virtual void Start()
	{
		// An object tagged Player must exist at Start. The first spawn comes after one delay.
		player = GameObject.FindWithTag("Player").transform;
		InvokeRepeating("StartSpawning", delay, delay);
	}

	public virtual void StartSpawning()
	{
		if (GameManager.Instance.gameOver) return;
		mones++;
		Debug.Log("Spawning cop no:" + mones);
		FindClosestPoint();
		Vector3 v = player.position - spawnpoint[closestSpawnpoint].position;
		Instantiate(enemy, spawnpoint[closestSpawnpoint].position, Quaternion.LookRotation(v, transform.up));
	}

	public virtual void FindClosestPoint()
	{
		distances = new float[spawnpoint.Length];
		for (int i = 0; i < distances.Length; i++)
			distances[i] = (player.position - spawnpoint[i].position).sqrMagnitude;
		closestSpawnpoint = MinValue(distances);
		print("lähin spawnpointti on nro: " + closestSpawnpoint);
	}

	public virtual int MinValue(float[] floatArray)
	{
		int min = 0;
		// floatArray must not be empty, because element 0 is read first.
		float minval = floatArray[0];
		for (int i = 1; i < floatArray.Length; i++)
		{
			// The strict comparison keeps the first index on ties; for example, {4, 1, 1} returns
			// 1.
			if (floatArray[i] >= minval) continue;
			minval = floatArray[i];
			min = i;
		}
		return min;
	}
}
