 /*
  * Runs the rig that follows the player. The rig leads the target along its velocity, a tilt root
  * turns between a default angle and an above angle, and the camera zooms and aims at the follow
  * point. Update finds the target through GameManager, reads the camera angle and distance from
  * it, and publishes the player's displacement and speed back to it. FixedUpdate moves the rig
  * while fixedtime is set. A raycast every 0.3 s switches to the above angle when something blocks
  * the view. Speed crossing 40 sets holdStill, which pauses auto zoom briefly.
  */
 using UnityEngine;
using InControl;

public class Follower : MonoBehaviour {

	InputDevice inputDevice;
	
	public Transform myCamera;

	public Transform cameraTiltRoot;

	public Transform rayOrigin;
	
	private Vector3 velocity = Vector3.zero;
	
	public float smoothFollowSpeed = 0.55f;
	
	public float smoothRotSpeed = 0.1f;
	
	public float zOffsetMultiplier = 0.8f;
	
	/// <summary>
	/// Lead distance ahead of the target along its velocity; FixedUpdate sets it to speed ×
	/// zOffsetMultiplier, clamped to 0–10.
	/// </summary>
	private float zOffset = 1;
	
	public bool autoZoom;
	
	public Transform target;
	
	private Vector3 targetPrevPos;
	private Vector3 targetVelocity;

	/// <summary>
	/// Per-second target speed multiplied by 3.6, computed in Update from position change.
	/// </summary>
	public float targetMagnitude;

	private Rigidbody targetRB;

	private float targetPrevMagnitude;
	
	private Vector3 wantedPos;

	private float targetStillTime;

	private float waitTime;

	/// <summary>
	/// True for minStillTime seconds after speed crosses 40 in either direction; AutoDistanceCam is
	/// skipped meanwhile.
	/// </summary>
	public bool holdStill;
	
	private Quaternion qTo;
		
	[SerializeField]
	private bool moveAbove;
	
	public float timeAbove;
	
	public float timeBelow;

	/// <summary>
	/// Start sets this to 0 and CheckTargetVisibility sets it to 1 once Time.time passes 1.5, so
	/// early speed crossings cause no hold.
	/// </summary>
	float minStillTime = 1f;

	/// <summary>
	/// Gates FixedUpdate; UseLateUpdate clears it, and Initialize sets it again.
	/// </summary>
	private bool fixedtime = true;
	
	
	private Quaternion currentAngle = Quaternion.AngleAxis(0, Vector3.forward);
	private Quaternion defaultAngle = Quaternion.AngleAxis(30, Vector3.forward);
	
	private Quaternion aboveAngle = Quaternion.AngleAxis(-34, Vector3.forward);



	public float minCameraDistance = 60;
	
	public float maxCameraDistance = 90;

	public float cameraDistSpeed = 20;

	public float cameraCloseupSpeed = 10;
	
	float lastYPos;
	
	public float dist;
	
	/// <summary>
	/// CheckTargetVisibility does nothing before this many seconds of game time.
	/// </summary>
	float waitTimeAbove = 0.4f;

	/// <summary>
	/// Start-up damping factor on zoom and rotation; RotateCam eases it from 0.05 toward 1, so the
	/// camera settles slowly at first.
	/// </summary>
	float alkuHidastus = 0.05f;

	void Awake () 
	{
		if (GameManager.Instance != null)
		{
			defaultAngle = Quaternion.AngleAxis(GameManager.Instance.getCameraAngle(), Vector3.forward);
			
			maxCameraDistance = GameManager.Instance.getCameraDist();
		}

		// Keeps max above min; for example, a max of 50 with a min of 60 becomes 70.
		if (maxCameraDistance <= minCameraDistance)
		{
			maxCameraDistance = minCameraDistance + 10;
		}
    }
	
	void Start() 
	{
		if (cameraTiltRoot == null || !cameraTiltRoot)
		{
			cameraTiltRoot = this.transform;
		}
		if (rayOrigin == null || !rayOrigin)
		{
			rayOrigin = myCamera;
		}

		currentAngle = defaultAngle;

		minStillTime = 0f;

		qTo = cameraTiltRoot.rotation;

		// The visibility raycast first runs after 1 s and then repeats every 0.3 s.
		InvokeRepeating("CheckTargetVisibility", 1, 0.3f);

		if (target == null)
		{
			Debug.Log("TARGET MISSING...");
			return;
		}
		
		if (target != null && target.gameObject.GetComponent<Rigidbody>() == null)
		{
			Debug.Log("TARGET RIGIDBODY MISSING");
			// Adds a Rigidbody so targetRB and the velocity-based lead below have one to read.
			target.gameObject.AddComponent<Rigidbody>();
		}

		if(target)
		{

			Debug.Log("PRE-SET CAMERA");

			targetRB = target.gameObject.GetComponent<Rigidbody>();

			// Snaps the rig to its follow point at once instead of easing in from its scene
			// position.
			wantedPos = target.position + targetRB.velocity.normalized * zOffset;	

			transform.position = wantedPos;

			cameraTiltRoot.rotation = defaultAngle;

			Vector3 relativePos = target.position - myCamera.position;

			if(relativePos != Vector3.zero)
			myCamera.rotation = Quaternion.LookRotation(relativePos);
		}
	}
	
