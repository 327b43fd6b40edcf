/*
 * Lays out a graveyard at scene start. The grave spots are shuffled, then each stone is parented
 * to one spot with a small random height and tilt. Fresh graves are placed on random spots.
 * Nothing happens unless graves and stones have the same length.
 */
using UnityEngine;

public class GraveRandomizer : MonoBehaviour { //script for the puny death scene graveyards, need a total rework..

	public Transform[] graves;
	public Transform[] stones;
	public Transform[] freshGraves;
	private float freshGraveOffset = -3.46f;

	public float randomRot = 5f;
	public float randomPos = 0.4f;

	private void Awake () {
		if (graves.Length != stones.Length)
						return; 
		reshuffle (graves);
		for (int i = 0; i < stones.Length; i++) {
						stones [i].parent = graves [i];
						stones [i].localPosition = Vector3.zero;
						stones [i].Translate (Vector3.up * Random.Range (-randomPos, randomPos));
						stones [i].Rotate (Vector3.forward * Random.Range (-randomRot, randomRot), Space.World);
						stones [i].Rotate (Vector3.right * Random.Range (-randomRot, randomRot), Space.World);
				}
		for (int i = 0; i < freshGraves.Length; i++) {
			freshGraves [i].parent = graves [Random.Range (0, graves.Length)];
			freshGraves [i].localPosition = Vector3.forward * freshGraveOffset;
		}
	}
	
	void reshuffle(Transform[] obut){
		
		for (int t = 0; t < obut.Length; t++ ) {
			Transform tmp = obut[t];
			// Random.Range with ints excludes the max, so r lies in t..Length-1. This is a
			// Fisher–Yates shuffle, where every order is equally likely.
			int r = Random.Range(t, obut.Length);
			obut[t] = obut[r];
			obut[r] = tmp;
		}
	}
}
