using UnityEngine;

// Very simple loader: if the game isn't loaded then fire up the preload
public class Preloader : MonoBehaviour {
	private void Awake() {
		// Loads the preload scene only while no GameManager instance exists yet.
		if(GameManager.Instance == null) {
			MySceneLoader.LoadLevel("preload");
		}
	}
}
