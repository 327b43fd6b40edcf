/*
 * Spawns the player car on awake. It collects objects tagged Respawn, or ScoreSpawnpoint ones when
 * there are none, registers them with the game manager and shuffles them. Each player then gets
 * the game manager's vehicle at the player's index, placed at the next spot and dropped onto any
 * layer-15 ground below. The tutorial level forces vehicle 0.
 */
using UnityEngine;

public class PlayerSpawn2 : MonoBehaviour 
{
	public GameObject[] respawnSpots;
	private bool playerParented = false;
	public GameObject kamera;

	private int playerCount = 1;
	/// <summary>
	/// A small lift so the car does not start intersecting the ground.
	/// </summary>
	private float heightOffset = 0.03f;

	void Awake () 
	{
		// Without a game manager nothing is spawned.
		if (GameManager.Instance == null) return;
		
		GameManager.Instance.GameStart();
		
		// hae spawnpointit
		respawnSpots = GameObject.FindGameObjectsWithTag("Respawn");
		
		if (respawnSpots.Length < 1)
		{
			MyDebug.Log("ei oo tarpeeks spawnpointteja kentassa, testataan kayttaa ryostospotteja sen sijaan pelaajan respawnina..");
			respawnSpots = GameObject.FindGameObjectsWithTag("ScoreSpawnpoint");
		}
		else
		{
			MyDebug.Log("respawnSpots: " + respawnSpots.Length);
		}


		// The same array is shuffled in place right after this call.
		GameManager.Instance.RegisterSpawnspots(respawnSpots);
		
		// sekoita spotit
		reshuffle(respawnSpots);
		
		// for each player..
		playerCount = 1;
		
		// Player i takes respawnSpots[i], so after the shuffle each player gets a distinct random
		// spot; playerCount is fixed at 1 here.
		for (int i = 0; i < playerCount; i++)
		{
			int myCar = 0;
			// hae pelaajan valitsema autonindeksi
			myCar = GameManager.Instance.getVehicle(i);

			if (MySceneLoader.loadedLevelName() == "tutorial") myCar = 0;

			GameObject pc;
	
			// select location and check for floor
			Vector3 spawnPos = respawnSpots[i].transform.position;
			RaycastHit hit;
	
			// Casts down from 100 units above the spot with no layer mask. The spawn moves onto
			// the hit only when the first collider hit is on layer 15; otherwise the spot's own
			// position is used.
			if (Physics.Raycast(spawnPos + Vector3.up * 100f, -Vector3.up, out hit))
			{
				if (hit.collider.gameObject.layer == 15)
				{
					Debug.Log("Ground found.");
					spawnPos = hit.point;
				}
			}

			// spawn player vehicle
			pc = Instantiate(GameManager.Instance.vehicles[myCar], spawnPos + Vector3.up * heightOffset, respawnSpots[i].transform.rotation);
	
			// add vehicle to gameManager to track
			GameManager.Instance.CachePlayer(pc);
	
			pc.AddComponent<AudioListener>();

			if (kamera) pc.GetComponent<PC>().SetKamera(kamera);
		}
	}
	
	/// <summary>
	/// Fisher–Yates shuffle in place: slot t swaps with a random index from t to the end, since
	/// integer Random.Range excludes its upper bound. This makes each ordering equally likely.
	/// </summary>
	void reshuffle(GameObject[] obut)
	{
		// reshuffle spawnpoints
		for (int t = 0; t < obut.Length; t++)
		{
			GameObject tmp = obut[t];
			int r = Random.Range(t, obut.Length);
			obut[t] = obut[r];
			obut[r] = tmp;
		}
	}
	
	/// <summary>
	/// Casts down from height above each object and moves it onto the hit point only when that hit
	/// is on layer 15.
	/// </summary>
	void rePlace(GameObject[] obut, float height)
	{
		for (int t = 0; t < obut.Length; t++)
		{
			Vector3 newPos = obut[t].transform.position + Vector3.up * height;
			RaycastHit hit;
			if (Physics.Raycast(newPos, -Vector3.up, out hit))
			{
				// if hits the ground, take hit point..
				if (hit.collider.gameObject.layer == 15)
				{
					obut[t].transform.position = hit.point;
				}
			}
		}
	}
	
	
}
