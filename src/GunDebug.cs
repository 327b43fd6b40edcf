/*
 * Each frame turns the gun toward relativePos and, if the fire interval has passed and the
 * magazine has rounds, fires one shot. Player shots sweep a box from a point fireRootDistance
 * along relativePos and confirm it with a ray toward the box hit. If the box finds nothing, or its
 * root is not tagged as a target, they fall back to the spread raycast; other guns use that
 * raycast directly. Both casts set bulletEndPoint and bulletHit, which Shoot uses to draw the
 * tracer and spawn luoti at a hit. An empty magazine starts a Reload coroutine that refills it
 * after reloadTime.
 */
using UnityEngine;
using System.Collections;

public class GunDebug : MonoBehaviour {

	public bool isPlayer;

	[HideInInspector]
	public float aimX;
	[HideInInspector]
	public float aimY;
	[HideInInspector]
	public Vector3 relativePos;
	
	
	/// <summary>
	/// Half extents of the player's cast box, measured along the gun's right, up and forward axes.
	/// </summary>
	public float halfX = 0.8f;
	public float halfY = 3.0f;
	public float halfZ = 0.1f;

	float treshold = 0.5f;
	
	public float fireRate = 0.25f;

	public float fireRootDistance = 3.8f;

	public float shootDistance = 10.0f;
	
	public float unsharpUpDown = 0.1f;
	public float unsharpLeftRight = 0.1f;
	
	public int magazine = 30;
	int magazineFull = 30;

	public float reloadTime = 2.0f;
	
	bool reloading;
	
	float lastShot;

	public GameObject luoti;
	
	Vector3 bulletEndPoint = Vector3.zero;

	public AudioClip gunSFX;
	public AudioClip reloadSFX;

	public Renderer crosshair;
	
	public ParticleSystem shootParticles;
	
	public LineRenderer lineRenderer;
	bool bulletHit;
	
	float distanceToGround;

