/*
 * Controls a walking cop or raider that chases the player with a NavMeshAgent and turns into a
 * ragdoll when struck. Update freezes it while the game is over, the player is safe, it is not
 * visible or it is asleep. Otherwise it steers toward the player and picks walk, run or idle from
 * the agent's velocity and a run timer. Alert, ChangeTarget and the hit methods are the entry
 * points other code uses. Bump spawns the ragdoll and explosion, may alert the whole group, and
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.AI;

public class WalkerCop : MonoBehaviour {
	public AudioClip hurt;
	Animation anim;
	public bool running;
	public float runTime;
	Rigidbody rb;
	float myLifeTime;
	Vector3 randomPos;
	float randomPosi;
	public NavMeshAgent navigator;
	public CurrentVisibility currentVisibility;
	public Transform myGoal;
	Transform lastGoal;
	Transform secondLastGoal;
	bool arrived;
	GameObject[] possibleWaypoints;
	float walkSpeed = 3.5f;
	float runSpeed = 12f;
	string idleAnim = "driver_idle";
	string walkAnim = "driver_walk";
	string jogAnim = "driver_jog";
	string runAnim = "driver_run";
	public bool sleeping;
	public WalkerType walkerType;
	public enum WalkerType { Cop, Raider}
	bool playerFound;
	bool bump;
	public GameObject exploPrefab;
	public GameObject ragdoll;

	bool killedByPlayer;
	
	public void Awake(){

		// Raiders start asleep and stay idle until Alert wakes them.
		switch (walkerType) {
		case WalkerType.Raider:
			sleeping = true;
			break;
		}
	}

	// Use this for initialization
	public void Start () {
		// Each walker grows by a random amount up to 0.215 on every axis.
		transform.localScale += Vector3.one * Random.Range(0f, 0.215f);

		rb = GetComponent<Rigidbody>();
		anim = GetComponent<Animation>();
		navigator = GetComponent<NavMeshAgent>();
		lastGoal = transform;
		secondLastGoal = lastGoal;
		possibleWaypoints = GameObject.FindGameObjectsWithTag ("Waypoint");

		FindPlayer ();

		anim [runAnim].speed = Random.Range (1f, 1.99f);
		// Retries once a second until a player is found; after that FindPlayer returns
		// immediately.
		InvokeRepeating ("FindPlayer", 1f, 1f);
	}

	public void FindPlayer(){
		if (playerFound) {
			return;
		}

		// GameManager's cached player transform takes priority over a tag search.
		if (GameManager.Instance.playerTransform != null) {
			myGoal = GameManager.Instance.playerTransform;
			playerFound = true;
			return;
		}

		if(GameObject.FindWithTag("Player") != null){
			myGoal = GameObject.FindWithTag("Player").transform;
			playerFound = true;
			return;
		}
	}

	public void Alert(){
		if (!enabled || GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone) {
			return;
		}

		switch (walkerType) {
		case WalkerType.Cop:
			Debug.Log ("cop alerted!");
			break;
		case WalkerType.Raider:
			Debug.Log ("raiders alerted!");
			break;
		}
		// Waking clears any stale path so the agent starts fresh.
		if (sleeping) {
			sleeping = false;
			ResetNavi ();
		}
		// A walker that was not already running is marked arrived, which lets ChangeTarget choose
		// a new waypoint.
		if (runTime <= 0) {
			arrived = true;
		}


		// Every alert grants three seconds of running.
		runTime = 3;
	}

	public void OnEnable(){
		killedByPlayer = false;
		// Faces the direction of travel straight away so a re-enabled walker does not snap around.
		if (navigator != null && navigator.desiredVelocity != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation (navigator.desiredVelocity);
		}
	}
	
	// Update is called once per frame
	public void Update () {
		switch (walkerType) {
		case WalkerType.Raider:
			// Raiders wake by themselves once GameManager flags raiders, with no need for an
			// outside Alert.
			if (GameManager.Instance.raiders && sleeping) {
				Alert ();
			}
			break;
		}
	
		myLifeTime += Time.deltaTime;
		if(GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone || !currentVisibility.isVisible || sleeping){
			anim.CrossFade(idleAnim, 0.2f);
			// Turning off updatePosition and updateRotation stops the agent moving the body while
			// frozen.
			navigator.updateRotation = false;
			navigator.updatePosition = false;
			return;
		}


		navigator.updateRotation = true;
		navigator.updatePosition = true;

		if(playerFound){
			// The destination is reset to the player's current position every frame.
			Navigation();
		}

		if(runTime > 0){
			running = true;
			runTime -= Time.deltaTime;
		}else{
			running = false;
		}
		
		if(navigator.desiredVelocity.magnitude < 0.5f){
			anim.CrossFade(idleAnim, 0.2f);
		}else if(running){
			// Speed eases toward 12 when running or 3.5 when walking at a rate of deltaTime times
			// 10, so changes take a few frames rather than snapping.
			navigator.speed = Mathf.Lerp(navigator.speed, runSpeed, Time.deltaTime*10);
			anim.CrossFade(runAnim, 0.4f);
		}else{
			navigator.speed = Mathf.Lerp(navigator.speed, walkSpeed, Time.deltaTime*10);
			anim.CrossFade(walkAnim, 0.3f);
		}

		float tempDist = navigator.remainingDistance; //Tämä voi toimia bugisti eli olla NaN
		// Comparisons with NaN are false, so a NaN distance also clears arrived; arrived stays set
		// only while the remaining path is under 2.
		if(tempDist == Mathf.Infinity || !(tempDist < 2f)){
			arrived = false;
		}

		// Falling more than 15 units behind keeps the run timer topped up at three seconds.
		if(tempDist > 15f){
			runTime = 3f;
		}
	}

	void Bump(){
		// The bump flag makes the knockdown happen only once, even if several hits arrive.
		if(bump){
			return;
		}
		bump = true;

		Destroy(rb);

		GameObject createdDoll = Instantiate(ragdoll);

		// The ragdoll copies the walker's pose so it starts exactly where the model stood.
		CopyTransformsRecurse(transform, createdDoll);

		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}

		if(exploPrefab){
			Instantiate(exploPrefab, transform.position, Quaternion.identity);
		}

		// Only a kill by the player alerts the whole cop or raider group.
		if (killedByPlayer) {
			DeathConsequences();
		}

		gameObject.SetActive(false);
	}

	void DeathConsequences(){
		switch (walkerType) {
		case WalkerType.Cop:
			GameManager.Instance.AlertCops();
			break;
		case WalkerType.Raider:
			GameManager.Instance.AlertRaiders();
			break;
		}
	}

	/// <summary>
	/// Walks the ragdoll's hierarchy and copies each bone from the source child of the same name;
	/// bones with no match keep the prefab pose.
	/// </summary>
	void CopyTransformsRecurse(Transform src, GameObject dst)
	{
		dst.transform.position = src.position;
		dst.transform.rotation = src.rotation;
		foreach (Transform child in dst.transform)
		{
			var curSrc = src.Find(child.name);
			if (curSrc)
				CopyTransformsRecurse(curSrc, child.gameObject);
		}
	}

	/// <summary>
	/// Stops the agent from driving the transform while its path is cleared, then gives control
	/// back.
	/// </summary>
	void ResetNavi(){
		navigator.updateRotation = false;
		navigator.updatePosition = false;
		navigator.ResetPath(); 
		navigator.updateRotation = true;
		navigator.updatePosition = true;
	}

	void Navigation(){
		if(GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone){
			runTime = 0f;
			arrived = true;
		}

		if (playerFound) {
			navigator.SetDestination(myGoal.position);
		}
	}

	public void ChangeTarget(){
		if(!arrived){
			return;
		}
		arrived = false;
		// Remembering the last two goals keeps the walker from bouncing between the same pair of
		// waypoints.
		secondLastGoal = lastGoal;
		lastGoal = myGoal;
		GameObject waypoint = FindClosestWaypoint();
		if(waypoint == null){
			print ("waypoint not found "+transform.name);
			return;
		}
		myGoal = waypoint.transform;
		navigator.SetDestination(myGoal.position);
	}

	GameObject FindClosestWaypoint(){

		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
		foreach(GameObject go in possibleWaypoints){
			Vector3 diff = go.transform.position - position;

			float curDistance = diff.sqrMagnitude;

			// Squared distance is enough to compare, and waypoints equal to either remembered goal
			// are skipped; null comes back if every waypoint is excluded.
			if(curDistance < distance && go != lastGoal.gameObject && go != secondLastGoal.gameObject){
				closest = go;
				distance = curDistance;
			}
		}
		return closest;
	}

	GameObject FindClosestTarget(string tagi){
		// Same nearest-object search as FindClosestWaypoint, but over objects with the given tag,
		// looked up fresh on each call.
		GameObject[] objc = GameObject.FindGameObjectsWithTag(tagi);
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
		foreach(GameObject go in objc){
			Vector3 diff = go.transform.position - position;
			
			float curDistance = diff.sqrMagnitude;
			
			if(curDistance < distance && go != lastGoal.gameObject && go != secondLastGoal.gameObject){
				closest = go;
				distance = curDistance;
			}
		}
		return closest;
	}

	void GotShot(int shotDamage){
		Debug.Log("officer down!");
		GotHit(shotDamage);
	}

	void GotHit(int damage){
		// The damage value does not matter, because any hit knocks the walker down at once.
		Bump();
	}

	public void Kill(){
		Bump();
	}

	void OnCollisionEnter(Collision collision){
		if(bump){
			return;
		}
		// Collisions with objects on layers 1, 8, 11, 12 and 15 are ignored; anything else knocks
		// the walker down.
		if(collision.gameObject.layer != 1 && collision.gameObject.layer != 8 &&  collision.gameObject.layer != 11 && collision.gameObject.layer != 12 && collision.gameObject.layer != 15){
			// The root's tag is checked so that hits from any child of the player count as a
			// player kill.
			if(collision.transform.root.gameObject.tag == "Player"){
				killedByPlayer = true;
			}
			Bump();
		}
	}
}
