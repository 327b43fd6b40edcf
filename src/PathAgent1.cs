/*
 * Drives a traffic car along an iTween spline. Every seekFrequency seconds SamplePos raycasts for
 * obstacles, advances along the path and finds the ground point below the new path position. Each
 * frame, Update steers toward that point and sets the car controller's throttle and handbrake.
 * Speed eases toward zero while blocked and back to its starting value when clear. The car
 * deactivates itself near the path end or after lingering unseen or stopped.
 */
using UnityEngine;

public class PathAgent1 : MonoBehaviour 
{
	public CarControl carCtrl;
	public bool steerAmplifier;
	public Hitpoints hp;
	private Vector3 dirToTarget = Vector3.forward;
	private bool crashed;
	public Transform[] controlPath;
	/// <summary>
	/// Distance travelled along the path, in the units of pathLength; it wraps to 0 once past
	/// pathLength.
	/// </summary>
	public float pathPosition;
	public Color rayColor = Color.green;
	public float speed = 0.2f;
	private float initSpeed;
	public bool obstacleAhead;
	private Vector3 floorPosition;
	private Vector3 coordinateOnPath;
	public LayerMask groundLayer;
	public float pathPercent;
	/// <summary>
	/// SamplePos divides by this, so it must be positive before sampling starts.
	/// </summary>
	public float pathLength;
	private float turnSpeed = 6f;
	private float rayLength = 1200f;
	public GameObject carMesh;
	public Rigidbody rb;
	public float acceleration = 4f;
	public float deceleration = 6f;
	private bool loopDone;
	
	[SerializeField]
	private bool obstacleRight;
	[SerializeField]
	private bool obstacleLeft;
	[SerializeField]
	private bool slowDown;

	public string obstacleFrontName = string.Empty;
	public string obstacleLeftName = string.Empty;
	public string obstacleRightName = string.Empty;

	public bool nowVisible = false;
	[SerializeField]
	private bool firstTimeSeen = false;
	public float seekFrequency = 0.6f;

	public float stoppedTime;
	public float lifetimeAfterSpawn;
	public float unseenTime;

	/// <summary>
	/// Stays false until the first sample, so Update never steers toward an unset floorPosition.
	/// </summary>
	private bool sampleDone;

	
	void Start()
	{
		// Kept so CarryOn and Reset can bring the speed back to its starting value.
		initSpeed = speed;
		if (!rb) rb = GetComponent<Rigidbody>();
		if (!hp) hp = GetComponent<Hitpoints>();

		turnSpeed = carCtrl.turnSpeed;

		// Sampling runs on its own timer after an initial delay of one interval, not once per
		// frame.
		InvokeRepeating("SamplePos", seekFrequency, seekFrequency);
	}
	
	void Update()
	{
		// do nothing if destroyed
		if (hp != null && hp.hp <= 0) 
			return;

		if (carCtrl.underAttack || loopDone || !carCtrl.grounded) 
			return;

		// safety check for null..
		if (!sampleDone) return;

		Navigation();
		SmoothRotateAgent();
		Driving();

		// loop for resetting the agent to spawn again..
		Loop();
	}
	
	/// <summary>
	/// Casts one ray straight ahead up to 25 units from 0.75 above the pivot. Only if it misses,
	/// two left-leaning rays of 10 and about 3.3 units are cast, and only if those miss, the
	/// right-leaning pair. A hit on anything other than layer 15 or this car's own hierarchy flags
	/// slowDown.
	/// </summary>
	void LookAhead()
	{
		// On the player's safe zone traffic slows without raycasting.
		if (GameManager.Instance.playerOnSafezone)
		{
			SlowDown();
			return;
		}

		RaycastHit ray;
		float sideOffset = 0.1f;
		float forwardOffset = 0.4f;
		float simulOffset = 3f;
		float maxLength = 25f;
		float length = maxLength;

		if (!carCtrl.grounded) 
			return;

		Vector3 rayStart = transform.position + Vector3.up * 0.75f;

		if (Physics.Raycast(rayStart, transform.forward, out ray, length))
		{
			if (ray.collider.gameObject.layer != 15 && ray.collider.transform.root.gameObject != transform.root.gameObject)
			{
				obstacleFrontName = ray.collider.gameObject.name;
				slowDown = true;
			}
		} 
		else if (Physics.Raycast(rayStart, transform.forward - transform.right * sideOffset, out ray, length * forwardOffset) || Physics.Raycast(rayStart, transform.forward - transform.right * sideOffset * simulOffset, out ray, length * forwardOffset / 3f))
		{
			if (ray.collider.gameObject.layer != 15 && ray.collider.transform.root.gameObject != transform.root.gameObject)
			{
				obstacleLeft = true;
				obstacleLeftName = ray.collider.gameObject.name;
				slowDown = true;
			}
		}
		else if (Physics.Raycast(rayStart, transform.forward + transform.right * sideOffset, out ray, length * forwardOffset) || Physics.Raycast(rayStart, transform.forward + transform.right * sideOffset * simulOffset, out ray, length * forwardOffset / 3f))
		{
			if (ray.collider.gameObject.layer != 15 && ray.collider.transform.root.gameObject != transform.root.gameObject)
			{
				obstacleRight = true;
				obstacleRightName = ray.collider.gameObject.name;
				slowDown = true;
			}
		}
		else
		{
			slowDown = false;
			obstacleRight = false;
			obstacleLeft = false;
		}
	
		if (slowDown)
			SlowDown();
		else
			CarryOn();
	}
	
