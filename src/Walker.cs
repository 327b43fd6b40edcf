/*
 * Runs a pedestrian, cop or raider on a NavMeshAgent and turns it into a ragdoll when hit.
 * Non-cops patrol between waypoints, cops start by heading for the Player, and walkers with no
 * goal wander randomly. Update blends speed and animation between idle, walk and run and flags
 * arrival, and ChangeTarget then picks the nearest waypoint not among the last two goals. Any
 * qualifying collision, shot or hit calls Bump once.
 */
using UnityEngine;

public class Walker : MonoBehaviour 
{
	// Sfx
	public AudioClip hurt;
	float walkSpeed = 2.85f;
	float runSpeed = 12.0f;
	// Anims
	string idleAnim = "driver_idle";
    string walkAnim = "driver_walk";
	string jogAnim = "driver_jog";
	string runAnim = "driver_run";
	Animation anim;
	bool running;
	float runTime;
	Rigidbody rb;
	float myLifeTime;

	// RAIDER
	Vector3 randomPos;
	float randomPosi;
	// RAIDER/END

	// COP
	public UnityEngine.AI.NavMeshAgent navigator;
	public CurrentVisibility currentVisibility;
	// COP/END

	// PATROL
	public Transform myGoal;
	Transform lastGoal;
	Transform secondLastGoal;
	bool arrived = false;
	GameObject[] possibleWaypoints;
	// PATROL/END

	public bool cop;
	Texture2D myPaint;
	bool bump = false;

	// Hit, because something went boom
	public GameObject exploPrefab;
	public GameObject ragdoll;
	bool killedByPlayer = false;







	public void Start()
	{
		// Features
		transform.localScale += Vector3.one * Random.Range(0.0f,0.215f);

		// Physic
		rb = GetComponent<Rigidbody>();

		// Anims
		anim = GetComponent<Animation>();

		navigator = GetComponent<UnityEngine.AI.NavMeshAgent>();
		lastGoal = transform;
		secondLastGoal = lastGoal;

		// COP

		possibleWaypoints = GameObject.FindGameObjectsWithTag ("Waypoint");
		// Cop - no need for randomness
		if (!cop && FindClosestWaypoint () != null) {
			// At this point lastGoal and secondLastGoal are this transform, so no waypoint is
			// excluded yet.
			myGoal = FindClosestWaypoint ().transform;
		}
		else if (GameObject.FindWithTag ("Player") != null) {
			myGoal = GameObject.FindWithTag ("Player").transform;
		}

		// Wander interval of roughly 3.1 to 6 s, chosen once per walker.
		float findGoal = Random.Range(3.141f, 5.964f);


		// Cops & Raiders
		if(myGoal == null)
			InvokeRepeating ("Wander", 0, findGoal);
		// Walkers
		else {
			secondLastGoal = lastGoal;
			lastGoal = myGoal;
			navigator.SetDestination (myGoal.position);
		}


		// COP/END

		// Random run animation speed per walker
		anim[runAnim].speed = Random.Range (1.0f, 1.99f);

		// Kept so the ragdoll can wear the same texture.
		myPaint = (Texture2D) currentVisibility.gameObject.GetComponent<Renderer>().material.mainTexture;

	}

	public void Alert()
	{
		if(!enabled) return;
		// just restart it
		if(runTime <= 0) arrived = true;
		// If the walker was not already running, arrived is set so the next Update picks a new
		// waypoint; otherwise only the 3 s run timer restarts.
		runTime = 3.0f;
	}

	// Raiders

	public void Wander()
	{
		// A random point up to 10 units away on each horizontal axis.
		randomPos = transform.position + new Vector3(Random.Range(-10.0f, 10.0f),0,Random.Range(-10.0f, 10.0f));
		Navigation();
	}

	public void OnEnable()
	{
		killedByPlayer = false;

		if (navigator != null && navigator.desiredVelocity != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation (navigator.desiredVelocity);
		}

	}

	// Cops / AI



	public void Update()
	{
		myLifeTime += Time.deltaTime;

		// Run..
		if(runTime > 0) {
			running = true;
			runTime -= Time.deltaTime;
		}
		else {
			running = false;
		}

		// ..or chill
		if(navigator.desiredVelocity.magnitude < 0.6f) {
			anim.CrossFade(idleAnim, 0.2f);
		}
		else if(running) {
			// Speed eases toward the target by 10 * deltaTime; at 60 fps about a sixth of the gap
			// closes per frame.
			navigator.speed = Mathf.Lerp (navigator.speed, runSpeed, Time.deltaTime * 10.0f);
			anim.CrossFade(runAnim, 0.4f);
		}
		else {
			navigator.speed = Mathf.Lerp (navigator.speed, walkSpeed, Time.deltaTime * 10.0f);
			anim.CrossFade(walkAnim, 0.3f);
		}


		float reachGoal = navigator.remainingDistance;
		// An infinite remaining distance also counts as arrival, so the walker picks a new target.
		if(reachGoal == Mathf.Infinity || reachGoal < 2.0f) {
			arrived = true;
		}

		ChangeTarget ();


	}
		
