/*
 * Runs one gun for the player or an NPC. Each frame, Update fires when either aim axis goes past
 * 0.5 in magnitude and the game allows it. Otherwise it adds back one round per reloadRate and
 * hides the shooter meshes. Shoot enforces fireRate and spends a round per shot. It tests hits
 * with a ray-confirmed box cast for the player and a scattered raycast for NPCs. A hit spawns a
 * GameManager bullet prefab at the end point, and a tracer line shows until lineDuration passes.
 * For the player, GameManager.currentBullets mirrors magazine.
 */
using UnityEngine;
using System.Collections;

public class GunControl : MonoBehaviour {

	public bool firing;

	public bool isPlayer;

	private Renderer shooterMesh;

	public Renderer[] shooterMeshes;

	public float aimX;
	[HideInInspector]
	public float aimY;
	[HideInInspector]
	public Vector3 relativePos;

	public LayerMask mask = -1;
	public LayerMask rayMask = -1;

	/// <summary>
	/// Dead zone on both aim axes; Update only fires when one axis goes past ±0.5.
	/// </summary>
	float treshold = 0.5f;

	public float fireRate = 0.25f;

	public float fireRootDistance = 3.8f;

	public float shootDistance = 10.0f;

	public float unsharpUpDown = 0.05f;
	public float unsharpLeftRight = 0.06f;

	public int magazine = 30;
	/// <summary>
	/// Start overwrites this with the inspector's magazine value, so the inspector sets the
	/// capacity.
	/// </summary>
	int magazineFull = 30;

	public float reloadTime = 2.0f;

	/// <summary>
	/// Keeps Shoot from starting a second Reload coroutine while one is still waiting.
	/// </summary>
	bool reloading;

	float lastShot;

	public Transform bulletStartSpot;
	Vector3 bulletStartPoint = Vector3.zero;
	Vector3 bulletEndPoint = Vector3.zero;

	public AudioClip gunSFX;
	public AudioClip reloadSFX;

	public GameObject shootVisualAid;

	public ParticleSystem shootParticles;

	public LineRenderer lineRenderer;
	bool bulletHit;

	public bool helicopter;

	/// <summary>
	/// Seconds between single-round refills while not aiming.
	/// </summary>
	float reloadRate = 0.35f;
	float lastReload;

	public bool manualFireRate;

	float startWidth = 0.5f;
	float endWidth = 0.35f;

	float distanceToGround;

	float leftRightRecoil;

	// Use this for initialization
	void Start () {

		lastReload=0;
		bulletStartPoint = transform.position + Vector3.up;
		bulletEndPoint = transform.position;

		magazineFull = magazine;

		if (isPlayer) { // show bullets in game UI

			GameManager.Instance.currentBullets = magazine;
		
		}

		if (shootVisualAid != null) {

			// The prefab reference is replaced by its clone, parented to the gun so it follows the
			// aim, then hidden until the player fires in AIM control.
			shootVisualAid = Instantiate(shootVisualAid);
			shootVisualAid.transform.position  = transform.position;
			shootVisualAid.transform.rotation  = transform.rotation;
			shootVisualAid.transform.parent = transform;
			shootVisualAid.transform.localPosition  = new Vector3(0, 1.5f, 10.0f);
			shootVisualAid.SetActive(false);

		}

	
	}
	
