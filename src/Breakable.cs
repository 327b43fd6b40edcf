/*
 * Makes a scene object destructible. Damage comes from collisions or trigger contacts with objects
 * whose root is tagged Player or Enemy, or from a GotShot call, and it is subtracted from
 * hitpoints. At zero or below, the object spawns effects from GameManager and deactivates itself.
 * Start caches the rigidbody and collider, applies the trigger setting, unparents the object and
 * records each child renderer's colour. GotHit sets hurting, and Update then drives Blink, which
 * flashes the renderers red once before a restoring call clears hurting.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{

	public enum Size { small, medium, large };

	public enum ExplosionType { none, fiery, dusty };

	public enum MaterialType { none, concrete, wood, vehicle, glass, stone, puff};

	public Breakable.Size mySize;

	public MaterialType debris;

	public ExplosionType explosive;

	/// <summary>
	/// Hit budget: GotHit subtracts damage, and Break runs once this reaches zero or below.
	/// </summary>
	public int hitpoints = 3;

	/// <summary>
	/// Taken from this object in Start when present; without one, the gravity setting is skipped.
	/// </summary>
	private Rigidbody rb;

	public Collider colli;

	/// <summary>
	/// True means any Player or Enemy contact through OnTriggerEnter breaks the object at once and
	/// gravity is off; false means damage builds up through OnCollisionEnter.
	/// </summary>
	public bool isTrigger = false;
	
	private bool broken;
	
	public bool lightFire = true;

	private Renderer[] visibleMeshes;
	/// <summary>
	/// Parallel to visibleMeshes; entries for renderers whose material lacks _Color keep the
	/// default Color value.
	/// </summary>
	private Color[] origColors;

	private bool hurting = false;
	/// <summary>
	/// Realtime of the last colour switch; GotHit and Break zero it so the next Blink switches
	/// immediately.
	/// </summary>
	private float lastBlink;
	private float blinkRate = 0.15f;
	private bool renderOn = true; 

	void Start ()
	{
		if (rb == null && GetComponent<Rigidbody>() != null)
		{
			rb = GetComponent<Rigidbody>();
		}
		if (colli == null)
		{
			colli = GetComponent<Collider>();
		}
		colli.isTrigger = isTrigger;
		if (rb)
		{
			rb.useGravity = !isTrigger;
		}
		transform.parent = null;

		visibleMeshes = GetComponentsInChildren<Renderer>();
		origColors = new Color[visibleMeshes.Length];

		for(int i = 0; i < origColors.Length; i++)
		{
			if(visibleMeshes[i].material.HasProperty("_Color"))
			{
				origColors[i] = visibleMeshes[i].material.color;
			}
		}
	}

	void Update()
	{
		if(hurting && visibleMeshes.Length > 0)
		{
			Blink();
		}
	}

	private void Blink()
	{
		// Uses realtimeSinceStartup, so the flash timing does not follow Time.timeScale; it is
		// paused while the game is over.
		if(!GameManager.Instance.gameOver && Time.realtimeSinceStartup > blinkRate + lastBlink)
		{
			if(renderOn)
				Blink(false);
			else
				Blink(true);

			lastBlink = Time.realtimeSinceStartup;
		}
	}

	private void ResetBlink()
	{
		Blink(true);
		lastBlink = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// False paints every renderer red and sets a 0.09 s interval. True restores the stored
	/// colours, sets 0.12 s and clears hurting, so one Blink cycle is a single red flash.
	/// </summary>
	private void Blink(bool state)
	{
		for(int i = 0; i < visibleMeshes.Length; i++)
		{
			if(visibleMeshes[i] != null)
			{
				visibleMeshes[i].material.color = state ? origColors[i] : Color.red;
			}
		}

		renderOn = state;

		if(renderOn)
		{
			blinkRate = 0.12f;
			hurting = false;
		}
		else
		{
			blinkRate = 0.09f;
		}
	}

	void OnCollisionEnter ( Collision collision)
	{
		if (isTrigger ||broken) return;
		if (collision.transform.root.gameObject.tag != "Player" && collision.transform.root.gameObject.tag != "Enemy") return;
		// Damage is impact speed divided by 10, clamped to 0–2 and floored. For example, 15 gives
		// 1.5 and then 1, 25 gives 2, and anything under 10 gives 0.
		float impact = collision.relativeVelocity.magnitude;
		impact /= 10;
		impact = Mathf.Floor(Mathf.Clamp(impact,0f,2f));
		
		GotHit((int)impact);
	}

	void GotShot (int damage)
	{
		GotHit(damage);
	}

	void GotHit(int damage)
	{
		// Zero damage still starts the red flash but spawns no fire and leaves hitpoints
		// unchanged.
		hurting = true;
		lastBlink = 0.0f;

		if (damage > 0 && lightFire)
		{
			// The fire is parented here, so deactivating this object in Break hides it too.
			GameObject GO = Object.Instantiate(GameManager.Instance.mediumFire, transform.position, Quaternion.identity);
			GO.transform.parent = this.transform;
		}
		hitpoints -= damage;
		if (hitpoints <= 0)
		{
			Break();
		}
	}

	void OnTriggerEnter ( Collider other)
	{
		if (!isTrigger ||broken) return;
		if (other.transform.root.gameObject.tag != "Player" && other.transform.root.gameObject.tag != "Enemy") return;
		Break();
	}

	void Break ()
	{
		// Stops repeat calls, such as several hits in one frame, from spawning effects twice.
		if (broken) return;
		broken = true;
		hurting = true;
		lastBlink = 0.0f;
		// Restores the original colours before the object is deactivated.
		Blink(true);
		if (GameManager.Instance != null)
		{
			switch(explosive)
			{
				case ExplosionType.fiery:
					// The Size value indexes the GameManager getters: small is 0, medium 1, large
					// 2.
					Object.Instantiate(GameManager.Instance.getExplosion((int)mySize), transform.position, Quaternion.identity);
						break;
				case ExplosionType.dusty:
					Object.Instantiate(GameManager.Instance.getDust((int)mySize), transform.position, Quaternion.identity);
						break;
			}
			
			switch (debris)
			{
				case MaterialType.concrete:
					Object.Instantiate(GameManager.Instance.getConcreteDebris((int)mySize), transform.position, Quaternion.identity);
					break;
				case MaterialType.wood:
					Object.Instantiate(GameManager.Instance.getWoodDebris((int)mySize), transform.position, Quaternion.identity);
					break;
				case MaterialType.vehicle:
					Object.Instantiate(GameManager.Instance.getVehicleParts((int)mySize), transform.position, Quaternion.identity);
						break;
				case MaterialType.glass:
					Object.Instantiate(GameManager.Instance.getGlassDebris((int)mySize), transform.position, Quaternion.identity);
					break;
				case MaterialType.stone:
					// Stone uses one shatter prefab for every size; puff and none spawn no debris.
					Object.Instantiate(GameManager.Instance.stoneShatter, transform.position, Quaternion.identity);
					break;
				case MaterialType.puff:
					break;
			}
		}
		gameObject.SetActive(false);
	}
}
