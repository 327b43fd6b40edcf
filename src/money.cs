/*
 * Holds pickup settings but only logs an obsolete notice on wake and on trigger entry.
 */
using System;
using UnityEngine;

[System.Serializable]
public class money : MonoBehaviour
{
	public GameObject myParent;
	public int value;
	public AudioClip mySfx;
	public bool multiplier;

	public money()
	{
		value = 1000;
	}

	public virtual void Awake()
	{
		Debug.Log("OBSOLETE SCRIPT " + this.gameObject.name);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		Debug.Log("OBSOLETE SCRIPT");
	}
}