	// Update is called once per frame
	void Update () {

		if (!isPlayer) {

			// An NPC without manualFireRate skips the whole frame in waves 0 and 1: no firing, no
			// refill, no tracer hiding.
			if (!manualFireRate && GameManager.Instance.currentWave <= 1 ) {

				return;

			} 

			if (!manualFireRate) {

				fireRate = GameManager.Instance.NPCFireRate;

			}

			// The helicopter rate overrides even a manual fire rate.
			if (helicopter) {

				fireRate = GameManager.Instance.helicoperFireRate;
			
			}
		
		} 

		// Jos ammutaan
		if ((aimX > treshold || aimX < -treshold || aimY > treshold || aimY < -treshold) && GameManager.Instance.playerOnSafezone == false && GameManager.Instance.gameOver == false) {	

			if (shooterMeshes.Length > 0) {

					foreach (Renderer rr in shooterMeshes) {
						rr.enabled=true;
					}
					
				}

			Aim();
			Shoot();


			if (isPlayer) {
				
				GameManager.Instance.currentBullets = magazine;

			}

		} else {

			// Refill happens only while not firing, e.g. from 0 rounds, a full 30 takes about 30 ×
			// 0.35 = 10.5 s.
			if (Time.time > (reloadRate + lastReload)){
				
				ReloadOneByOne();
				
			}
			
			if (shooterMeshes.Length > 0) {
				
				foreach (Renderer rr in shooterMeshes) {
					rr.enabled=false;
				}
				
			}

			if (shootVisualAid) {
				shootVisualAid.SetActive(false);
			}
		}

		// Tracers from DrawBulletLine stay visible until this expiry time.
		if (Time.time > lineDuration) {

			HideBulletLine();

		}


	
	}

	void Aim () {

		// While the left mouse button is held, the player keeps the last relativePos. Example:
		// aimX = 1, aimY = 0 gives (0, 0, -1), facing along -z.
		if(isPlayer && !Input.GetMouseButton(0)){
			relativePos = -Vector3.forward * aimX + Vector3.right * aimY;
		}

		if(relativePos != Vector3.zero)
		{
			Quaternion rotation = Quaternion.LookRotation(relativePos, Vector3.up);

			if (helicopter) {

				transform.rotation = Quaternion.Slerp( transform.rotation, rotation,Time.deltaTime*5.0f);
			
			} else {

				transform.rotation = rotation;
				
				// Re-tilts the gun so its up matches its parent's up; this needs a parent
				// transform.
				Quaternion offset = Quaternion.FromToRotation(transform.up, transform.parent.transform.up);

				transform.rotation = offset * transform.rotation;

			}


		}

	}

	/// <summary>
	/// Timed full refill started by Shoot on an empty magazine; reloading stays true for reloadTime
	/// seconds.
	/// </summary>
	IEnumerator Reload () {

		HideBulletLine();

		reloading = true;
		
		yield return new WaitForSeconds (reloadTime);

		if (reloadSFX && GameManager.Instance.gameOver == false) {

			SoundManager.Instance.RandomizeSfx(reloadSFX,reloadSFX);

		}

		magazine = magazineFull;

		if (isPlayer) {
			
			GameManager.Instance.currentBullets = magazine;
			
		}

		reloading = false;

	}

	void ReloadOneByOne () {

		
		reloading = true;
		
		// One round per call, capped at magazineFull, e.g. 30 stays 30.
		magazine ++;

		if(magazine>magazineFull){

			magazine=magazineFull;

				}

		if (isPlayer) {
			
			GameManager.Instance.currentBullets = magazine;
			
		}


		reloading = false;

		lastReload = Time.time;
		
	}