	/// <summary>
	/// Runs once per walker. It removes the Rigidbody, spawns a ragdoll posed and textured like the
	/// walker, hides the walker's children, and spawns the explosion. It then alerts cops if the
	/// player caused the hit and deactivates the walker.
	/// </summary>
	void Bump()
	{
		// No damage from surroundings
		if (bump == true)
			return;
		
		bump = true;
		Destroy(rb);

		GameObject new_ragdoll = Instantiate(ragdoll);

		// Give texture from Driver JPG
		Renderer[] rdComp = new_ragdoll.gameObject.GetComponentsInChildren<Renderer>();
		if(myPaint != null && rdComp != null) {
			for(int i = 0; i < rdComp.Length; i++)
				rdComp[i].material.mainTexture = myPaint;
		}

		CopyTransformsRecurse(transform, new_ragdoll);

		foreach(Transform child in transform)
			child.gameObject.SetActive(false);

		if(exploPrefab)
			Instantiate (exploPrefab, transform.position, Quaternion.identity);

		if (killedByPlayer)
			DeathConsequences ();

		gameObject.SetActive(false);

	}

	void DeathConsequences()
	{
		// People wont forget your crime! (..killing cops do say)
		GameManager.Instance.AlertCops ();
	}

	/// <summary>
	/// Children are matched by name one level at a time with Find; ragdoll parts without a
	/// same-named child in the source keep their prefab pose.
	/// </summary>
	void CopyTransformsRecurse(Transform src, GameObject dst)
	{
		dst.transform.position = src.position;
		dst.transform.rotation = src.rotation;

		foreach(Transform child in dst.transform )
	    {

			// Select same child of src
			Transform srcChild = src.Find(child.name);
			if(srcChild) CopyTransformsRecurse(srcChild, child.gameObject);
		}
	}


	void ResetNavi()
	{
		navigator.ResetPath();
	}

	void Navigation()
	{
		navigator.SetDestination(randomPos);
	}

	// COP
	public void ChangeTarget()
	{
		if (!arrived)
			return;
		
		arrived = false;
		// cop path
		secondLastGoal = lastGoal;
		lastGoal = myGoal;

		// cop spawns at port
		if (FindClosestWaypoint () == null) {
			
			// With no eligible waypoint the history still shifts, but myGoal and the current path
			// stay as they were.
			return;
		}
		myGoal = FindClosestWaypoint ().transform;
	
		if(myGoal == null) {
			print ("waypoint not found " + gameObject.name);
			return;
		}


		navigator.SetDestination (myGoal.position);
	}

	/// <summary>
	/// Nearest by squared distance, skipping lastGoal and secondLastGoal. With waypoints A, B and C
	/// reached in order A then B, only C qualifies even if A is closer. Returns null for an empty
	/// list or when every waypoint is excluded.
	/// </summary>
	GameObject FindClosestWaypoint()
	{
		GameObject closest = null;
		float sqrLen = float.PositiveInfinity;
		foreach(GameObject go in possibleWaypoints) {
			Vector3 vectorToTarget = go.transform.position - transform.position;
			float sqrLenTmp = vectorToTarget.sqrMagnitude;

			// No cop Ducks
			if(sqrLenTmp < sqrLen && go != lastGoal.gameObject && go != secondLastGoal.gameObject) {
				closest = go;
				sqrLen = sqrLenTmp;
			}
	
		}

		return closest;
	}

	void GotShot(int shotDamage)
	{
		Debug.Log (gameObject.name + " got shot!");
		GotHit(shotDamage);
	}

	/// <summary>
	/// The damage amount is not used; any hit ragdolls the walker.
	/// </summary>
	void GotHit(int damage)
	{
		Bump();
	}

	/// <summary>
	/// Collisions with objects on the five listed layers are ignored. Anything else ragdolls the
	/// walker, and it counts as the player's kill when the other object's root is tagged Player.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		// Cant bump again..
		if (bump == true)
			return;
		
		//layer: springtarge ignoreRaycast player enemy
		if (collision.gameObject.layer != 1 && collision.gameObject.layer != 8 && // Spring target
			collision.gameObject.layer != 11 && collision.gameObject.layer != 12 &&
			collision.gameObject.layer != 15)  { // Dead walker		
			if(collision.transform.root.gameObject.tag == "Player")
				killedByPlayer = true;
			
			Bump ();
		}
	}

}