	// Use this for initialization
	void Start () {
		
		bulletEndPoint = transform.position;
		
		// The Inspector value of magazine becomes the capacity Reload restores.
		magazineFull = magazine;
		
		if (isPlayer) {
			
			GameManager.Instance.currentBullets = magazine;
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		// Aim and Shoot run every frame with no stick threshold, so the gun fires whenever the
		// interval allows.
		Aim ();
		Shoot ();

	}
	
	void Aim () {
		
		if (isPlayer) {
		
			// PlayerShots is called here whenever the player aims, not when a shot fires.
			GameManager.Instance.PlayerShots();
			
			// Stick X maps to -Z and stick Y to +X; with aimX = 1 and aimY = 0, relativePos is (0,
			// 0, -1) and the gun faces -Z.
			relativePos = -Vector3.forward * aimX + Vector3.right * aimY;
		
		}
		
		if(relativePos != Vector3.zero)
		{
			
			// Uses the gun's own current up as the up hint, so any existing tilt carries into the
			// new rotation.
			Quaternion rotation = Quaternion.LookRotation(relativePos, transform.up);
			
			transform.rotation = rotation;
			
		}
	
	}
	
	IEnumerator Reload () {
		
		HideBulletLine();
		
		Debug.Log("reloading");
		
		reloading = true;
		
		// The flag stays set for the whole wait, and the magazine is refilled only after it.
		yield return new WaitForSeconds (reloadTime);
		
		if (reloadSFX) {
			
			SoundManager.Instance.RandomizeSfx(reloadSFX, reloadSFX);
			
		}

		magazine = magazineFull;

		if (isPlayer) {
			
			GameManager.Instance.currentBullets = magazine;
			
		}
		
		reloading = false;
		
	}
	
	void Shoot () {

		// Cleared every frame so a hit from an earlier shot cannot spawn luoti again.
		bulletHit = false;

		// An empty magazine starts one timed reload; the reloading flag stops coroutines from
		// stacking while it waits.
		if (magazine <= 0) {

			if (!reloading) {

				StartCoroutine(Reload());

			}

			return;

		}

		// With fireRate 0.25 and lastShot at 1.0, the next shot fires on the first frame after
		// 1.25.
		if (Time.time > fireRate + lastShot) {


			
			shootParticles.Play();
			
			if (gunSFX) {
				
				SoundManager.Instance.RandomizeSfx(gunSFX, gunSFX);
				
			}
			
			if (isPlayer) {
				
				BoxcastShoot ();

				
			} else {
				
				RaycastShoot ();

			}
		
			// The tracer is drawn on a miss too; it then ends at the miss point set by the cast.
			DrawBulletLine();

			if (bulletHit) {

				Instantiate(luoti,bulletEndPoint, Quaternion.identity);

			}
			
			magazine --;

			lastShot=Time.time;
			
			
		} else {

			// Between shots the line collapses, so each tracer shows for a single frame.
			HideBulletLine();

		}
		

	
	
	}
	
	void RaycastShoot () {
		
		Vector3 direction = transform.forward;
		// Spread up or down by at most unsharpUpDown, as left and right below.
		direction += Vector3.up * Random.Range (-unsharpUpDown, unsharpUpDown);;
		direction += transform.right * Random.Range(-unsharpLeftRight,unsharpLeftRight);
	
		// The miss end point is twice shootDistance from the gun position, not from the ray's
		// offset start.
		bulletEndPoint = transform.position + direction.normalized * shootDistance * 2.0f;

		Debug.DrawRay (transform.position + relativePos * fireRootDistance, direction.normalized * shootDistance, Color.magenta);

		RaycastHit hit;
		
		// The ray starts at fireRootDistance along relativePos, 3.8 units by default, so colliders
		// nearer the gun are skipped.
		if(Physics.Raycast(transform.position+relativePos * fireRootDistance , direction,out hit,shootDistance)) { 
			
			Debug.Log("raycast hits: "+hit.collider.transform.root.gameObject.name);
			
			bulletEndPoint = hit.point;
			bulletHit = true;
		} else {

			if (isPlayer) {
			Debug.Log("raycast didnt hit");
			}

		}

	}

	void BoxcastShoot () {
			
		Vector3 direction = transform.forward;
		
		// If the confirming ray is blocked or finds nothing, the end point stays here and the
		// drawn line has zero length from the gun.
		bulletEndPoint = transform.position;
		
		// The same offset start is used for the cast, the check ray and the tracer start.
		Vector3 boxPos = transform.position + relativePos * fireRootDistance;
	
		// Corners of the cast box, drawn in green. They follow the gun's axes, as the cast does.
		Vector3 newBP1 = boxPos + transform.right * halfX + transform.up * halfY - transform.forward * halfZ;
		Vector3 newBP2 = boxPos + transform.right * halfX - transform.up * halfY - transform.forward * halfZ;
		Vector3 newBP3 = boxPos - transform.right * halfX - transform.up * halfY - transform.forward * halfZ;
		Vector3 newBP4 = boxPos - transform.right * halfX + transform.up * halfY - transform.forward * halfZ;
		
		Debug.DrawRay (newBP1, -(transform.up * halfY)*2.0f, Color.green);
		Debug.DrawRay (newBP2, -(transform.right * halfX)*2.0f, Color.green);
		Debug.DrawRay (newBP3, (transform.up * halfY)*2.0f, Color.green);
		Debug.DrawRay (newBP4, (transform.right * halfX)*2.0f, Color.green);
		
		Debug.DrawRay (newBP4, (transform.forward * halfZ)*2.0f, Color.green);
		Debug.DrawRay (newBP3,(transform.forward * halfZ)*2.0f, Color.green);
		Debug.DrawRay (newBP1,(transform.forward * halfZ)*2.0f, Color.green);
		Debug.DrawRay (newBP2,(transform.forward * halfZ)*2.0f, Color.green);
		
		Vector3 newBP5 = boxPos + transform.right * halfX + transform.up * halfY + transform.forward * halfZ;
		Vector3 newBP6 = boxPos + transform.right * halfX - transform.up * halfY + transform.forward * halfZ;
		Vector3 newBP7 = boxPos - transform.right * halfX - transform.up * halfY + transform.forward * halfZ;
		Vector3 newBP8 = boxPos - transform.right * halfX + transform.up * halfY + transform.forward * halfZ;
		
		Debug.DrawRay (newBP5, -(transform.up * halfY)*2.0f, Color.green);
		Debug.DrawRay (newBP6, -(transform.right * halfX)*2.0f, Color.green);
		Debug.DrawRay (newBP7, (transform.up * halfY)*2.0f, Color.green);
		Debug.DrawRay (newBP8, (transform.right * halfX)*2.0f, Color.green);
		
		RaycastHit hit;
		
		
		// halfX/Y/Z are half extents: the defaults sweep a 1.6 × 6 × 0.2 box.
		if(Physics.BoxCast(transform.position+relativePos * fireRootDistance, new Vector3(halfX,halfY,halfZ) ,direction ,out hit, transform.rotation, shootDistance)) { 
			
			
			// Only the collider's root tag is tested, so a tagged child under an untagged root is
			// ignored.
			if (hit.collider.transform.root.gameObject.tag == "Breakable" || hit.collider.transform.root.gameObject.tag == "Civilian" || hit.collider.transform.root.gameObject.tag == "Enemy") {
			
				
				Debug.Log("boxcast finds: "+hit.collider.transform.root.gameObject.name);
				
				GameObject target = hit.collider.transform.root.gameObject;
				
				// Aims the check ray at the exact point the box touched, so it tests line of sight
				// to that spot.
				Vector3 testiDirection = hit.point - (transform.position + relativePos * fireRootDistance);
				
				Debug.DrawRay (boxPos, testiDirection, Color.blue);
				
				testiDirection.Normalize();
				
				RaycastHit checkHit;
				// The check ray is a plain raycast with no spread, limited to shootDistance.
				if (Physics.Raycast (transform.position+relativePos * fireRootDistance, testiDirection, out checkHit, shootDistance)) {
				
					// A blocked check ray leaves bulletHit false without any fallback raycast.
					if (checkHit.collider.transform.root.gameObject ==  target) {
				
						Debug.DrawRay (boxPos, testiDirection, Color.red);
				
						Debug.Log("alright, boxcast hit confirmed: "+checkHit.collider.transform.root.gameObject.name );
				
						bulletEndPoint = checkHit.point;
				
						bulletHit = true;
					
					}

				}
			
			} else {

				Debug.Log("boxcast didnt hit anything interesting");

				RaycastShoot();

			}
			
			
		} else {

			Debug.Log("boxcast didnt hit at all");


			RaycastShoot();
			
		}

	}

	

	void DrawBulletLine () {
		
		if (lineRenderer) {
		
			// The tracer starts at the cast origin rather than at the gun, so it lines up with the
			// shot.
			lineRenderer.SetPosition(0, transform.position + relativePos * fireRootDistance);
			lineRenderer.SetPosition(1, bulletEndPoint);
			
		}
		
	}
	
	void HideBulletLine() {
		
		if (lineRenderer) {

			// Both ends move onto the gun; the renderer stays enabled, so hiding relies on the
			// zero length.
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, transform.position);
			
		}
		
		
		
	}

}