	void Shoot () {

		// Cleared on every call, so firing is true only in frames where a shot actually left the
		// gun.
		firing = false;

		// An empty magazine fires nothing and starts one timed Reload.
		if (magazine <= 0) {

			if (!reloading) StartCoroutine(Reload());

			return;

		}

		// Example: fireRate 0.25 and lastShot 10.0 allow the next shot only once Time.time passes
		// 10.25.
		if(Time.time>fireRate + lastShot)
		{

			bulletHit = false;

			firing = true;

			if (GameManager.Instance.currentControl == GameManager.ControlType.AIM && shootVisualAid != null) {

				shootVisualAid.SetActive(true);

			}

			

			if (shootParticles) {
				
				shootParticles.Play();
				
			}

			if (gunSFX) {

				SoundManager.Instance.RandomizeSfx(gunSFX, gunSFX);

			}

			if (isPlayer) {

				GameManager.Instance.PlayerShots();

				BoxcastShoot();

			} else {

				RaycastShoot();

			}

			if (bulletHit) {

				// A hit leaves the thicker tracer up for 0.06 s and a miss the thinner one for
				// 0.03 s.
				DrawBulletLine(0.06f);

				GameObject bullet;

				if (isPlayer) {

					bullet =Instantiate(GameManager.Instance.getPlayerBullet(), bulletEndPoint , Quaternion.identity);

				} else if (helicopter) {

					bullet =Instantiate(GameManager.Instance.getHelicopterBullet(), bulletEndPoint , Quaternion.identity);

				} else {

					bullet =Instantiate(GameManager.Instance.getEnemyBullet(), bulletEndPoint , Quaternion.identity);

				}

				if (bullet.GetComponent<ExplosionDamage>() != null) {

					// The shooter's parent becomes the explosion's master, so ExplosionDamage
					// skips it and anything whose root is it.
					bullet.GetComponent<ExplosionDamage>().SetMaster(transform.parent);

				}

			} else {

				DrawBulletLine(0.03f);

			}

			// A round is spent whether or not the shot hit.
			magazine --;

			lastShot=Time.time;

			
		} else {

			// Particles stop in frames where fireRate holds the shot back.
			if(shootParticles){

				shootParticles.Stop();

			}


		}



	}

	void RaycastShoot () {
		
		Vector3 direction = transform.forward;
		// Vertical spread only lifts the shot; sideways spread runs both ways.
		direction += Vector3.up * Random.Range (0.0f, unsharpUpDown);;

		leftRightRecoil = Random.Range(-unsharpLeftRight,unsharpLeftRight);

		direction += transform.right * leftRightRecoil;

		bulletStartPoint = transform.position + Vector3.up;
		// On a miss the tracer ends at twice shootDistance, while the ray below tests only
		// shootDistance.
		bulletEndPoint = bulletStartPoint + direction.normalized * shootDistance * 2.0f;

		Vector3 testiDirection = bulletEndPoint - bulletStartPoint;

		Debug.DrawRay (bulletStartPoint, testiDirection, Color.magenta);

		RaycastHit hit;
	
		
		if(Physics.Raycast(bulletStartPoint,direction,out hit,shootDistance)) { 

			if (isPlayer) {
				MyDebug.Log("raycast hits: "+hit.collider.transform.root.gameObject.name);
			}

			bulletEndPoint = hit.point;
			bulletHit = true;

			testiDirection = bulletEndPoint - bulletStartPoint;

			Debug.DrawRay (bulletStartPoint, testiDirection, Color.red);


		} 		

	}

