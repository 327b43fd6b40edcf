/*
 * Stores music and effects volumes of 1 on wake, but only when no value is saved yet.
 */
using System;
using UnityEngine;

[System.Serializable]
public class splashscreen : MonoBehaviour
{
	public virtual void Awake()
	{
		if (!PlayerPrefs.HasKey("MusicVolume"))
			PlayerPrefs.SetFloat("MusicVolume", 1f);
		if (!PlayerPrefs.HasKey("SFXVolume"))
			PlayerPrefs.SetFloat("SFXVolume", 1f);
	}
}