	#region speedsystem
	
	/// <summary>
	/// Each call moves speed by deceleration × Time.deltaTime of the remaining gap to 0 (about 10%
	/// at 60 fps with the default 6), then snaps it to 0 below 0.05.
	/// </summary>
	void SlowDown()
	{
		steerAmplifier = true;
		obstacleAhead = true;
		
		if (speed > 0.05f)
		{
			speed = Mathf.Lerp(speed, 0, Time.deltaTime * deceleration);
		}
		else
		{
			speed = 0;
		}
	}
	
	/// <summary>
	/// Mirror of SlowDown, easing toward initSpeed and snapping to it within 0.05.
	/// </summary>
	void CarryOn()
	{
		obstacleAhead = false;
		
		if (speed < initSpeed - 0.05f)
		{
			speed = Mathf.Lerp(speed, initSpeed, Time.deltaTime * acceleration);
		}
		else
		{
			speed = initSpeed;
		}
	}
	
	#endregion speedsystem
	
	#region roadfollower
	

	
	/// <summary>
	/// Aims at the latest sampled ground point. Within 1 unit the current heading is kept, so the
	/// look rotation never gets a near-zero vector. The distance also becomes the top speed; a
	/// point 12 units away caps the car at 12 km/h, so it slows as it closes in.
	/// </summary>
	void Navigation()
	{
		if (carCtrl.grounded)
		{
			dirToTarget = floorPosition - transform.position;
			if (dirToTarget.magnitude < 1f) dirToTarget = transform.forward;
			carCtrl.topSpeedKMH = dirToTarget.magnitude;
		}
		else
		{
			dirToTarget = transform.forward;
		}
	}

	float kaasutus;
	float yVelocity;
	/// <summary>
	/// Full throttle when clear and grounded. Otherwise throttle damps toward 0 over about 0.3 s
	/// with the handbrake on; yVelocity carries SmoothDamp's rate between frames.
	/// </summary>
	void Driving()
	{
		if (!obstacleAhead && carCtrl.grounded)
		{
			kaasutus = 1f;
			carCtrl.handbrake = false;
		}
		else
		{
			kaasutus = Mathf.SmoothDamp(kaasutus, 0f, ref yVelocity, 0.3f);
			carCtrl.handbrake = true;
		}

		carCtrl.accel = kaasutus;
	}

	/// <summary>
	/// LookAhead runs first so a blocked car returns before advancing along the path.
	/// </summary>
	void SamplePos()
	{ 
		if (carCtrl.underAttack) return;

		LookAhead();

		if (obstacleAhead || GameManager.Instance.gameOver) return;
		
		// Advances seekFrequency × speed per tick, for example 0.6 × 0.2 = 0.12 per tick, which is
		// speed units per second.
		pathPosition += seekFrequency * speed;
		
		if(pathPosition > pathLength)
		{
			pathPosition = 0;
		}
		
		// find position on the path
		pathPercent = pathPosition / pathLength;
		FindGroundLevel(pathPercent);
		sampleDone = true;
	}

	/// <summary>
	/// From 95% of the path onward the car is removed through Hitpoints instead of getting a new
	/// target. If the downward ray misses, floorPosition keeps its previous value.
	/// </summary>
	void FindGroundLevel(float percentage)
	{
		// check if near end, delete tr car
		if (percentage >= 0.95f) 
		{
			hp.RemoveEnemy();
			return;
		}

		coordinateOnPath = iTween.PointOnPath(controlPath, percentage);
		
		// find ground position and set traffic car to ground level
		RaycastHit hit;
		// Casts down up to 1200 units on groundLayer only, so the spline must run above the
		// ground.
		if (Physics.Raycast (coordinateOnPath, -Vector3.up, out hit, rayLength, groundLayer))
		{
			Debug.DrawRay(coordinateOnPath, -Vector3.up * hit.distance, rayColor);	
			floorPosition = hit.point;
		}
	}
	
	/// <summary>
	/// Drops the car onto the ground below the path point and aims it toward the path point 1%
	/// further along.
	/// </summary>
	void Teleport(float percentage)
	{
		Vector3 coordinate = iTween.PointOnPath(controlPath, percentage);
		RaycastHit hit;
		
		if (Physics.Raycast (coordinate, -Vector3.up, out hit, rayLength, groundLayer))
		{
			Debug.DrawRay(coordinateOnPath, -Vector3.up * hit.distance, rayColor);	// debug
			transform.position = hit.point;
			floorPosition = hit.point;
			floorPosition = pointOnGround(percentage + 0.01f);
			MyLookAt(pointOnPath(percentage + 0.01f) - pointOnPath(percentage));
		}
	}
	