	void BoxcastShoot () {

		Vector3 direction = transform.forward;

		bulletStartPoint = transform.position + Vector3.up;
		bulletEndPoint = bulletStartPoint + direction * shootDistance;

		RaycastHit hit;
		
		
		// Unity's BoxCast takes half extents, so the sweep is a box 0.4 wide, 1.0 tall and 0.1
		// deep, limited to mask.
		if(Physics.BoxCast(bulletStartPoint, new Vector3(0.2f,0.5f,0.05f) ,direction,out hit, Quaternion.identity, shootDistance, mask)) { 

			// Stays true when the collider or its root carries a Breakable, Civilian, Obstacle or
			// Enemy tag, or is on layer 12.
			bool enemyFound=true;

			if (hit.collider.transform.root.gameObject.tag != "Breakable" && hit.collider.gameObject.tag != "Breakable" && hit.collider.transform.root.gameObject.tag != "Civilian" && hit.collider.gameObject.tag != "Civilian" && hit.collider.transform.root.gameObject.tag != "Obstacle" && hit.collider.gameObject.tag != "Obstacle" && hit.collider.transform.root.gameObject.layer != 12 && hit.collider.gameObject.layer != 12) {

				if (hit.collider.transform.root.gameObject.tag != "Enemy" && hit.collider.gameObject.tag != "Enemy") {

					enemyFound = false;

				}

			}

			if (enemyFound) {
				
				if (isPlayer) { // debug
					MyDebug.Log("boxcast finds: "+hit.collider.transform.root.gameObject.name);
				}
				
				GameObject target = hit.collider.gameObject;
				
				bulletEndPoint = hit.point;

				Vector3 checkDirection = hit.point - bulletStartPoint;

				checkDirection.Normalize();
				
				Debug.DrawRay (bulletStartPoint, checkDirection * shootDistance, Color.cyan);
				

				RaycastHit checkHit;

				if (Physics.Raycast (bulletStartPoint, checkDirection, out checkHit, shootDistance)) {

					// The hit counts only if the first thing the straight ray meets is the
					// box-cast target or has it as root. If the path is blocked, bulletHit stays
					// false, and the miss tracer ends at the box hit point set above.
					if (checkHit.collider.gameObject ==  target || checkHit.collider.transform.root.gameObject ==  target) {
										
						bulletEndPoint = checkHit.point;
						
						if (isPlayer) { // debug
							MyDebug.Log("alright, boxcast hit confirmed: "+checkHit.collider.transform.root.gameObject.name + " Draw bulletLine from: "+bulletStartPoint +" to: "+bulletEndPoint);
						}
						bulletHit = true;
						
						Debug.DrawRay (bulletStartPoint, (bulletEndPoint - bulletStartPoint), Color.blue);
						
					} else {

						if (isPlayer) {
							
							MyDebug.Log("something in front of target, cancelling boxcast shooting "+checkHit.collider.transform.root.gameObject.name);
							
						}

					}





				} else  if (isPlayer) { // debug

					MyDebug.Log("no target, cancelling boxcast shooting");

					}
				





			}

		} else {

			// Only a box cast that finds nothing falls back to a scattered ray. A box hit on a
			// non-target fires no ray, and the line ends at shootDistance straight ahead.
			RaycastShoot();
			
		}
		
	
		
	}

	float lineDuration;

	void DrawBulletLine (float duration) {

		// Sets the expiry first, then picks the wide or narrow overload from bulletHit.
		lineDuration = Time.time + duration;
	
		if (bulletHit) {

			DrawBulletLine(bulletEndPoint);

		} else {

			DrawBulletLine();
		
		}

	}

	void DrawBulletLine (Vector3 end) {

		if (lineRenderer) {

			startWidth = 0.6f;
			endWidth = 0.4f;

			lineRenderer.SetWidth(startWidth,endWidth);

			if (isPlayer && bulletStartSpot != null) {

				// Moves the player's start to the muzzle spot, which also changes bulletStartPoint
				// for later frames.
				bulletStartPoint = bulletStartSpot.transform.position;

			} 

			bulletEndPoint = end;

			lineRenderer.SetPosition(0, bulletStartPoint);
			lineRenderer.SetPosition(1, bulletEndPoint);
			
			lineRenderer.enabled = true;
			
		}


	}

	void DrawBulletLine () {

		startWidth = 0.22f;
		endWidth = 0.17f;
		
		if (lineRenderer) {

			lineRenderer.SetWidth(startWidth,endWidth);
			
			if (isPlayer && bulletStartSpot != null) {
				
				lineRenderer.SetPosition(0, bulletStartSpot.transform.position);
				
			} else {

				lineRenderer.SetPosition(0, bulletStartPoint);

			}


			lineRenderer.SetPosition(1, bulletEndPoint);
			
			lineRenderer.enabled = true;
			
		}
		
		
	}

	void Alert () {
		
		
		// Every collider within 20 units in the layer mask 4096, triggers included, is checked;
		// Civilian-tagged ones get Alert.
		Collider[] colliders = Physics.OverlapSphere((transform.position), 20.0f,4096,QueryTriggerInteraction.Collide);
		
		foreach (Collider cc in colliders) {
			
			if (cc.gameObject.tag == "Civilian") {
				
				cc.gameObject.SendMessage("Alert");
				
				
			}
			
		}

	}

	void HideBulletLine() {

		if (lineRenderer) {
			
			// Both ends collapse onto the gun before hiding, so an enabled line never shows a
			// stale path.
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, transform.position);
			
			lineRenderer.enabled = false;
			
		}
		
		
	}


}
