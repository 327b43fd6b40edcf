using System.Collections.Generic;
using UnityEngine;

// Hands out the floating ShowText texts: small ones for picked money, large ones for the heist multiplier.
public class GUIPooler : MonoBehaviour {
	public static GUIPooler current;
	public GameObject smallText, largeText;
	public int pooledAmount = 20;
	List<GameObject> smallTexts = new List<GameObject>();
	List<GameObject> largeTexts = new List<GameObject>();

	void Awake() {
		current = this;
	}

	public GameObject GetSmall() {
		return ScorePooler.Take(smallText, smallTexts, pooledAmount);
	}

	public GameObject GetLarge() {
		return ScorePooler.Take(largeText, largeTexts, pooledAmount);
	}
}
