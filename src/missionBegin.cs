using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class missionBegin : MonoBehaviour
{
	/// <summary>
	/// Hidden at load, so the marker works as an invisible trigger.
	/// </summary>
	public virtual void Awake()
	{
		GetComponent<Renderer>().enabled = false;
	}
}