	void FindTarget()
	{
		// Runs every Update but searches only while the target or its rigidbody is missing.
		if(target != null && targetRB != null)
		{
			return;
		}

		if(GameManager.Instance.playerTransform != null)
		{
			target = GameManager.Instance.playerTransform;
			Debug.Log("TARGET FOUND: " + target.gameObject.name);
		}
		else
		{
			Debug.Log("--- target missing ----");
		}

		if (target && target.GetComponent<Rigidbody>() != null )
		{
			targetRB = target.GetComponent<Rigidbody>();
		}
		else
		{
			Debug.Log("--- target missing RB ----");
		}
		
		

		// Initialize snaps the rig to the new target and re-enables following in FixedUpdate.
		if (targetRB != null) Initialize();
	}
	
	void CheckTargetVisibility()
	{
		if (Time.time > 1.5f)
		{
			minStillTime = 1;
		}

		if(target == null || myCamera == null || Time.time < waitTimeAbove || GameManager.Instance.gameOver)
		{
			return;
		}
		
		RaycastHit hit;
		Vector3 dir = target.position - rayOrigin.position;
		if(Physics.Raycast(rayOrigin.position, dir, out hit))
		{
			// Anything in the line of sight whose root isn't tagged Player triggers the above
			// angle; a ray that hits nothing leaves moveAbove unchanged.
			if (hit.collider.transform.root.gameObject.tag != "Player")
			{
				moveAbove = true;
			}
			else
			{
				moveAbove = false;
			}
		}
	}
	
	void Initialize()
	{
		targetRB = target.GetComponent<Rigidbody>();
		
		wantedPos = target.position + targetRB.velocity.normalized * zOffset;	
		
		transform.position = wantedPos;

		fixedtime = true;
	}

	void UseLateUpdate()
	{
		fixedtime = false;
	}
	
	void Update() 
	{
		FindTarget();
		if (target == null) return;

		defaultAngle = Quaternion.AngleAxis(GameManager.Instance.getCameraAngle(), Vector3.forward);

		maxCameraDistance = GameManager.Instance.getCameraDist();

		// This is per-frame displacement; targetPrevPos starts at zero, so the first value is
		// measured from the origin.
		targetVelocity = target.position - targetPrevPos;

		GameManager.Instance.playerVelocity = targetVelocity;

		// For example, 0.5 units moved in a 0.02 s frame gives 0.5 × 3.6 / 0.02 = 90.
		targetMagnitude = (targetVelocity.magnitude * 3.6f) / Time.deltaTime;

		GameManager.Instance.playerMagnitude = targetMagnitude;
		
		targetPrevPos = target.position;	

		if(Time.time > waitTime) holdStill = false;

		TargetMagnitude ();


		// timeAbove and timeBelow count how long the tilt has stayed within 1° of each angle, and
		// reset to 0 once it leaves.
		float aboveIs = Quaternion.Angle(cameraTiltRoot.rotation, aboveAngle);
		
		float defIs = Quaternion.Angle(cameraTiltRoot.rotation, defaultAngle);
		
		if(aboveIs < 1)
		{
			timeAbove += Time.deltaTime;
		}
		else
		{
			timeAbove = 0;
		}
		
		if(defIs < 1)
		{
			timeBelow += Time.deltaTime;
		}
		else
		{
			timeBelow = 0;
		}
	}
	