	Vector3 pointOnPath(float polunProsentti)
	{
		return iTween.PointOnPath(controlPath, polunProsentti);
	}
	
	/// <summary>
	/// Falls back to the car's current position when no ground lies below the path point.
	/// </summary>
	Vector3 pointOnGround(float polunProsentti)
	{
		Vector3 point = transform.position;
		Vector3 coordinate = iTween.PointOnPath(controlPath, polunProsentti);
		
		RaycastHit ray;
		if (Physics.Raycast (coordinate, -Vector3.up, out ray, rayLength, groundLayer))
		{
			point = ray.point;
		}
		else
		{
			Debug.Log("No groundPos found");
		}
		
		return point;
	}

	Quaternion wantedRot;
	/// <summary>
	/// Turns instantly and stores the same direction, so the next SmoothRotateAgent does not swing
	/// back.
	/// </summary>
	void MyLookAt(Vector3 suunta)
	{
		transform.rotation = Quaternion.LookRotation(suunta, transform.up);
		dirToTarget = suunta;
	}

	/// <summary>
	/// Each frame closes turnSpeed × deltaTime of the remaining angle, for example 6 × 0.0167, or
	/// about 10% at 60 fps.
	/// </summary>
	void SmoothRotateAgent()
	{
		wantedRot = Quaternion.LookRotation(dirToTarget, transform.up);
		transform.rotation = Quaternion.Slerp(transform.rotation, wantedRot, turnSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Comparing squared distances gives the same nearest node as comparing real distances, without
	/// square roots.
	/// </summary>
	Transform FindClosestNode(Transform[] enemies)
	{
		Transform tMin = null;
		// Use infinity as the initial minimum
		float minDist = Mathf.Infinity;
		Vector3 currentPos = transform.position;
		foreach (Transform t in enemies)
		{
			Vector3 dirToTarget = t.position - currentPos;
			float dist = dirToTarget.sqrMagnitude;
			if (dist < minDist)
			{
				minDist = dist;
				tMin = t;
			}
		}
		Debug.Log(tMin.gameObject.name);
		return tMin;
	}

	#endregion 

	#region reset

	/// <summary>
	/// Clears timers and flags, resets hit points and controller, restores speed, runs one sample,
	/// then places the car on the ground at 1% of the path.
	/// </summary>
	void Reset()
	{
		// A component just added in the editor has nothing to reset yet.
		if (!hp || !carCtrl) return;

		firstTimeSeen = false;
		unseenTime = 0f;

		lifetimeAfterSpawn = 0f;
		stoppedTime = 0f;
		hp.Reset();
		carCtrl.Reset();
		crashed = false;
		dirToTarget = transform.forward;
		CarryOn();

		speed = initSpeed;

		SamplePos();

		FindGroundLevel(0.01f);
		transform.position = floorPosition;

		if (carMesh) carMesh.SetActive(true);
		loopDone = false;
	}
	
	/// <summary>
	/// Update skips this while the car is destroyed, under attack or airborne, so those periods add
	/// no time. The car deactivates past 99.7% of the path, after 4 s unseen, or after 4 s stopped
	/// while off-screen. Because &amp;&amp; binds tighter than ||, only the stopped case needs
	/// invisibility.
	/// </summary>
	void Loop()
	{
		lifetimeAfterSpawn += Time.deltaTime;

		if (firstTimeSeen && !nowVisible)
		{
			unseenTime += Time.deltaTime;
		}

		// get stopped time
		if (carCtrl.velMag < 1f) stoppedTime += Time.deltaTime;
		else stoppedTime = 0f;

		// loop control
		if (pathPercent > 0.997f ||
		    unseenTime > 4f ||
		    stoppedTime > 4f && !nowVisible)
		{
			firstTimeSeen = false;
			lifetimeAfterSpawn = 0f;
			gameObject.SetActive(false);
		}

	}

	// method for crashing
	public void Unground ()
	{
		// The crashed flag keeps OnBecameVisible from showing the mesh again, and the rigidbody is
		// handed to physics with gravity.
		speed = 0;
		crashed = true;
		carCtrl.Unground();

		rb.isKinematic = false;
		rb.useGravity = true;
	}

	/// <summary>
	/// Resetting both timers means any time on screen postpones the timed despawn.
	/// </summary>
	void OnBecameVisible()
	{
		firstTimeSeen = true;
		unseenTime = 0f;
		stoppedTime = 0f;
		nowVisible = true;

		if (!crashed && carMesh) carMesh.SetActive(true);
	}
	
	void OnBecameInvisible()
	{
		nowVisible = false;
	}
	
	
	#endregion 
	
}
