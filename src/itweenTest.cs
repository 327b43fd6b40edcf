using UnityEngine;

public class itweenTest : MonoBehaviour { //old script

	// Use this for initialization
	void Start () {
		// Needs an iTween path named "EnemyPath" in the scene; the move takes 3 seconds.
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("EnemyPath"), "time", 3));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
