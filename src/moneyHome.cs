/*
 * Calls GameManager.Home when the player enters this trigger, but only once the minimum money is
 * collected.
 */
using System;
using UnityEngine;

[System.Serializable]
public class moneyHome : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (!GameManager.Instance.minMoneyCollected) return;
		if (other.transform.root.gameObject.tag == "Player")
			GameManager.Instance.Home();
	}
}
