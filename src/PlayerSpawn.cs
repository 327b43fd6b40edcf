/*
 * Starts the game on awake, then spawns the vehicle chosen in the upgrade manager and registers it
 * with the game manager. It gives the vehicle the listener, autopilot target, damage image and
 * camera, then moves this spawner behind the truck. After that it acts as a trigger: once minimum
 * money is collected, a player entering it calls Home and is parented here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSpawn : MonoBehaviour 
{
	public GameObject[] playerVehicles;
	private GameObject nulli;
	public Transform backOfTruck;
	public Transform autoPilotTarget;
	private bool playerParented = false;
	public Image damageImage;
	public GameObject kamera;

	void Awake () 
	{
		GameManager.Instance.GameStart();
	}

	void Start()
	{
		playerParented = false;

		if (playerVehicles.Length > UpgradeManager.Instance.getCarCount())
		{
			Debug.Log("too many player cars in spawner list");
		}

		GameObject pc = Instantiate(playerVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()], transform.position, transform.rotation);
		GameManager.Instance.CachePlayer(pc);

		// Only the spawned car gets an AudioListener, so sound is heard from its position.
		pc.AddComponent<AudioListener>();

		// set player autopilot target
		pc.GetComponent<PC>().TargetAutopilot(autoPilotTarget.position);
	
		if (damageImage) GameManager.Instance.SetDamageImage(damageImage);

		if (kamera) pc.GetComponent<PC>().SetKamera(kamera);

		// set position behind truck
		transform.position = backOfTruck.position;
	}

	void OnTriggerEnter(Collider other)
	{
		// Entries before the minimum money is collected are ignored entirely.
		if (!GameManager.Instance.minMoneyCollected) return;

		if (other.transform.root.gameObject.tag == "Player") 
		{
			GameManager.Instance.Home();

			if (!playerParented)
			{
				// Parenting the player's root to this object makes the car move with it; the flag
				// limits this to one reparent.
				other.transform.root.parent = transform; // parent to truck
				playerParented = true;
			}

		}
	}
}