	void FixedUpdate () 
	{
		if(!fixedtime || !targetRB) return;
		
		if (!GameManager.Instance.gameOver)
		{
			lastYPos = wantedPos.y;
			
			// For example, speed 20 with multiplier 0.8 gives 16, which is clamped to 10 units
			// ahead.
			zOffset = Mathf.Clamp(targetRB.velocity.magnitude * zOffsetMultiplier, 0, 10);
			
			wantedPos = target.position + targetRB.velocity.normalized * zOffset;	
		}
		else
		{
			// After game over the follow point stops updating, and the lead and zoom speeds decay
			// toward zero.
			zOffset = Mathf.Lerp(zOffset, 0, Time.deltaTime);
			
			cameraDistSpeed = Mathf.Lerp(cameraDistSpeed,0,Time.deltaTime);
			cameraCloseupSpeed = Mathf.Lerp(cameraDistSpeed,0,Time.deltaTime);
		}

		// smoothFollowSpeed is SmoothDamp's smoothing time; velocity carries its state between
		// calls.
		transform.position = Vector3.SmoothDamp(transform.position, wantedPos, ref velocity, 
		                                          smoothFollowSpeed);
		
		if (GameManager.Instance.gameOver) return;
		
		if (autoZoom)
		{
			if(!holdStill)
			AutoDistanceCam();
		}
		else
		{
			DistanceCam();
		}
		
		RotateCam();
			
		if (moveAbove)
		{	
			currentAngle = aboveAngle;
		}
		else
		{
			currentAngle = defaultAngle;	
		}
		
		// Turn rate in degrees per second: 19 when heading to the default angle, 13 when tilting
		// to the above angle.
		float multiplier = 13;
		
		if (currentAngle == defaultAngle)
		{
			multiplier = 19;
		}
		cameraTiltRoot.rotation = Quaternion.RotateTowards(cameraTiltRoot.rotation, currentAngle, multiplier * Time.deltaTime);
	}

	void TargetMagnitude ()
	{
		if(holdStill) return;

		// True only on the frame speed crosses 40 in either direction.
		if ((targetMagnitude > 40 && targetPrevMagnitude <= 40 && !holdStill ) || (targetMagnitude <= 40 && targetPrevMagnitude > 40 && !holdStill))
		{
			holdStill = true;
		}

		targetPrevMagnitude = targetMagnitude;
			
		// Pushed forward on every call while not holding, so a hold lasts minStillTime from the
		// frame it began.
		waitTime = Time.time + minStillTime;
	}

	void DistanceCam ()
	{
		// The left bumper backs the camera out toward maxCameraDistance, scaled by how far it is
		// pressed, and the right bumper moves it in toward minCameraDistance + 1. Each inner else
		// branch pulls a camera that is already past the limit back at base speed.
		inputDevice = InputManager.ActiveDevice;
		
		dist = Vector3.Distance(target.position, myCamera.position);
		
		float leftBumper = inputDevice.LeftBumper.Value;
		float rightBumper = inputDevice.RightBumper.Value;
		
		if (leftBumper > 0.1f)
		{
			if (dist < maxCameraDistance)
			{
				myCamera.Translate(-Vector3.forward * Time.deltaTime * cameraDistSpeed * leftBumper * 2.5f);
			}
			else if (dist > maxCameraDistance  )
			{
				myCamera.Translate(Vector3.forward * Time.deltaTime * cameraDistSpeed);
			}
			
		}
		else if (rightBumper > 0.1f)
		{
			
			if (dist > minCameraDistance  + 1)
			{
				myCamera.Translate(Vector3.forward * Time.deltaTime * cameraDistSpeed * rightBumper * 2.5f);
			}
			else if (dist < minCameraDistance - 1)
			{
				myCamera.Translate(-Vector3.forward * Time.deltaTime * cameraDistSpeed);
			}
			
		}
	}
	
	void AutoDistanceCam ()
	{
		// Keeps the camera's current direction from the target and sets its distance to
		// maxCameraDistance, or 45% of it while the left bumper is held.
		Vector3 dirCam = (myCamera.position - target.position).normalized;
		
		Vector3 newCamPos = dirCam * maxCameraDistance;
		
		if(GamepadManager.Instance.LeftBumperIsPressed())
		{
			newCamPos = newCamPos * 0.45f;
		}
		
		Vector3 wantedCamPos = target.position + newCamPos;
		
		// The lerp fraction is deltaTime × cameraDistSpeed × 0.1 × alkuHidastus; for example, 0.02
		// × 20 × 0.1 × 1 closes 0.04 of the gap per step.
		myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, wantedCamPos, Time.deltaTime * cameraDistSpeed * 0.1f * alkuHidastus);
	}
	
	void RotateCam ()
	{
		if(alkuHidastus < 1)
		{
			// Each call moves alkuHidastus toward 1 by deltaTime × 0.5 of the remaining gap.
			alkuHidastus = Mathf.Lerp(alkuHidastus, 1, Time.deltaTime * 0.5f);
		}

		// Aims at the follow point rather than the target, so the view leads in the direction of
		// travel.
		Vector3 relativePos = wantedPos - myCamera.position;

		if(relativePos != Vector3.zero)
			qTo = Quaternion.LookRotation(relativePos);
		
		myCamera.rotation = Quaternion.Slerp(myCamera.rotation, qTo, Time.deltaTime * smoothRotSpeed * alkuHidastus);
	}
}
