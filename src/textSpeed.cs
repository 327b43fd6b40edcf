/*
 * Shows the player's speed from GameManager each frame as rounded km/h text on a TextMesh.
 */
using System;
using UnityEngine;

[System.Serializable]
public class textSpeed : MonoBehaviour
{
	public TextMesh teksti;
	public textSpeed()
	{
	}

	public virtual void Start()
	{
		// Uses a TextMesh on this object when none is assigned in the Inspector.
		if (!teksti)
			teksti = GetComponent<TextMesh>();
	}

	public virtual void Update()
	{
		// Rounded speed; for example 87.6 shows as 88 km/h.
		teksti.text = Mathf.Round(GameManager.Instance.playerMagnitude) + " km/h";
	}
}
