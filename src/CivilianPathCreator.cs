using UnityEngine;
using System.Collections.Generic;

public class CivilianPathCreator : MonoBehaviour 
{
	public GameObject vehicle;
	public GameObject markeri;
	public Transform[] controlPath;
	private RaycastHit hit;
	private Vector3 floorPosition;
	private Vector3 coordinateOnPath;
	public LayerMask groundLayer;
	public List<GameObject> waypointList;
	private float tempPercent;
	private Vector3 tempCoordinateOnPath;
	private int vehicleCount = 5;
	public float segmentLength = 10f;
	private int markerCount = 20; // tr cars to prepare
	private float rayLength = 1200f;
	private float lookAheadAmount = 0.002f;
	public float heightOffset = 2f;
	private int sijaintienMaara = 10; // sijaintien maksimimaara jonka matka tien varteen jokaiselle traffic autolle asetetaan
	private float fullPathLength = 1f;
	private float pathLength;
	public bool teleportAfterLast = true;
	public Color gizmoColor = Color.yellow;
	int everyNth = 7;
	void OnDrawGizmos()
	{
		iTween.DrawPath(controlPath, gizmoColor);
	}

	void Start()
	{
		// set length of path
		fullPathLength = iTween.PathLength(controlPath);

		// markerCount = floor(path length / segmentLength), e.g. 205 / 10 = 20; Populate starts at
		// 1, so at most 19 markers exist.
		markerCount = Mathf.FloorToInt(fullPathLength / segmentLength);
		// populate path with markers (with positional raycasts)
		Populate();
		
		// spawn vehicles
		Spawn();
	}
	
	void Spawn()
	{
		if (vehicle == null) return;

		vehicleCount = Mathf.FloorToInt(markerCount / everyNth);
		Debug.Log(gameObject.name + " vehicleCount " + vehicleCount);

		int spawned = 0;

		for (int i = 0; i < markerCount; i++)
		{
			// Markers skipped by failed ground rays shorten waypointList. Cars therefore go on
			// every everyNth list entry, and the index is bounded by the list size.
			if (i % everyNth == 0 && i < waypointList.Count)
			{
				spawned ++;

				// The car is spawned 5 units above its waypoint.
				GameObject civ = Instantiate (vehicle, waypointList[i].transform.position + Vector3.up * 5f, waypointList[i].transform.rotation);
				civ.name = "civilian_" + (spawned);
			}
		}
	}
	
	void Populate()
	{
		// prepare markers on the route
		// - start at second(1.) marker and
		// - be ready to adjust height of the marker to the ground if neccessary
		// - make lookat-point infront of the marker
		
		for (int i = 1; i < markerCount; i++)
		{
			
			// percentage = i / markerCount, e.g. 5 / 20 = 0.25; % 1 keeps it below 1.
			float percentage = ((1f / markerCount) * i) % 1f;
			
			Vector3 positionOnPath = iTween.PointOnPath(controlPath, percentage);
			
			bool alreadyCreated = false;
			int j = 0;
			// tarkistele markkeroinnin mahdollinen paallekkaisyys
			if (Physics.Raycast (positionOnPath, -Vector3.up, out hit, rayLength, groundLayer))
			{
				Collider[] hitColliders = Physics.OverlapSphere(hit.point, 3f);
				if (hitColliders[0])
				{
					// loop each object found..
					for (; j < hitColliders.Length; j++)
					{
						// if a waypoint layer object was found, previous waypoint is already created here..
						if (hitColliders[j].gameObject.layer == 18 ) 
						{	
							Debug.Log("already populated, cancelling...");
							alreadyCreated = true;
						}
					}
				}
				
				floorPosition = hit.point;
			} else continue;
			if (alreadyCreated) continue;
			
			GameObject obj = Instantiate(markeri); // spawn marker
			obj.transform.position = floorPosition; // set position with height adjustment to the floor
			
			// The marker faces a point 0.002 further along the path, which gives the local road
			// direction.
			Vector3 lookPos = iTween.PointOnPath(controlPath, percentage + lookAheadAmount);
			Vector3 lookToVector = lookPos - positionOnPath;
			
			var toRotation = Quaternion.LookRotation(lookToVector); // create rotation towards next marker
			obj.transform.rotation = toRotation; // set object rotation
			obj.gameObject.name = "waypoint_siviili_" + i;
			
			waypointList.Add(obj); // add to waypoints
		}
		
		// after population and adjustment, create targets..
		Setuppaa();
	}
	
	void Setuppaa()
	{
		for (int i = 0; i < waypointList.Count; i++)
		{
			// set target for each waypoint created.. waypoint script handles and controls the race..
			bool teleport = false;
			int target = i + 1; // target to next in list
			
			// The last waypoint links back to waypoint 0, and only that link carries the teleport
			// flag.
			if (target >= waypointList.Count)
			{
				teleport = teleportAfterLast; // loop the last point to first 0
				target = 0;
			}
			
			//     		      	  (GameObject waypoint, bool isTeleportTarget)
			waypointList[i].GetComponent<Waypoint>().SetNextTarget(waypointList[target], teleport);
		}
	}
	
}
