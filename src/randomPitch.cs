/*
 * On wake, gives the audio source a random pitch between min and max, using this object's own
 * source if none is assigned.
 */
using System;
using UnityEngine;

[System.Serializable]
public class randomPitch : MonoBehaviour
{
	public float min;
	public float max;
	public AudioSource myAudio;
	public randomPitch()
	{
		min = 0.6f;
		max = 1.2f;
	}

	public virtual void Awake()
	{
		if (!myAudio)
			myAudio = GetComponent<AudioSource>();
		if (myAudio)
			myAudio.pitch = UnityEngine.Random.Range(min, max);
	}
}
