/*
 * Hides this object's renderer as soon as it wakes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class missionBegin : MonoBehaviour
{
	public virtual void Awake()
	{
		GetComponent<Renderer>().enabled = false;
	}
}
