/*
 * Lets a cop or raider aim its GunControl at the Player-tagged object when it is within
 * shootDistance. Raiders start asleep; WakeUp releases cops once a chase runs and raiders once
 * GameManager.raiders is set. Each Update sets aim from the range flag the previous frame's Aim
 * computed, then recomputes that flag. The target lookup is retried every frame until one is
 * found.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{

	private Vector3 dirToTarget = Vector3.forward;
	public bool onShootingRange;
	public GunControl gunCtrl;
	public float shootDistance = 10;
	public Transform target;

	public bool sleeping;
	public WalkerType walkerType;
	public enum WalkerType
	{
		Cop = 0, 
		Raider
	}


	public void Awake() {
		switch (walkerType) {
		case Shooting.WalkerType.Cop:
			break;
		case Shooting.WalkerType.Raider:
			sleeping = true;
			break;
		}
	}



	// Use this for initialization
	void Start()
	{
		if(!target) {
			if(GameObject.FindWithTag ("Player") != null)
				target = GameObject.FindWithTag ("Player").transform;
			else
				Debug.Log("--- no player found ----");
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!gunCtrl || GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone) return;

		WakeUp ();
		if (sleeping)
			return;

		// No targeting while cruising
		if(onShootingRange && target) {

			// Aim 
			gunCtrl.aimX = 1;
			gunCtrl.aimY = 1;

			dirToTarget = (target.position - transform.position).normalized;
			// A unit direction, not a distance.
			gunCtrl.relativePos = dirToTarget;
		}
		else {
			// No aim
			gunCtrl.aimX = 0;
			gunCtrl.aimY = 0;
		}

		// Check
		if(target) {
			Aim();
		}
		else if(GameObject.FindWithTag ("Player") != null)
			target = GameObject.FindWithTag("Player").transform;
	}



	// Wake up

	public void WakeUp()
	{
		// Returns at once for awake walkers, so waking is one-way in this class.
		if (!enabled || GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone || !sleeping)
			return;
		
		switch (walkerType) {
		// Wake up while chasing
		case Shooting.WalkerType.Cop:
			if(GameManager.Instance.getChaseStatus())
				sleeping = false;
			break;

		case Shooting.WalkerType.Raider:
			// Wake up walker in raider mode
			if(GameManager.Instance.raiders)
				sleeping = false;
			break;
		}

	}

	public void Aim()
	{
		Vector3 vectorToPlayer = (target.position - transform.position);
	    float sqrLen = vectorToPlayer.sqrMagnitude;

        // Squared lengths avoid a square root. With shootDistance 10, a target 6 across and 8
        // ahead gives 36 + 64 = 100, which counts as in range.
        onShootingRange = sqrLen <= Mathf.Pow (shootDistance, 2);
	}
}
