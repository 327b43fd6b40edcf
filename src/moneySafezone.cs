/*
 * A safe zone that moves to the first start spot and then publishes that position to GameManager.
 * Its two renderers show only after the minimum money is collected. Entering it during a chase
 * calls SafeZone.
 */
using System;
using UnityEngine;

[System.Serializable]
public class moneySafezone : MonoBehaviour
{
	public Transform[] startspots;
	public Renderer rendi;
	public Renderer rendiHome;
	Vector2 offset;
	float speed = 0.5f;
	public moneySafezone()
	{
		offset = Vector2.zero;
		speed = 0.5f;
	}

	public virtual void Awake()
	{
		// Runs in Awake so the move is done before Start copies the position. startspots must hold
		// at least one entry.
		transform.position = startspots[0].position;
	}

	public virtual void Start()
	{
		GameManager.Instance.safeZonePos = transform.position;
	}

	public virtual void Update()
	{
		// Does nothing until both renderers are assigned.
		if (!rendi || !rendiHome) return;

		if (!GameManager.Instance.minMoneyCollected)
		{
			rendi.enabled = false;
			rendiHome.enabled = false;
		}
		else
		{
			rendi.enabled = true;
			rendiHome.enabled = true;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (!GameManager.Instance.getChaseStatus() || !GameManager.Instance.minMoneyCollected) return;
		if (other.transform.root.gameObject.tag == "Player")
			GameManager.Instance.SafeZone();
	}
}
